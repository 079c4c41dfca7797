/*
 * Every 6 seconds, after a 2-second delay, starts a coroutine that eases the attached Image toward
 * a random colour at half alpha and then sets that colour exactly; nothing is scheduled if there
 * is no Image.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BGColorChanger : MonoBehaviour
{
    private Image _img;

    void Start()
    {
        _img = GetComponent<Image>();
        if (_img)
        {
            InvokeRepeating("ColorChange", 2f, 6f);
        }
    }

    void ColorChange()
    {
        StartCoroutine("ChangeColor");
    }

    IEnumerator ChangeColor()
    {
        // Each channel is a random 0..255 value divided by 255, giving a 0..1 component; alpha is
        // fixed at 0.5.
        Color c = new Color(Random.Range(0f, 255f) / 255, Random.Range(0f, 255f) / 255, Random.Range(0f, 255f) / 255, 0.5f);

        const float rate = 0.2f;
        var t = 0.0f;
        while (t < 1.0f)
        {
            // With rate 0.2, t reaches 1 after about 5 seconds, shorter than the 6-second repeat.
            // Each frame lerps from the already-moved colour, so the change eases out faster than
            // a linear blend.
            t += Time.deltaTime * rate;
            if (_img)
            {
                _img.color = Color.Lerp(_img.color, c, t);
            }

            yield return null;
        }

        _img.color = c;
    }
}
