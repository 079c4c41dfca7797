/*
 * Slides a horizontal scrollbar by a fixed step when the left or right arrow button is clicked,
 * and hides each arrow near its end of the bar. Start finds the scrollbar and routes every child
 * button to OnClick, which stores the starting value and sets a direction flag. Update then
 * animates toward that start plus or minus slideScale until its timer passes 1, and stores the new
 * value. After any slide, Update recomputes which arrows to show every frame.
 */
using UnityEngine;
using UnityEngine.UI;


public class ChallengeModePlayers : MonoBehaviour
{
    Scrollbar scrollBar;
	/// <summary>
	/// Start point of the current slide: set from the scrollbar on click and refreshed from it when
	/// a slide ends.
	/// </summary>
	public float barValue = 1.0f;
	public GameObject leftArrow;
	public GameObject rightArrow;
    bool leftArrowSelected;
    bool rightArrowSelected;
    /// <summary>
    /// Step per click in scrollbar units; with 0.3, a click at 0.5 targets 0.8.
    /// </summary>
    public float slideScale = 0.3f;
    /// <summary>
    /// Progress of the running slide from 0 to 1, shared by both directions.
    /// </summary>
    float time;

    // Use this for initialization
    void Start()
    {
        scrollBar = GlobalHelper.FindChildGameObject(transform, "Scrollbar Horizontal").GetComponent<Scrollbar>();
        Button[] AllButtons = GetComponentsInChildren<Button>(true);
        foreach (Button b in AllButtons)
        {
            // Each listener captures its own button so OnClick can switch on that button's name.
            Button passVal = b;
            b.onClick.AddListener(delegate { OnClick(passVal); });
        }
    }

    // Update is called once per frame
    void Update()
    {
        
        if (rightArrowSelected)
        {
            // Grows 5 per second, so a slide lasts about 0.2 s (about 12 frames at 60 fps).
            time = time + Time.deltaTime * 5;
            if (time < 1)
            {
				// At time 0.5 with barValue 0.5 and slideScale 0.3, this sets 0.65.
				scrollBar.value = (Mathf.Lerp(barValue, barValue + slideScale, time));
            }
            else if (time > 1)
            {
                time = 0;
                rightArrowSelected = false;
                // Keeps the reached value so the next click slides on from here.
                barValue = scrollBar.value;
            }
        }

        if (leftArrowSelected)
        {
            time = time + Time.deltaTime * 5;
            if (time < 1)
            {
				scrollBar.value = (Mathf.Lerp(barValue, barValue - slideScale, time));
            }
            else if (time > 1)
            {
                time = 0;
                leftArrowSelected = false;
                barValue = scrollBar.value;
            }
        }

		if (scrollBar.value < 0.04f ) {
			leftArrow.SetActive(false);
		}
		if (scrollBar.value > 0.96f ) {
			rightArrow.SetActive(false);
		}
		// Values exactly at 0.04 or 0.96 match no branch and leave the arrows as they were.
		if (scrollBar.value > 0.04f && scrollBar.value < 0.96f ) {
			leftArrow.SetActive(true);
			rightArrow.SetActive(true);
		}
    }

    private void OnClick(Button button)
    {
        // Dispatches on the GameObject name, and buttons with other names do nothing.
        switch (button.name)
        {
            case "LeftArrow":
                Debug.Log("left");
                leftArrowSelected = true;
                barValue = scrollBar.value;
                break;
            case "RightArrow":
                rightArrowSelected = true;
                barValue = scrollBar.value;
                break;
            default:

                break;
        }
    }

    /// <summary>
    /// At the exact ends of the bar, this hides that arrow and stops a slide in that direction;
    /// otherwise it shows both arrows.
    /// </summary>
    void OnValueChange(Scrollbar _bar ){
		
		if ( _bar.value >= 1f ) {
			rightArrow.SetActive(false);
            rightArrowSelected = false;
		}else if ( _bar.value <= 0f ) {
			leftArrow.SetActive(false);
            leftArrowSelected = false;
		}else  {
			rightArrow.SetActive(true);
			leftArrow.SetActive(true);
		}
	}
}
