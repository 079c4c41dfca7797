/*
 * Moves a horizontal scrollbar in fixed steps when its arrow buttons are clicked, and hides the
 * arrow that points toward the end the bar is near. Awake sends each child button's clicks to
 * OnClick and the bar's value changes to OnValueChange. OnClick picks a direction and start value,
 * and Update then eases the bar to the target. OnValueChange clears the direction flag at an end,
 * which stops the animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollButtonHandler : MonoBehaviour {

    private Scrollbar scrollBar;
    public GameObject leftArrow, rightArrow;
    [SerializeField]
    [Tooltip("Change in Scroll Bar value per click on arrow")]
    [Range(0,1)] private float scrollAmount = 0.3f;
    private bool leftArrowSelected, rightArrowSelected;
    private float time = 0;
    public float barValue = 1;

    // Use this for initialization
    void Awake () {

        Button[] buttons = transform.GetComponentsInChildren<Button> (true);
        foreach (Button btn in buttons) {
            Button barBtn = btn;
            // Each listener passes its own button, so OnClick can tell the arrows apart by name.
            btn.onClick.AddListener (() => OnClick (barBtn));
        }

        scrollBar = GlobalHelper.FindChildGameObject (transform, "Scrollbar Horizontal", true).
            GetComponent<Scrollbar> ();
        scrollBar.onValueChanged.AddListener ((float a) => OnValueChange (scrollBar));
        // Sets arrow visibility for the starting value before any change event fires.
        OnValueChange (scrollBar);
    }
    void Update () {
        if (rightArrowSelected) {
            // Time rises by 5 per second, so a step takes about 0.2 seconds. For example, with
            // barValue 0.4 and scrollAmount 0.3, the bar ends at 0.7.
            time += Time.deltaTime * 5;
            if (time < 1) {
                scrollBar.value = Mathf.Lerp (barValue, barValue + scrollAmount, time);
            } else if (time > 1) {
                time = 0;
                rightArrowSelected = false;
                scrollBar.value = barValue + scrollAmount;
                barValue = barValue + scrollAmount;
            }
        } else if (leftArrowSelected) {
            time += Time.deltaTime * 5;
            if (time < 1) {
                scrollBar.value = Mathf.Lerp (barValue, barValue - scrollAmount, time);
            } else if (time > 1) {
                time = 0;
                leftArrowSelected = false;
                scrollBar.value = barValue - scrollAmount;
                barValue = barValue - scrollAmount;
            }
        }

    }
    void OnClick (Button button) {
        switch (button.name) {
            case "LeftArrow":
                rightArrowSelected = false;
                leftArrowSelected = true;
                // Starting from the bar's current value means a click during an animation begins a
                // fresh step from where the bar is.
                barValue = scrollBar.value;
                time = 0;
                break;
            case "RightArrow":

                leftArrowSelected = false;
                rightArrowSelected = true;
                barValue = scrollBar.value;
                time = 0;
                break;

        }
    }
    public void OnValueChange (Scrollbar bar) {
        // The 0.05 margins treat values near either end as the end.
        if (bar.value >= 0.95f) {
            rightArrow.gameObject.SetActive (false);
            rightArrowSelected = false;
            leftArrow.gameObject.SetActive (true);
        } else if (bar.value <= 0.05f) {
            leftArrow.gameObject.SetActive (false);
            leftArrowSelected = false;
            rightArrow.gameObject.SetActive (true);
        } else {
            rightArrow.gameObject.SetActive (true);
            leftArrow.gameObject.SetActive (true);
        }
    }
}
