/*
 * Holds a public flag, ButonPressDisabled, which is reset to false each time the object is
 * enabled.
 */
using UnityEngine;

public class ScrollCheck : MonoBehaviour
{
    public bool ButonPressDisabled;

    void Start()
    {
    }

    void OnEnable()
    {
        ButonPressDisabled = false;
    }

    void Update()
    {
    }
}
