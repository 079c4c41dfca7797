/*
 * Links toggles to panels by child position. At Start, the panel at activeIndex is shown and the
 * others hidden. Each toggle then shows or hides the panel at its own sibling index.
 */
using UnityEngine;
using UnityEngine.UI;

public class TogglePanels : MonoBehaviour
{

    [SerializeField]
    [Tooltip("Default active panel index")]
    int activeIndex;

    [SerializeField]
    string toggleGroupName = "SubMenuToggles"; //becareful if there is a hierachy change 
    [SerializeField]
    string panelParentName = "SubMenuPanel";

    GameObject[] panels;
    // Use this for initialization
    void Start()
    {
        Transform _ToggleParent = GlobalHelper.FindChildGameObject(transform, toggleGroupName, true).transform;

        Transform _PanelParent = GlobalHelper.FindChildGameObject(transform, panelParentName, true).transform;

        panels = new GameObject[_PanelParent.childCount];

        // The toggle at each panel's index is read inside this loop, so the toggle parent needs at
        // least as many children as the panel parent.
        for (int childCount = 0; childCount < panels.Length; childCount++)
        {
            panels[childCount] = _PanelParent.GetChild(childCount).gameObject;

            if (childCount != activeIndex)
            {
                panels[childCount].SetActive(false);
            }
            else
            {
                panels[childCount].SetActive(true);
            }

            Toggle toggle = _ToggleParent.GetChild(childCount).GetComponent<Toggle>();

            toggle.onValueChanged.AddListener((bool isOn) => { OnToggle(isOn, toggle); });

        }
    }

    void OnToggle(bool isOn, Toggle toggle)
    {
        // Only the panel at this toggle's sibling index changes; other panels keep their state.
        panels[toggle.transform.GetSiblingIndex()].SetActive(isOn);
    }
}
