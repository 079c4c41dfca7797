using UnityEngine;

/// <summary>
/// Keeps the grid of bat contact positions in front of the batsman. SetGridOffset mirrors the grid
/// sideways, which is needed when the batsman changes from right to left handed and back.
/// </summary>
public class GridFollowBatsman : MonoBehaviour
{
    public void SetGridOffset()
    {
        Vector3 pos = transform.localPosition;
        pos.x = -pos.x;
        transform.localPosition = pos;
        Vector3 scale = transform.localScale;
        scale.x = -scale.x;
        transform.localScale = scale;
    }
}
