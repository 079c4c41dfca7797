/*
 * Drives the settings screen: on enable it reads vibration, batting control, difficulty, sound
 * mute and commentary language from GameManager and AudioManager and moves each Scrollbar to
 * match, and OnClick writes a pressed button's choice back to those objects while setting the
 * matching Scrollbar. In the click handlers a Scrollbar value of 0 means on, swipe, easy or
 * English, and 1 means off, tap, hard or Hindi. The credits panel works with canGoBack, inherited
 * from UIScreen: opening credits clears it, and closing credits by button or escape sets it again.
 * Google Play Games and Facebook calls go through their singleton wrappers.
 */
using Privador.GameConsts;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Privador.UI;
using Privador;
using MeldeLia;

public class Options : UIScreen
{
    public GameObject SwipeTapToggle, Difficulty;
    public Scrollbar TutorialToggle, MusicToggle, CommentatorToggle; 
    public GameObject AudioManager;

    /// <summary>
    /// Indexed in step with the buttons passed to SetGpgsButtons: button i gets gpgsGreySprites[i]
    /// when signed out and gpgsGreenSprites[i] when signed in, so each array must be at least as
    /// long as that button array.
    /// </summary>
    public Sprite[] gpgsGreySprites;
    public Sprite[] gpgsGreenSprites;
    Scrollbar InputToggle, diffucltytoggle;
    Button[] GoogleButtons;

    GameObject _creditsPanel;
    Text _gSignInButtonTxt;
    GameObject _gpgsButtonsPanel;
    Scrollbar _vibrationScroll;
    GameObject facebookBtn;
    GameObject removeAdsBtn;

    static Dictionary<string,int> acv;

    public override void Awake()
    {
        base.Awake();
        removeAdsBtn = GlobalHelper.FindChildGameObject(base.transform, "RemoveAdsBtn", true);
        InputToggle = SwipeTapToggle.GetComponent<Scrollbar>();
        diffucltytoggle = Difficulty.GetComponent<Scrollbar>();
        // Replaces whatever was assigned in the Inspector with the scene object named
        // AudioManager; OnEnable and the sound buttons fetch its AudioManager component from it.
        this.AudioManager = GameObject.Find("AudioManager");

        _vibrationScroll = GlobalHelper.FindChildGameObject(base.transform, "Vibration_ON_OFF_Toggle", true).GetComponent<Scrollbar>();
        _creditsPanel = GlobalHelper.FindChildGameObject(base.transform, "Credits_Panel", true);
        facebookBtn = GlobalHelper.FindChildGameObject(this.transform, "logOutFB", true);
    }
    void OnEnable()
    {
        if (_vibrationScroll != null && SingleTon<GameManager>.Instance)
        {
            // Vibration on shows as 0 and off as 1, matching the Vibration_On and Vibration_Off
            // buttons.
            _vibrationScroll.value = SingleTon<GameManager>.Instance.DeviceVibration ? 0 : 1;
        }

        // An enum value of 0 maps to 0; any other value maps to that value minus one, so a value
        // of 2 places the handle at 1.
        SwipeTapToggle.GetComponent<Scrollbar>().value = (int)SingleTon<GameManager>.Instance.BattingControlType == 0 ? 0 : (int)SingleTon<GameManager>.Instance.BattingControlType - 1;
        Difficulty.GetComponent<Scrollbar>().value = (int)SingleTon<GameManager>.Instance.GameDifficulty;
        // Muted sound shows as 1 and unmuted as 0, matching Sound_Off and Sound_On.
        if (this.AudioManager.GetComponent<AudioManager>().MuteSFX)
        {
            MusicToggle.value = 1f;
        }
        else
        {
            MusicToggle.value = 0f;
        }

        if (CommentatorToggle != null && SingleTon<GameManager>.Instance)
        {
            // The language enum's integer becomes the Scrollbar value; LanguageHindi sets 1 and
            // LanguageEnglish sets 0.
            CommentatorToggle.value = (int)SingleTon<GameManager>.Instance.GameLanguage;
        }
    }
    
    public override void Update()
    {
        base.Update();

        // Runs every frame, so the Facebook log-out button appears or hides as the login state
        // changes while this screen is open.
        if(facebookBtn)
            if (PrivadorFb.GetInstance().IsLoggedIn())
                facebookBtn.SetActive(true);
            else
                facebookBtn.SetActive(false);
    }

