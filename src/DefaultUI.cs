/*
 * Keeps a static handle to the last instance to run Awake and manages two shared pop-ups found
 * under UIScreenManager: an exit confirmation and an insufficient-coins dialog, both hidden in
 * Start. Confirming exit restores normal time scale, unpauses and loads the main menu. In
 * multiplayer it also stops the network client and shows an interstitial ad.
 */
using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.UI;

public class DefaultUI : UIScreen
{

    public static DefaultUI Instance { get { return _instance; } }
    static DefaultUI _instance = null;
    GameObject exitDlg = null;
    GameObject insufficentCoinsDlg = null;
    // Use this for initialization
    void Awake()
    {
        // Each Awake overwrites the handle, so Instance refers to the most recently awakened
        // DefaultUI.
        _instance = this;
    }

    void Start()
    {
        screenID = UIEnums.UIScreenID.NONE;
        
        exitDlg = GlobalHelper.FindChildGameObject(UIScreenManager.Instance.transform,"ExitPopUp_e");
        if (exitDlg != null)
        {
            exitDlg.SetActive(false);
        }
       
        insufficentCoinsDlg = GlobalHelper.FindChildGameObject(UIScreenManager.Instance.transform, "InsufficentCoinsPopUp");
        // Routed through the null-checked setter, so a scene without this dialog still starts.
        EnableInsufficentCoinsPopUp(false);
    }

    public void EnableExitPopUp(bool isEnable)
    {
        exitDlg.SetActive(isEnable);
    }

    public void EnableInsufficentCoinsPopUp(bool isEnable)
    {
        if(insufficentCoinsDlg != null)
        {
            insufficentCoinsDlg.SetActive(isEnable);
        }
    }



    public void YesPopUp()
    {
        // Restores normal time flow before the scene change.
        Time.timeScale = 1.0f;

        loadMainMenu();

        if (GameManager.Instance.GameMode == GameConsts.Enums.GameMode.MultiPlayer)
        {
            NetworkEventManager.Instance.StopClient(true);
            PluginManager.AdManager.Instance.ShowInterstitial();
        }

    }

    void OnDisable()
    {
    }

    public void NoPopUp()
    {
        EnableExitPopUp(false);
    }
    public bool isExitPopupActive()
    {
        return exitDlg.activeInHierarchy;
    }

    private void loadMainMenu()
    {
        GameManager.Instance.Pause(false);
        GameManager.Instance.LoadLevel(GameConsts.Enums.Scenes.MainMenu);
        // CameraManager may be absent, so it is checked before its followed ball is cleared.
        if (CameraManager.Instance)
            CameraManager.Instance.FollowBall = null;

    }
}
