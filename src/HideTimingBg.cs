/*
 * Shows the background Image only while the child Text holds non-empty text, checking again every
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class HideTimingBg : MonoBehaviour {

    Text txtControl;
    Image imageBg;
    void Start()
    {
        txtControl = GetComponentInChildren<Text>();
        imageBg = GetComponent<Image>();
    }

    void Update()
    {
        if (imageBg != null)
            imageBg.enabled = txtControl != null && !string.IsNullOrEmpty(txtControl.text);
    }
}
