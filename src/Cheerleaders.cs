using UnityEngine;

/// <summary>
/// The cheerleaders shown after a boundary: DisplayCheerleaders shows or hides every child.
/// </summary>
public class Cheerleaders : MonoBehaviour
{
    public void DisplayCheerleaders(bool val)
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(val);
        }
    }
}
