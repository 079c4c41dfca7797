/*
 * Tap-based batting input: child direction toggles choose the SwipeDirection the shot will use,
 * and a tap picks the shot type from its screen height and then plays the shot. Awake gathers the
 * TapControlDirectionToggle components once, inactive ones included, and the blink and selection
 * helpers search that list. PlayShot queues the same BatsmanSwipeEvent the swipe control uses,
 * mirrored for the back camera, and reports batting tutorial progress.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Privador.GameConsts.Enums;
using Privador.GameEvents;
using Privador;

public class TapBattingControl : BattingInputControl {

    /// <summary>
    /// Serialized so a starting direction can be set in the inspector. It stays Up until a
    /// direction toggle is switched on.
    /// </summary>
    [SerializeField]
    private SwipeDirection _currentSelectedDir = SwipeDirection.Up;
    private List<TapControlDirectionToggle> _directionToggles;


    public SwipeDirection CurrentSelectedDir
    {
        get
        {
            return _currentSelectedDir;
        }

        set
        {
            _currentSelectedDir = value;
        }
    }
    public override void Awake()
    {
        base.Awake();
        // The true argument includes inactive children, so direction buttons hidden at Awake can
        // still blink or be selected later.
        _directionToggles = new List<TapControlDirectionToggle>(GetComponentsInChildren<TapControlDirectionToggle>(true));
    }
    public override void OnEnable()
    {
        base.OnEnable();

        if (HUD.Instance)
            HUD.Instance.HudController.CurrentBattingControl = this;
    }
    public override void OnReadyToTakeInput(bool val)
    {
        base.OnReadyToTakeInput(val);

        if (val)
        {
            InputManager.Instance.showTapParticles = true;
        }
        else
        {
            InputManager.Instance.showTapParticles = false;
        }
    }

    public override void OnValueChanged(Toggle t, bool val)
    {
        base.OnValueChanged(t, val);

        // Only a toggle being switched on changes the direction; switching off is ignored.
        if (!val)
        {
            return;
        }

        TapControlDirectionToggle dirToggle = t.GetComponent<TapControlDirectionToggle>();
        if (dirToggle)
        {
            CurrentSelectedDir = dirToggle.direction;

            switch (dirToggle.direction)
            {
                case SwipeDirection.Left:
                case SwipeDirection.Right:
                    // In the tap batting tutorial, picking left or right also queues a short
                    // SwipeEvent with that direction. Other directions queue nothing.
                    if (GameManager.Instance.IsTutorialActive && TutorialManager.Instance.activeTutorial == TutorialType.BattingTap)
                    {
                        EventManager.Instance.QueueEvent(new InputManager.SwipeEvent(dirToggle.direction, SwipeLength.Short, true));
                    }
                    break;
            }
        }
    }

    public override void OnTap(InputManager.TAPEvent eventInfo)
    {
        base.OnTap(eventInfo);

        // Unity screen coordinates start at the bottom left, so this rect is the lower half. On a
        // 1080x1920 screen, a tap at y 500 is grounded and one at y 1200 is lofted.
        Rect bottomHalfRect = new Rect(0, 0, Screen.width, Screen.height/2f);
        GameMechanics.Instance.SelectedShotType = bottomHalfRect.Contains(eventInfo.tapScreenPos) ? GameMechanics.ShotType.GROUNDED : GameMechanics.ShotType.LOFT;

        PlayShot();
    }

    #region Added for Swipe Batting
    public override void PlayShot()
    {
        base.PlayShot();
        // With the back camera view the selected direction is mirrored, so Left is queued as
        // Right.
        if(GameManager.Instance.CameraView == CameraView.Back)
        {
            SwipeBattingControl swipe = new SwipeBattingControl();
        EventManager.Instance.QueueEvent(new BatsmanSwipeEvent(swipe.GetFlippedDir(CurrentSelectedDir)));
        }
        else
        EventManager.Instance.QueueEvent(new BatsmanSwipeEvent(CurrentSelectedDir));


        if (GameManager.Instance.IsTutorialActive && TutorialManager.Instance.IsBattingTutorial())
        {
            TutorialActions action = GameMechanics.Instance.SelectedShotType == GameMechanics.ShotType.GROUNDED ? TutorialActions.SetShotTypeGround :TutorialActions.SetShotTypeLoft;
            EventManager.Instance.QueueEvent(new TutorialActionDoneEvent(action));

            // On exactly the third visit to the PlayShot tutorial state, a defend action is
            // reported as well.
            if (TutorialManager.Instance.GetNoOfTimesStateVisited(TutorialStates.PlayShot) == 3)
            {
                EventManager.Instance.QueueEvent(new TutorialActionDoneEvent(TutorialActions.Deffend));
            }
        }
    }

    /// <summary>
    /// Sets the Blink bool on every toggle with a matching direction. Toggles without an Animator
    /// are skipped.
    /// </summary>
    public void BlinkDirectionButton(SwipeDirection direction,bool val)
    {      
        foreach(TapControlDirectionToggle toggle in _directionToggles)
        {
            if(toggle.direction == direction)
            {
                Animator animator = toggle.GetComponent<Animator>();
                if(animator)
                    animator.SetBool("Blink", val);  
            }
        }
    }

    public void SetInteractability(bool val)
    {
        GetComponent<CanvasGroup>().interactable = val;
    }

    /// <summary>
    /// Turns on each toggle with a matching direction. If none match, nothing changes.
    /// </summary>
    public void SetDirectinTo(SwipeDirection direction)
    {
        foreach (TapControlDirectionToggle toggle in _directionToggles)
        {
            if (toggle.direction == direction)
            {
                toggle.GetComponent<Toggle>().isOn = true;
            }
        }
    }
    #endregion
}