    public override void OnClick(Button button)
    {
        base.OnClick(button);
        switch (button.name)
        {
            case "Tutorial":
                SaveManager.DeleteKey("TutorialStatus");
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.MainMenu);
                break;
            case "Credits":
                
                if (!_creditsPanel.activeSelf)
                {
                    _creditsPanel.SetActive(true);
                }
                // Cleared while the credits panel is open; Credits_B sets it again at once, and
                // OnEscape sets it one frame later through SetCanGoBack.
                canGoBack = false;
                break;
            case "Sound_On":
                MusicToggle.value = 0;
                this.AudioManager.GetComponent<AudioManager>().MuteSFX = false;
                // The mute flag is set first so that ChangeMusicVolume and SaveInstance both act
                // on the new value.
                this.AudioManager.GetComponent<AudioManager>().ChangeMusicVolume();
                this.AudioManager.GetComponent<AudioManager>().SaveInstance();
                break;
            case "Sound_Off":
                MusicToggle.value = 1;
                this.AudioManager.GetComponent<AudioManager>().MuteSFX = true;
                this.AudioManager.GetComponent<AudioManager>().ChangeMusicVolume();
                this.AudioManager.GetComponent<AudioManager>().SaveInstance();
                break;
            case "Vibration_On":
                SingleTon<GameManager>.Instance.DeviceVibration = true;
                if (_vibrationScroll)
                {
                    _vibrationScroll.value = 0;
                }
                break;
            case "Vibration_Off":
                SingleTon<GameManager>.Instance.DeviceVibration = false;
                if (_vibrationScroll)
                {
                    _vibrationScroll.value = 1;
                }
                break;
            case "Tutorial_On":
                TutorialToggle.value = 0; //ON
                SaveManager.DeleteKey("TutorialStatus");
                break;
            case "Tutorial_Off":
                TutorialToggle.value = 1; //OFF
                break;
            case "Swipe_Input":
                InputToggle.value = 0;
                SingleTon<GameManager>.Instance.BattingControlType = Enums.BattingControlsType.Swipe;
                break;
            case "Tap_Input":
                InputToggle.value = 1;
                SingleTon<GameManager>.Instance.BattingControlType = Enums.BattingControlsType.Tap;
                break;
            case "EasyBTN":
                diffucltytoggle.value = 0;
                SingleTon<GameManager>.Instance.GameDifficulty = Enums.GameDiffulty.Easy;
                break;
            case "HardBTN":
                diffucltytoggle.value = 1;
                SingleTon<GameManager>.Instance.GameDifficulty = Enums.GameDiffulty.Hard;
                break;
            case "LanguageEnglish":
                SingleTon<GameManager>.Instance.GameLanguage = Enums.Language.English;
                CommentatorToggle.value = 0;
                break;
            case "LanguageHindi":
                // Hindi is chosen only when commentary slot 1 is downloaded; otherwise the
                // language and Scrollbar stay unchanged, and a popup says the download is in
                // progress when the network is reachable, or that it failed when not.
                if (SingleTon<GameManager>.Instance.isCommentaryDownloaded[1]) // 1 For Hindi
                {
                    SingleTon<GameManager>.Instance.GameLanguage = Enums.Language.Hindi;
                    CommentatorToggle.value = 1;
                }
                else
                {
                    string text = string.Empty;
                    if (OnlinedConnectivity.Instance.IsNetReachable(false))
                    {
                        text = TextUtils.Get(Locale.COMMENTARY_DOWNLOADING_IN_PROGRESS);
                    }
                    else
                    {
                        text = TextUtils.Get(Locale.COMMENTARY_DOWNLOADING_FAILED);
                    }

                    UIPopUpManager.Instance.ShowPopup(string.Empty, text);
                }
                break;
            case "Achievements":
                StartCoroutine(PrivadorGPGS.GetInstance().ShowAchievements());
                break;
            case "LeaderBoards":
                StartCoroutine(PrivadorGPGS.GetInstance().ShowLeaderBoards());
                break;
            case "SignIn":
                StartCoroutine(PrivadorGPGS.GetInstance().ShowAchievements());
                break;
            case "G_SignIn":
                // One button toggles the Google Play Games session: it activates sign-in when
                // signed out and signs out when signed in.
                if (!PrivadorGPGS.GetInstance().isLoggedIn())
                {
                    PrivadorGPGS.GetInstance().Activate(null);
                }
                else
                {
                    PrivadorGPGS.GetInstance().SignOut();
                }
                break;
            case "Credits_B":
                _creditsPanel.SetActive(false);
                canGoBack = true;
                break;
            case "RemoveAdsBtn":
                SingleTon<StoreManager>.Instance.PurchaseItem(StoreManager.StoreItems.RemoveAds);
                break;
            case "Btn_RevivePack":
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.ReviveUIScreen);
                break;
            case "ContestHighScores":
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.ContestHighScores);
                break;
            case "logOutFB":
                PrivadorFb.GetInstance().LogOut();
                break;
        }
    }

    /// <summary>
    /// Reads the sign-in state for each button and picks the grey or green sprite at the same
    /// index; an empty array changes nothing.
    /// </summary>
    void SetGpgsButtons(Button[] googleButtons)
    {
        for (int i = 0; i < googleButtons.Length; i++)
        {
            if (!PrivadorGPGS.GetInstance().isLoggedIn())
            {
                googleButtons[i].GetComponent<Image>().overrideSprite = gpgsGreySprites[i];
            }
            else
            {
                googleButtons[i].GetComponent<Image>().overrideSprite = gpgsGreenSprites[i];
            }
        }
    }

    void OnEscape()
    {
        if (_creditsPanel.activeSelf)
        {
            _creditsPanel.SetActive(false);
            // Deferring the reset to the end of the frame keeps canGoBack false for the rest of
            // the frame in which escape closed the credits.
            StartCoroutine("SetCanGoBack");
        }
    }

    IEnumerator SetCanGoBack()
    {
        yield return new WaitForEndOfFrame();
        canGoBack = true;
    }
}
