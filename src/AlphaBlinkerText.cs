using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades the Text alpha from maxAlpha down to minAlpha and back once per cycle, optionally pausing
/// blinkGap seconds between cycles.
/// </summary>
public class AlphaBlinkerText : MonoBehaviour
{
    // This script blinks the text and terminates script as per duration

    [SerializeField]
    [RangeAttribute(0f, 1f)]
    float minAlpha = 0.5f;          // min alpha to which the object should fade

    [SerializeField]
    [RangeAttribute(0f, 1f)]
    float maxAlpha = 1f;           //max alpha to which the object should fade

    [SerializeField]
    [TooltipAttribute("Blink rate, multiplied to time")]
    float speed = 1f;         // speed = 0.5f*1/fadetime

    [SerializeField]
    [TooltipAttribute("Blink Duration, 0 = Infinite")]
    float duration;     //total time for the blinking to happen. 0 execution is infinite

    [SerializeField]
    [TooltipAttribute("Seconds to wait between each blink")]
    float blinkGap;

    [SerializeField]
    [TooltipAttribute("Disable gameobject at the end of duration?")]
    bool disableGameobject;

    private Text text;
    private Color color;                    // Color object for text

    private bool shouldBlink;
    private float timer;                    // timer for script
    private float blinkTimer;
    private float delayTimer;

    void OnValidate()
    {
        // Keeps the fade range ordered so that the two lerps below never swap direction.
        if (maxAlpha < minAlpha)
        {
            maxAlpha = minAlpha;
        }
    }

    void Start()
    {
        // get the text comp and store its color
        text = gameObject.GetComponent<Text>();

        color = text.color;
        shouldBlink = true;
    }

    void Update()
    {
        // Keep a count of script execution time and get blink type from user.
        timer += Time.deltaTime;

        // With duration 0 this never fires and blinking runs until the component is turned off.
        if (duration > 0 && timer >= duration)
        {
            if (disableGameobject)
            {
                gameObject.SetActive(false);
            }
            else
            {
                enabled = false;
            }
        }

        if (shouldBlink)
        {

            // One cycle is blinkTimer going from 0 to 1, so with speed 2 a blink lasts 0.5
            // seconds.
            blinkTimer += Time.deltaTime * speed;

            // The first half fades down and the second half fades up. For example, blinkTimer 0.25
            // gives t 0.5, which puts alpha midway.
            if (blinkTimer < 0.5f)
            {
                color.a = Mathf.Lerp(maxAlpha, minAlpha, (blinkTimer) * 2);
            }
            else
            {
                color.a = Mathf.Lerp(minAlpha, maxAlpha, (blinkTimer - 0.5f) * 2);
            }

            text.color = color;

            if (blinkTimer >= 1f)
            {
                // With no gap, the next cycle starts on the following frame.
                if (blinkGap > 0)
                {
                    shouldBlink = false;
                }

                blinkTimer = 0f;
                delayTimer = 0;
            }
        }
        else
        {
            if (delayTimer >= blinkGap)
            {
                shouldBlink = true;
            }
            else
            {
                delayTimer += Time.deltaTime;
            }
        }
    }
}
