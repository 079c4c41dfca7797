/*
 * Swipe-based batting input on top of BattingInputControl: each swipe becomes a queued
 * BatsmanSwipeEvent, and two shot-type toggles, Loft and Ground, keep
 * GameMechanics.Instance.SelectedShotType in step with what the player picked. Awake resolves both
 * child buttons and their Toggle components, and OnEnable, SetShotType and HighlightToggles read
 * those fields without null checks. Toggle changes arrive through OnValueChanged, which sets the
 * shot type, drives the toggle's Animator through SetAnimation and reports batting tutorial
 * progress. In special modes, and with the back camera view, GetFlippedDir mirrors the swipe
 * before it is queued.
 */
using Privador;
using UnityEngine;
using Privador.GameConsts;
using Privador.GameEvents;
using Privador.GameConsts.Enums;
using UnityEngine.UI;

public class SwipeBattingControl : BattingInputControl {

    #region Added for Swipe Batting  
    /// <summary>
    /// Child objects found by name in Awake. SetDirection rotates them, and OnEnable shows or hides
    /// them in special modes.
    /// </summary>
    private GameObject _loftButton;
    private GameObject _groundButton;
    /// <summary>
    /// Toggle components of the two buttons. Their isOn state decides which shot type OnEnable
    /// restores.
    /// </summary>
    private Toggle _loftToggle;
    private Toggle _groundToggle;

    /// <summary>
    /// Animator trigger hashes are computed once per instance, so SetTrigger calls skip hashing the
    /// string each time.
    /// </summary>
    private int Normal_AnimID = Animator.StringToHash("Normal");
    private int Pressed_AnimID = Animator.StringToHash("Pressed");
    private int Highlight_AnimID = Animator.StringToHash("Highlight");
    #endregion
    public override void Awake()
    {
        base.Awake();
        #region Added for Swipe Batting
        // Both lookups must succeed, because the next two lines call GetComponent directly on
        // their results.
        _loftButton = GlobalHelper.FindChildGameObject(transform, "Loft", true);
        _groundButton = GlobalHelper.FindChildGameObject(transform, "Ground", true);
        _loftToggle = _loftButton.GetComponent<Toggle>();
        _groundToggle = _groundButton.GetComponent<Toggle>();
        #endregion
    }
    public override void OnEnable()
    {
        base.OnEnable();
        // Registers this component as the HUD controller's current batting control each time it is
        // enabled. The check skips this when no HUD instance exists.
        if (HUD.Instance)
            HUD.Instance.HudController.CurrentBattingControl = this;

        #region Added for Swipe Batting 
        // Restores the shot type from whichever toggle is already on, and loft wins if both are.
        // If neither is on, SelectedShotType is left unchanged.
        if (_loftToggle.isOn)
        {
            SetAnimation("Pressed", _loftToggle);
            GameMechanics.Instance.SelectedShotType = GameMechanics.ShotType.LOFT;
        }
        else if (_groundToggle.isOn)
        {
            SetAnimation("Pressed", _groundToggle);
            GameMechanics.Instance.SelectedShotType = GameMechanics.ShotType.GROUNDED;
        }

        // In special modes only Dominator keeps both shot-type buttons visible. Outside special
        // modes their active state is left as it was.
        if(GameManager.Instance.IsSpecialMode())
        {
            if(GameManager.Instance.GameMode == GameConsts.Enums.GameMode.Dominator)
            {
                _groundButton.SetActive(true);
                _loftButton.SetActive(true);
            }
            else
            {
                _groundButton.SetActive(false);
                _loftButton.SetActive(false);
            }
        }
        #endregion
    }

    public override void OnReadyToTakeInput(bool val)
    {
        base.OnReadyToTakeInput(val);
        // Swipe particles are shown only while input is being accepted.
        if (val)
        {
            InputManager.Instance.showSwipeParticles = true;
        }
        else
        {
            InputManager.Instance.showSwipeParticles = false;
        }
    }

    public override void OnSwipe(InputManager.SwipeEvent eventInfo)
    {
        base.OnSwipe(eventInfo);
        

        // Mirrors the swipe in special modes or with the back camera view. For example, an Upleft
        // swipe is queued as DownRight and Up is queued as Down.
        SwipeDirection _swipeDirection = GameManager.Instance.IsSpecialMode() || GameManager.Instance.CameraView == CameraView.Back ? GetFlippedDir(eventInfo.swipeDirection) : eventInfo.swipeDirection;
        EventManager.Instance.QueueEvent(new BatsmanSwipeEvent(_swipeDirection));      
    }

