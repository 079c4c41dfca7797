/*
 * Fills this object with one button per MainMenuElements value, copying prefabs from Teams in
 * order and routing their clicks to a parent MainMenu, a parent challengesUIScreen, or both,
 * whichever exist.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SlideUI : MonoBehaviour
{
    [HideInInspector]
    public int i;
    public GameObject[] Teams;
    MainMenu _mainManu;
    challengesUIScreen _challenge;

    public void Start()
    {
        _mainManu = base.GetComponentInParent<MainMenu>();
        _challenge = base.GetComponentInParent<challengesUIScreen>();
        foreach (MainMenuElements enumValue in Enum.GetValues(typeof(MainMenuElements)))
        { 
            Init(enumValue);
        }
    }

    /// <summary>
    /// Ignores teamName; the shared counter i picks the next Teams prefab, so Teams needs one entry
    /// per enum value, four here.
    /// </summary>
    public void Init(MainMenuElements teamName)
    {
        GameObject item = null;
        item = Instantiate(Teams[i]);
        // Removes the "(Clone)" suffix so the button's name matches its prefab's name when passed
        // to OnClick.
        item.name = item.name.Replace("(Clone)", string.Empty);
        item.transform.SetParent(base.transform, false);
        Button itembutton = item.GetComponent<Button>();
        if (_mainManu)
        {            
            itembutton.onClick.AddListener(()=> _mainManu.OnClick(itembutton));
        }
        if (_challenge)
        {
            itembutton.onClick.AddListener(() => _challenge.OnClick(itembutton));
        }
        i += 1;
    }
    public enum MainMenuElements
    {
        Story,
        Exhibition,
        Tournament,
        store
    }
}
