/*
 * Drives the in-match pause menu, whose four WindowPanels are switched so that one is active at a
 * time. Awake wires every child toggle to OnValueChange and enables or dims the retry button by
 * game mode. It also picks one of two pause panel layouts. OnClick dispatches on button names, and
 * a single confirm window serves both quit and restart: CHangeNameBTN is renamed "Yes" or "Ok"
 * before the window opens, and that name later selects the case that runs. Leaving the menu always
 * unpauses the game before changing screen, scene or level.
 */
using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.GameConsts;
using Privador.GameConsts.Enums;
using Privador.UI;
public class PauseUI : UIScreen
{
    public GameObject[] WindowPanels;
    public GameObject RetryObject;
    public Text Message_Txt;
    public Text Pause_RestartTXt;
    GameObject _controlsHelp;
    public Button CHangeNameBTN;
    public GameObject[] _pausePanels;
    Toggle actionReplayTBtn;
    public override void Awake()
    {
        base.Awake();
        RetryObject = GlobalHelper.FindChildGameObject(this.transform, "Pause_Restart", true).gameObject;
        Pause_RestartTXt = GlobalHelper.FindChildGameObject(this.transform, "Pause_RestartTXt", true).GetComponent<Text>();
        Toggle[] toggleList = GetComponentsInChildren<Toggle>(true);
        foreach (Toggle _toggle in toggleList)
        {
            Toggle toggle = _toggle;
            // Each listener passes its own toggle, so OnValueChange can switch on the toggle's
            // name.
            _toggle.onValueChanged.AddListener((bool val) => OnValueChange(val, toggle));
            if (_toggle.name == "ToggleReplay")
            {
                actionReplayTBtn = _toggle;
                // The replay toggle shows the inverse of the stored flag, and OnValueChange writes
                // the inverse back: on means replays are enabled.
                _toggle.isOn = !GameManager.Instance.IsUserSelected_DisableReplay;
            }
        }

        if (RetryObject != null && Pause_RestartTXt != null)
        {
            // Retry is offered in every mode except Tournament, TestMatch and MultiPlayer. When
            // disabled, the label turns black at alpha 100/255.
            if (GameManager.Instance.GameMode != GameMode.Tournament
                && GameManager.Instance.GameMode != GameMode.TestMatch
                && GameManager.Instance.GameMode != GameMode.MultiPlayer
                )
            {
                RetryObject.GetComponent<Button>().interactable = true;
                Pause_RestartTXt.color = new Color(1, 1, 1, 1);
            }
            else
            {
                RetryObject.GetComponent<Button>().interactable = false;
                Pause_RestartTXt.color = new Color(0, 0, 0, 100f / 255f);
            }



        }

        _controlsHelp = GlobalHelper.FindChildGameObject(this.transform, "ControlsHelpPanel", true);

        // TimerMode and Dominator show the second pause panel; every other mode shows the first.
        if (GameManager.Instance.GameMode == GameMode.TimerMode || GameManager.Instance.GameMode == GameMode.Dominator)
        {
            SHowPauseMenu(1);
        }
        else
        {
            SHowPauseMenu(0);
        }

        if (GameManager.Instance.GameMode == GameMode.TestMatch)
        {
            RetryObject.GetComponent<Button>().interactable = false;
            Pause_RestartTXt.color = new Color(0, 0, 0, 100f / 255f);
        }
    }

    private void SHowPauseMenu(int i)
    {
        // Needs at least two entries in _pausePanels. Index 0 or 1 shows that panel and hides the
        // other; any other value changes nothing.
        if (_pausePanels.Length > 0 && _pausePanels != null)
        {
            switch (i)
            {
                case 0:
                    _pausePanels[0].SetActive(true);
                    _pausePanels[1].SetActive(false);
                    break;

                case 1:
                    _pausePanels[1].SetActive(true);
                    _pausePanels[0].SetActive(false);
                    break;
                default:
                    break;
            }
        }
    }

    public void ResetWindows()
    {
        SetWindows(0);
    }

    /// <summary>
    /// Needs at least four WindowPanels and leaves only panel id active; an id outside 0 to 3
    /// changes nothing. From the calls in this class, 0 is the main menu, 1 follows the controls
    /// and handedness choices, 2 is the confirm dialog and 3 is the controls help.
    /// </summary>
    public void SetWindows(int id)
    {
        switch (id)
        {
            case 0:
                WindowPanels[0].SetActive(true);
                WindowPanels[1].SetActive(false);
                WindowPanels[2].SetActive(false);
                WindowPanels[3].SetActive(false);
                break;
            case 1:
                WindowPanels[0].SetActive(false);
                WindowPanels[1].SetActive(true);
                WindowPanels[2].SetActive(false);
                WindowPanels[3].SetActive(false);
                break;
            case 2:
                WindowPanels[0].SetActive(false);
                WindowPanels[1].SetActive(false);
                WindowPanels[2].SetActive(true);
                WindowPanels[3].SetActive(false);
                break;
            case 3:
                WindowPanels[0].SetActive(false);
                WindowPanels[1].SetActive(false);
                WindowPanels[2].SetActive(false);
                WindowPanels[3].SetActive(true);
                break;

            default:
                break;
        }
    }


