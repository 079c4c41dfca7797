using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pages a horizontal scroll view from buttons: MoveLeft shows the next items, MoveRight the
/// previous ones.
/// </summary>
public class ScrollViewCanvas : MonoBehaviour
{
    public ScrollRect scrollRect;
    [Range(0f, 1f)]
    public float step = 0.25f;

    void Awake()
    {
        if (scrollRect == null)
        {
            scrollRect = GetComponentInChildren<ScrollRect>(true);
        }
    }

    public void MoveLeft()
    {
        Move(step);
    }

    public void MoveRight()
    {
        Move(-step);
    }

    private void Move(float delta)
    {
        if (scrollRect != null)
        {
            scrollRect.horizontalNormalizedPosition = Mathf.Clamp01(scrollRect.horizontalNormalizedPosition + delta);
        }
    }
}
