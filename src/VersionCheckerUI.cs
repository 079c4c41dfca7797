/*
 * Drives the version-update and coming-soon popups under this object at startup. Start asks
 * BundleVersionInfo whether an update popup is needed. If none is needed, or once a skippable
 * update popup is dismissed, it checks for the coming-soon popup. When there is nothing left to
 * show, the component disables itself. Every child Button is wired to OnClick, which acts on the
 * button's GameObject name, and Escape runs the same OnEscape path as Skip, Close and
 * ComingSoonOk. While enabled, Update sets isVersionUpdatePopupActive on MainMenu once, on the
 * first frame that screen is current.
 */
using GameModeManagerNameSpace;
using UnityEngine;
using UnityEngine.UI;

public class VersionCheckerUI : MonoBehaviour
{
    private GameObject versionCheckerPopup;
    private GameObject skipBtn;
    /// <summary>
    /// Keeps the MainMenu flag to a single write, even though Update checks the current screen
    /// every frame.
    /// </summary>
    private bool isInfoSent = false;
    private GameObject updatePopup;
    private GameObject comingSoonPopup;

    enum PopUpType
    {
        UpdatePopup,
        ComingSoonPopup,
    }

	// Use this for initialization
	void Start()
    {
        CheckUpdateInfo();
	}

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            OnEscape();
        }

        if(!isInfoSent && Privador.UI.UIScreenManager.Instance.currentScreen == Privador.UI.UIEnums.UIScreenID.MainMenu)
        {
            Privador.UI.UIScreenManager.Instance.GetCurrentScreen().GetComponent<MainMenu>().isVersionUpdatePopupActive = true;
            isInfoSent = true;
        }
	}

    void CheckUpdateInfo()
    {
        bool popupRequired;
        BundleVersionChecker.UpdateType type;
        BundleVersionInfo.Instance.GetUpdateInfo(out popupRequired, out type);

        // The coming-soon check runs here only when no update popup is needed; otherwise it waits
        // until OnEscape dismisses the update popup.
        if (popupRequired)
        {
            DisplayPopup(type);
        }
        else
        {
            CheckComingSoonInfo();
        }
    }

    void CheckComingSoonInfo()
    {
        bool popupRequired = BundleVersionInfo.Instance.ComingSoonPopupRequired();

        if (popupRequired)
        {
            DisplayComingSoonPopup();

            // Saves the version number of the coming-soon popup in PlayerPrefs as soon as the
            // popup is displayed.
            PlayerPrefs.SetInt(BundleVersionInfo.PlayerPerfrences.comingSoonLastShowenVersion.ToString(), BundleVersionInfo.Instance.comingSoonVersionNum);
        }
        else
        {
           // Disabling stops Update, so neither Escape handling nor the MainMenu flag runs after
           // this.
           this.enabled = false;
        }
    }

    void DisplayPopup(BundleVersionChecker.UpdateType type)
    {
        versionCheckerPopup = GlobalHelper.FindChildGameObject(this.transform, "VersionChecker_SriLanka", true);

        updatePopup = GlobalHelper.FindChildGameObject(versionCheckerPopup.transform, "UpdatePopup", true);
        AddButtonClickListner(updatePopup);        
         
        // A texture takes the place of the message. It becomes a sprite on the BG image, covering
        // the whole texture with a bottom-left pivot, and Message_Txt is hidden.
        if (BundleVersionInfo.Instance.versionInfotexture != null)
        {
            var rec = new Rect(0, 0, BundleVersionInfo.Instance.versionInfotexture.width, BundleVersionInfo.Instance.versionInfotexture.height);
            var b = Sprite.Create(BundleVersionInfo.Instance.versionInfotexture, rec, new Vector2(0, 0));
            var imageBg = GlobalHelper.FindChildGameObject(updatePopup.transform, "BG", true);
            imageBg.GetComponent<Image>().sprite = b;
            GlobalHelper.FindChildGameObject(updatePopup.transform, "Message_Txt", true).SetActive(false);
        }
        else
        {
            var text = GlobalHelper.FindChildGameObject(updatePopup.transform, "Message_Txt", true);
            text.GetComponent<Text>().text = BundleVersionInfo.Instance.versionUpdateMessage;
        }

        versionCheckerPopup.SetActive(true);
        updatePopup.SetActive(true);
        skipBtn = GlobalHelper.FindChildGameObject(updatePopup.transform, "Skip", true);

        // FORCEUPDATE hides Skip, which makes OnEscape, reached by Escape or Close, leave this
        // popup open.
        switch (type)
        {
            case BundleVersionChecker.UpdateType.FORCEUPDATE:
                {
                    skipBtn.SetActive(false);
                    break;
                }
            case BundleVersionChecker.UpdateType.UPDATEINFO:
                {
                    skipBtn.SetActive(true);
                    break;
                }
        }
    }

    void DisplayComingSoonPopup()
    {
        if (versionCheckerPopup == null)
        {
            versionCheckerPopup = GlobalHelper.FindChildGameObject(this.transform, "VersionChecker_SriLanka", true);
        }

        comingSoonPopup = GlobalHelper.FindChildGameObject(versionCheckerPopup.transform, "ComingSoonPopup", true);
        AddButtonClickListner(comingSoonPopup);

        if (BundleVersionInfo.Instance.comingSoonInfotexture != null)
        {
            var rec = new Rect(0, 0, BundleVersionInfo.Instance.comingSoonInfotexture.width, BundleVersionInfo.Instance.comingSoonInfotexture.height);
            var b = Sprite.Create(BundleVersionInfo.Instance.comingSoonInfotexture, rec, new Vector2(0, 0));
            var imageBg = GlobalHelper.FindChildGameObject(comingSoonPopup.transform, "BG", true);
            imageBg.GetComponent<Image>().sprite = b;
            GlobalHelper.FindChildGameObject(comingSoonPopup.transform, "Message_Txt", true).SetActive(false);
        }
        else
        {
            var text = GlobalHelper.FindChildGameObject(comingSoonPopup.transform, "Message_Txt", true);
            text.GetComponent<Text>().text = BundleVersionInfo.Instance.comingSoonMessage;
        }

        versionCheckerPopup.SetActive(true);
        comingSoonPopup.SetActive(true);
    }

    void OnEscape()
    {
        // An update popup closes only while Skip is visible, and control then moves to the
        // coming-soon check, which may open that popup at once. Otherwise an open coming-soon
        // popup is closed and the component disabled.
        if (updatePopup != null && updatePopup.activeInHierarchy && skipBtn != null && skipBtn.activeInHierarchy)
        {
            if (versionCheckerPopup != null)
            {
                versionCheckerPopup.SetActive(false);
            }

            updatePopup.SetActive(false);
            CheckComingSoonInfo();
        }
        else if ((comingSoonPopup != null) && comingSoonPopup.activeInHierarchy)
        {
            if (versionCheckerPopup != null)
            {
                versionCheckerPopup.SetActive(false);
            }

            comingSoonPopup.SetActive(false);
            this.enabled = false;
        }
    }

    void AddButtonClickListner(GameObject obj)
    {
        // Passing true includes buttons on inactive children, because listeners are added before
        // the popup is activated.
        Button[] buttons = obj.GetComponentsInChildren<Button>(true);

        foreach (var button in buttons)
        {
            // The local copy gives each lambda its own button, so OnClick receives the one that
            // was clicked.
            var tempButton = button;
            button.onClick.AddListener(() =>
            {
                OnClick(tempButton);
            });
        }
    }

    void SetPopupText(GameObject obj)
    {

    }
    void OnClick(Button button)
    {
        switch (button.name)
        {
            case "ForceUpdate":
                {
                    OpenAppURL();
                    break;
                }

            case "Skip":
                {
                    OnEscape();
                    Debug.Log("Skipped the Update message");
                    break;
                }

            case "Close":
                {
                    OnEscape();

                    break;
                }
            case "ComingSoonOk":
                {
                    OnEscape();
                    break;
                }
        }
    }

    void OpenAppURL()
    {
        // The Windows editor uses the Android link and the macOS editor the iOS link. Other
        // platforms only log an error.
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
            case RuntimePlatform.WindowsEditor:
                {
                    Application.OpenURL(BundleVersionInfo.Instance.ANDROID_STORE_LINK);
                    break;
                }

            case RuntimePlatform.IPhonePlayer:
            case RuntimePlatform.OSXEditor:
                {
                    Application.OpenURL(BundleVersionInfo.Instance.IOS_STORE_LINK);
                    break;
                }

            default:
                {
                    Debug.LogError("Unknown Platform");
                    break;
                }
        }
    }
}