    /// <summary>
    /// For the handedness toggles, the switch-off event is ignored, so only the newly chosen
    /// arrangement is stored. Left and right also open window 1, while MIDDLE stays on the current
    /// window.
    /// </summary>
    private void OnValueChange(bool val, Toggle toggle)
    {
        switch (toggle.name)
        {
            case "LeftHanded":
                if (val == false)
                {
                    return;
                }

                GameManager.Instance.gameSettings.BattingHUD = BattingHUDArrangement.LeftHanded;
                SetWindows(1);
                break;
            case "MIDDLE":
                if (val == false)
                {
                    return;
                }

                GameManager.Instance.gameSettings.BattingHUD = BattingHUDArrangement.TwoHanded;
                break;
            case "RightHanded":
                if (val == false)
                {
                    return;
                }

                GameManager.Instance.gameSettings.BattingHUD = BattingHUDArrangement.RightHanded;
                SetWindows(1);
                break;
            case "ToggleReplay":
                // Reads toggle.isOn, which matches val, and stores the inverse as the disable
                // flag.
                GameManager.Instance.IsUserSelected_DisableReplay = !toggle.isOn;
                break;
            default:
                break;
        }
    }
    public override void OnClick(Button button)
    {
        base.OnClick(button);
        switch (button.name)
        {
            case "Resume":
            case "CLoseScreen":

                Resume();
                // Audio resumes here and in the escape-key path, after Resume.
                AudioManager.Instance.UnPauseAudio();
                break;

            case "Pause_Restart":
                // The confirm dialog is reused; renaming its button to "Ok" makes the next press
                // reach the restart case below.
                TextUtils.Set(Message_Txt, Locale.CONFIRM_RESTART_TITLE);
                SetWindows(2);

                if (CHangeNameBTN != null)
                {
                    CHangeNameBTN.name = "Ok";
                }

                break;
            case "PlayerStats":
                // Unpauses before loading the profile scene.
                GameManager.Instance.Pause(false);
                GameManager.Instance.LoadLevel(Privador.GameConsts.Enums.Scenes.PlayerProfileSystem);


                break;

            case "Debug_Settings":
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Settings, true);

                break;

            case "Tutorial":
                // Both Tutorial and Controls delete the saved TutorialStatus key; Tutorial then
                // resumes play, while Controls opens window 1.
                SaveManager.DeleteKey("TutorialStatus");
                Resume();

                break;
            case "Controls":
                SaveManager.DeleteKey("TutorialStatus");
                SetWindows(1);

                break;
            case "LeftHanded":
                // Unlike the toggle path, which opens window 1, these buttons return to window 0.
                GameManager.Instance.gameSettings.BattingHUD = BattingHUDArrangement.LeftHanded;

                SetWindows(0);

                break;
            case "RightHanded":

                GameManager.Instance.gameSettings.BattingHUD = BattingHUDArrangement.RightHanded;

                SetWindows(0);
                break;
            // Confirmed quit. Challenge, Story, Series, DailyChallenge and HitSixer first reset
            // the current challenge of their mode's manager; every mode then loads the main menu.
            case "Yes":
                if (GameManager.Instance.GameMode == GameMode.Challenge)
                {
                    ChallengeManager.Instance.currentChallenge.ResetChallenge();
                    loadMainMenu();
                }
                else if (GameManager.Instance.GameMode == GameMode.Story)
                {
                    StoryModeManager.Instance.currentStoryChallenge.ResetChallenge();
                    loadMainMenu();
                }
                else if (GameManager.Instance.GameMode == GameMode.Series)
                {
                    SeriesModeManager.Instance.currentSeriesChallenges.ResetChallenge();
                    loadMainMenu();
                }
                else if (GameManager.Instance.GameMode == GameMode.DailyChallenge)
                {
                    DailyTaskManager.Instance.currentTask.ResetChallenge();
                    loadMainMenu();
                }
                else if (GameManager.Instance.GameMode == GameMode.HitSixer)
                {
                    SuperSixesModeManager.Instance.currentChallenge.Resetchallenge();
                    loadMainMenu();
                }
                else
                {
                    loadMainMenu();
                }

                break;
            case "Ok":
                // Confirmed restart, ignored in Tournament. TestMatch resets numberOfOvers to the
                // per-day over limit and TimerMode resets its timer; the challenge modes reset
                // their current challenge before the level restarts.
                if (GameManager.Instance.GameMode != GameMode.Tournament)
                {
                    if (GameManager.Instance.GameMode == GameMode.Challenge)
                    {
                        ChallengeManager.Instance.currentChallenge.ResetChallenge();
                    }
                    else if (GameManager.Instance.GameMode == GameMode.Story)
                    {
                        StoryModeManager.Instance.currentStoryChallenge.ResetChallenge();
                    }
                    else if (GameManager.Instance.GameMode == GameMode.Series)
                    {
                        SeriesModeManager.Instance.currentSeriesChallenges.ResetChallenge();
                    }
                    else if (GameManager.Instance.GameMode == GameMode.DailyChallenge)
                    {
                        DailyTaskManager.Instance.currentTask.ResetChallenge();
                    }
                    else if (GameManager.Instance.GameMode == GameMode.TestMatch)
                    {
                        GameManager.Instance.numberOfOvers = TestMatchData.Instance.OversLimitPerDay;
                    }
                    else if (GameManager.Instance.GameMode == GameMode.TimerMode)
                    {
                        GameManager.Instance.ResetTimerModeTime();
                    }
                    else if (GameManager.Instance.GameMode == GameMode.HitSixer)
                    {
                        SuperSixesModeManager.Instance.currentChallenge.Resetchallenge();
                    }

                    RestartMatch();
                }

                break;
            case "No":
                SetWindows(0);
                break;
            case "CloseButton":
                SetWindows(0);
                break;
            case "Quit":
                if (CHangeNameBTN != null)
                {
                    // Renaming the confirm button to "Yes" routes the next press to the quit case
                    // above.
                    CHangeNameBTN.name = "Yes";
                }

                // Challenge and the default branch use the same title; only Tournament gets its
                // own quit message.
                if (GameManager.Instance.GameMode == GameMode.Challenge)
                {
                    TextUtils.Set(Message_Txt, Locale.CONFIRM_QUIT_TITLE);
                }
                else if (GameManager.Instance.GameMode == GameMode.Tournament)
                {
                    TextUtils.Set(Message_Txt, Locale.CONFIRM_TOURNAMENT_QUIT_TITLE);
                }
                else
                {
                    TextUtils.Set(Message_Txt, Locale.CONFIRM_QUIT_TITLE);
                }
                SetWindows(2);
                break;
            case "ControlsHelp":
                // Help windows open and close only if ControlsHelpPanel was found in Awake.
                if (_controlsHelp)
                {
                    SetWindows(3);
                }
                break;
            case "CloseHelp":
                if (_controlsHelp)
                {
                    SetWindows(0);
                }
                break;


        }
    }

    /// <summary>
    /// Unpauses and loads the main menu. In multiplayer it also stops the network client, and it
    /// clears the camera's ball target when a CameraManager exists.
    /// </summary>
    private void loadMainMenu()
    {
        GameManager.Instance.Pause(false);
        GameManager.Instance.LoadLevel(Enums.Scenes.MainMenu);
        if (GameManager.Instance.GameMode == GameMode.MultiPlayer)
        {
            SingleTon<NetworkEventManager>.Instance.StopClient(true);
        }

        if (CameraManager.Instance)
        {
            CameraManager.Instance.FollowBall = null;
        }   
    }

    /// <summary>
    /// Same unpause and camera reset as loadMainMenu, but reloads the current level instead.
    /// </summary>
    private void RestartMatch()
    {
        GameManager.Instance.Pause(false);
        GameManager.Instance.RestartLevel();

        if (CameraManager.Instance)
        {
            CameraManager.Instance.FollowBall = null;
        }
    }

    private void Resume()
    {
        GameManager.Instance.Pause(false);
        UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.HUD, true);
    }

    private void OnEnable()
    {
        // Escape from the main window resumes play and audio; from any other window it goes back
        // to the main window.
        onEscape = () => {
            if (WindowPanels[0].activeInHierarchy)
            {
                Resume();
                AudioManager.Instance.UnPauseAudio();
            }
            else
            {
                SetWindows(0);
            }
        };

        // When replays are blocked, the replay toggle is made non-interactable and its child Image
        // is blackened each time the menu is enabled.
        if (actionReplayTBtn != null && AdsFPSChecker.IsReplayBlock)
        {
            actionReplayTBtn.interactable = false;
            actionReplayTBtn.transform.FindChildGameObject("Image", true).gameObject.GetComponent<Image>().color = Color.black;
        }
    }

    private void Start()
    {
        // screenID is assigned in Start, which runs after Awake and the first OnEnable.
        screenID = UIEnums.UIScreenID.PauseMenu;
    }

    private void OnDisable()
    {

    }
}
