/*
 * Standalone tap input that polls the mouse every frame instead of deriving from a batting input
 * base class. Awake subscribes to each child direction toggle, so the last one switched on becomes
 * currentSelectedDir. A press off UI, or any press during a tutorial, picks grounded or lofted
 * from the screen half and shows a tap particle, and the next release plays the shot.
 * _canTakeTapInput gates this: OnBatsmanReady sets it in Tap control mode and each played shot
 * clears it.
 */
using Privador;
using UnityEngine;
using System;
using System.Collections.Generic;
using Privador.GameEvents;
using Privador.GameConsts.Enums;
using UnityEngine.UI;

public class TapControl : MonoBehaviour {

    [SerializeField]
    public SwipeDirection currentSelectedDir { get; private set; }

    private List<TapControlDirectionToggle> _directionToggles;
    private bool _canTakeTapInput;
    /// <summary>
    /// Set by an accepted press and cleared on release, so each shot needs one accepted press
    /// followed by a release.
    /// </summary>
    private bool _isTap;

    #region Mono
    private void Awake()
    {
        _directionToggles = new List<TapControlDirectionToggle>(GetComponentsInChildren<TapControlDirectionToggle>(true));
        foreach(TapControlDirectionToggle t in _directionToggles)
        {
            Toggle toggle = t.GetComponent<Toggle>();
            // foreach gives each iteration a fresh t, so each listener passes its own toggle.
            toggle.onValueChanged.AddListener((val) => { OnValueChanged(t.GetComponent<Toggle>(), val); });
        }
    }
    private void OnEnable()
    {
    }
    private void Update()
    {
        TapInputUpdate();
    }
    #endregion

    #region Events
    private void OnValueChanged(Toggle t, bool val)
    {
        if(!val)
        {
            return;
        }

        TapControlDirectionToggle dirToggle = t.GetComponent<TapControlDirectionToggle>();
        if (dirToggle)
        {
            currentSelectedDir = dirToggle.direction;

        }
    }

    private void TapInputUpdate()
    {
        if(Input.GetMouseButtonDown(0))
        {
            // Presses over UI elements are ignored unless a tutorial is active.
            if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject() || GameManager.Instance.IsTutorialActive)
            {
                if (_canTakeTapInput)
                {
                    // Mouse y grows upward from the bottom. A press below half the screen height
                    // is grounded, and anything higher is lofted.
                    Rect bottomHalfRect = new Rect(0, 0, Screen.width, Screen.height / 2f);
                    if (bottomHalfRect.Contains(Input.mousePosition))
                    {
                        GameMechanics.Instance.SelectedShotType = GameMechanics.ShotType.GROUNDED;
                        if (ParticleManager.Instance)
                        {
                            ParticleManager.Instance.ShowTapParticle(Input.mousePosition, 10, false);
                        }
                    }
                    else
                    {
                        GameMechanics.Instance.SelectedShotType = GameMechanics.ShotType.LOFT;
                        if (ParticleManager.Instance)
                        {
                            ParticleManager.Instance.ShowTapParticle(Input.mousePosition, 10, true);
                        }
                    }

                    _isTap = true;
                    // Returning here skips the release check for this frame.
                    return;
                }
            }
        }
        // The shot fires on release of the left mouse button, and only after an accepted press.
        if(Input.GetKeyUp(KeyCode.Mouse0))
        {
            if (_isTap)
            {
                PlayShot();

                _isTap = false;
                _canTakeTapInput = false;
            }
        }
    }

    private void PlayShot()
    {
        // Unlike TapBattingControl, this direction is never mirrored for the back camera view.
        EventManager.Instance.QueueEvent(new BatsmanSwipeEvent(currentSelectedDir));

        if (GameManager.Instance.IsTutorialActive && TutorialManager.Instance.IsBattingTutorial())
        {
            TutorialActions action = GameMechanics.Instance.SelectedShotType == GameMechanics.ShotType.GROUNDED ? TutorialActions.SetShotTypeGround :TutorialActions.SetShotTypeLoft;
            EventManager.Instance.QueueEvent( new TutorialActionDoneEvent(action));

            // On exactly the third visit to the PlayShot tutorial state, a defend action is
            // reported as well.
            if(TutorialManager.Instance.GetNoOfTimesStateVisited(TutorialStates.PlayShot) == 3)
            {
                EventManager.Instance.QueueEvent(new TutorialActionDoneEvent(TutorialActions.Deffend));
            }
        }
    }

    private void OnBatsmanReady(BatsmanReadyToBatEvent eventInfo)
    {
        if (GameManager.Instance.BattingControlType == BattingControlsType.Tap)
        {
            _canTakeTapInput = true;
        }
    }

    private void ListenToEvents(bool val)
    {
    }
    #endregion
}
public class TapControlDirectionToggle : MonoBehaviour
{
    public SwipeDirection direction;
}
