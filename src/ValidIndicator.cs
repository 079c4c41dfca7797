/*
 * Shows the child named Image for one second each time HighlightIndicator is called, hiding it
 * again through a delayed Invoke; it starts hidden.
 */
using UnityEngine;

public class ValidIndicator : MonoBehaviour {

    GameObject childImage;

    void Start()
    {
        childImage = GlobalHelper.FindChildGameObject(transform, "Image", true);
        childImage.SetActive(false);
    }

    public void HighlightIndicator()
    {
        childImage.SetActive(true);
        Invoke("DisableIndicator", 1f);
    }

    void DisableIndicator()
    {
        childImage.SetActive(false);
    }

    void Update () {
	
	}
}
