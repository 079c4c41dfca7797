using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.GameConsts.Enums;

/// <summary>
/// Base of the batting controls (tap, swipe). The HUD hands it the player's swipes and taps for
/// the control type it declares; every toggle under it reports its changes to OnValueChanged.
/// </summary>
public class BattingInputControl : MonoBehaviour
{
    /// <summary>
    /// Left as None in the scene, it is taken from the kind of control: Tap for the tap control,
    /// Swipe otherwise.
    /// </summary>
    public BattingControlsType controlType = BattingControlsType.None;

    protected bool _isReadyToTakeInput;

    public virtual void Awake()
    {
        if (controlType == BattingControlsType.None)
        {
            controlType = this is TapBattingControl ? BattingControlsType.Tap : BattingControlsType.Swipe;
        }
        foreach (Toggle toggle in GetComponentsInChildren<Toggle>(true))
        {
            Toggle t = toggle;
            t.onValueChanged.AddListener((val) => OnValueChanged(t, val));
        }
    }

    public virtual void OnEnable()
    {
    }

    public virtual void OnReadyToTakeInput(bool val)
    {
        _isReadyToTakeInput = val;
    }

    public virtual void OnSwipe(InputManager.SwipeEvent eventInfo)
    {
    }

    public virtual void OnTap(InputManager.TAPEvent eventInfo)
    {
    }

    public virtual void OnValueChanged(Toggle t, bool val)
    {
    }

    public virtual void PlayShot()
    {
    }
}
