using UnityEngine;
using Privador.GameConsts.Enums;

/// <summary>
/// Keeps the grid of bat contact positions in front of the batsman. The scene lays the grid out for a
/// right-hander; SetGridOffset mirrors that layout sideways while the current batsman is left handed.
/// </summary>
public class GridFollowBatsman : MonoBehaviour
{
    Vector3 _rightHandPos;
    Vector3 _rightHandScale;

    void Awake()
    {
        _rightHandPos = transform.localPosition;
        _rightHandScale = transform.localScale;
    }

    public void SetGridOffset()
    {
        float side = PlayerManagement.Instance.currentBatsman.Properties.battingStyle == BattingStyle.LeftHand ? -1f : 1f;
        transform.localPosition = new Vector3(side * _rightHandPos.x, _rightHandPos.y, _rightHandPos.z);
        transform.localScale = new Vector3(side * _rightHandScale.x, _rightHandScale.y, _rightHandScale.z);
    }
}