    public override void OnValueChanged(Toggle t, bool val)
    {
        base.OnValueChanged(t, val);

        #region Added for Swipe Batting 
        // The branch is chosen by the toggle's GameObject name. Any other name leaves action as
        // None and leaves the shot type untouched.
        string name = t.name;
        if (val)
        {
            TutorialActions action = TutorialActions.None;
            switch (name)
            {
                case "Loft":
                    action = TutorialActions.SetShotTypeLoft;
                    GameMechanics.Instance.SelectedShotType = GameMechanics.ShotType.LOFT;
                    SetAnimation("Pressed", t);
                    t.GetComponent<Animator>().SetTrigger(Pressed_AnimID); break;
                case "Ground":
                    action = TutorialActions.SetShotTypeGround;
                    GameMechanics.Instance.SelectedShotType = GameMechanics.ShotType.GROUNDED;
                    SetAnimation("Pressed", t);
                    break;
            }
            // Tutorial progress is reported only for a toggle being switched on during a batting
            // tutorial.
            if (GameManager.Instance.IsTutorialActive && TutorialManager.Instance.IsBattingTutorial())
            {
                EventManager.Instance.QueueEvent(new TutorialActionDoneEvent(action));
            }
        }
        else
        {
            // On deselection the toggle's Animator is sent back to Normal.
            t.GetComponent<Animator>().SetTrigger(Normal_AnimID);
            SetAnimation("Normal", t);
        }
        #endregion
    }

    public override void PlayShot()
    {
        base.PlayShot();
    }

    #region Added for Swipe Batting
    /// <summary>
    /// Rotates the two buttons about Z for the hand arrangement. Left-handed uses +35 and +70
    /// degrees, while right-handed and two-handed both use -35 and -70. Returns early until Awake
    /// has found both buttons.
    /// </summary>
    public void SetDirection(BattingHUDArrangement dir)
    {
        if (_loftButton == null || _groundButton == null)
            return;
        switch(dir)
        {
            case BattingHUDArrangement.LeftHanded: 
                _loftButton.transform.localEulerAngles = new Vector3(0, 0, 35);
                _groundButton.transform.localEulerAngles = new Vector3(0, 0, 70);
                break;
            case BattingHUDArrangement.RightHanded: 
                _loftButton.transform.localEulerAngles = new Vector3(0, 0, -35);
                _groundButton.transform.localEulerAngles = new Vector3(0, 0, -70);
                break;
            case BattingHUDArrangement.TwoHanded: 
                _loftButton.transform.localEulerAngles = new Vector3(0, 0, -35);
                _groundButton.transform.localEulerAngles = new Vector3(0, 0, -70);
                break;
        }
    }

    /// <summary>
    /// Any shot type other than GROUNDED turns on the loft toggle.
    /// </summary>
    public void SetShotType(GameMechanics.ShotType shotType)
    {
        if(shotType == GameMechanics.ShotType.GROUNDED)
        {
            _groundButton.GetComponentInChildren<Toggle>().isOn = true;
        }
        else
        {
            _loftButton.GetComponentInChildren<Toggle>().isOn = true;
        }
    }

    /// <summary>
    /// Sets both toggles' interactable flag together, and only when both were found.
    /// </summary>
    public void SetIntractable(bool val)
    {
        if(_loftToggle != null && _groundToggle !=null)
            _loftToggle.interactable = _groundToggle.interactable = val;
    }

    /// <summary>
    /// Fires the trigger only when layer 0 is not already in a state of the same name. This keeps
    /// repeated calls from queuing another transition into the state it is already in.
    /// </summary>
    public void SetAnimation(string trigger,Toggle t)
    {
        if (!t.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(trigger))
            t.GetComponent<Animator>().SetTrigger(trigger);
    }
    /// <summary>
    /// With val false, every child Animator is reset to Pressed or Normal from its own Toggle's
    /// isOn. This needs a Toggle beside each child Animator. With val true only one toggle is
    /// highlighted, and any name without "Loft" means the ground toggle.
    /// </summary>
    public void HighlightToggles(string toggleName,bool val)
    {
        if (val == false)
        {
            Animator[] animators = GetComponentsInChildren<Animator>();
            foreach (Animator anim in animators)
            {
                if (!anim.GetComponent<Toggle>().isOn)
                {
                    anim.SetTrigger(Normal_AnimID);
                }
                else
                {
                    anim.SetTrigger(Pressed_AnimID);
                }
            }
            return;
        }
        Animator t = toggleName.Contains("Loft") ? _loftToggle.GetComponent<Animator>() : _groundToggle.GetComponent<Animator>();
        t.SetTrigger(Highlight_AnimID);
    }

    /// <summary>
    /// Maps each of the eight directions to its opposite, so flipping twice gives back the input.
    /// None and any other value map to None.
    /// </summary>
    public SwipeDirection GetFlippedDir(SwipeDirection currDirection)
    {
        switch (currDirection)
        {
            case SwipeDirection.Left:
                return SwipeDirection.Right;
            case SwipeDirection.Right:
                return SwipeDirection.Left;
            case SwipeDirection.Up:
                return SwipeDirection.Down;
            case SwipeDirection.Down:
                return SwipeDirection.Up;
            case SwipeDirection.Upleft:
                return SwipeDirection.DownRight;
            case SwipeDirection.UpRight:
                return SwipeDirection.DownLeft;
            case SwipeDirection.DownLeft:
                return SwipeDirection.UpRight;
            case SwipeDirection.DownRight:
                return SwipeDirection.Upleft;
            default:
                return SwipeDirection.None;
        }
    }
    #endregion

}
