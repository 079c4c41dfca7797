/*
 * Gates entry to the Intro scene behind Android permissions for storage, coarse location, phone
 * state and microphone. Start reads the current grants and a first-launch flag, then loads Intro
 * at once, shows a note screen whose OK button starts the requests, or schedules
 * AskAppropriateOne. Each Ask method records which dialog is open, and the PermissionGranter
 * callback moves on to the next missing permission or loads Intro. Steps are chained with Invoke
 * by method name, so renaming those methods breaks the chain without a compile error.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class EmptyScene : MonoBehaviour
{
    /// <summary>
    /// Last opened request dialog, 1 for storage up to 4 for microphone; OnPermissionReceivedResult
    /// switches on it to choose the next step.
    /// </summary>
    private int permissionDlgCounter;
    int IsFirstTime = 0;
    /// <summary>
    /// PlayerPrefs key for the first-launch flag, read as 0 when absent and set to 1 on the first
    /// Start.
    /// </summary>
    string key="F1r$tL@unch";
    private string permissionNameInAppSettings;
    /// <summary>
    /// These strings go straight to GrantPermission; alertRequired and isFirstTimeAppLaunch carry
    /// "true" or "false" as text, and alertMessage keeps the last Ask method's text.
    /// </summary>
    private string alertTitle = " ";
    private string alertMessage;
    private string alertRequired;
    private string isFirstTimeAppLaunch;
    private bool isMedia;
    private bool isLocation;
    private bool isPhoneState;
    private bool isRecordAudio;
    [SerializeField]
    private GameObject noteScreen;
    [SerializeField]
    private GameObject loadingGo;
    
    /// <summary>
    /// Stays false until the request chain starts, so earlier callbacks are ignored.
    /// </summary>
    private bool IsInitialized=false;
    
    void Start ()
    {
        // Mac and iOS go straight to Intro without registering the callback or wiring the buttons.
        if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Debug.Log("Skipping permission check, as it is not required on Mac or IOS");
            GoToNextScene();
            return;
        }
        PermissionGranter.PermissionRequestCallback = OnPermissionReceivedResult;
        IsFirstTime = PlayerPrefs.GetInt (key, 0);
        bool isShowingNotes = false;
        isMedia = PermissionGranter.IsPermissionGranted(PermissionGranter.AndroidPermissionEnums.android_permission_READ_EXTERNAL_STORAGE.ToString());
        isLocation = PermissionGranter.IsPermissionGranted(PermissionGranter.AndroidPermissionEnums.android_permission_ACCESS_COARSE_LOCATION.ToString());
        isPhoneState = PermissionGranter.IsPermissionGranted(PermissionGranter.AndroidPermissionEnums.android_permission_READ_PHONE_STATE.ToString());
        isRecordAudio = PermissionGranter.IsPermissionGranted(PermissionGranter.AndroidPermissionEnums.android_permission_RECORD_AUDIO.ToString());
		isRecordAudio = true;
		// The flag is stored at once, so later launches skip the note screen even if nothing was
		// granted. Missing grants show the notes and wait for the OK button instead of asking.
		if(IsFirstTime == 0)
        {
			PlayerPrefs.SetInt (key,1);         
			if (isMedia && isLocation && isPhoneState && isRecordAudio)
			{
				GoToNextScene();
				return;
			}
            Debug.Log("Permission : " + isMedia + ", " + isLocation + ", " + isPhoneState + ", " + isRecordAudio);
            noteScreen.SetActive(true);
            loadingGo.SetActive (false);
            alertRequired = "false";
            isFirstTimeAppLaunch = "true";
            isShowingNotes = true;
        }
        else if(Application.platform == RuntimePlatform.WindowsEditor)
        {
            Debug.Log("Skipping permission check, as it is not required on WindowsEditor");
            GoToNextScene();
        }
        else
        { 
            noteScreen.SetActive(false);
            loadingGo.SetActive(true);
            alertRequired = "true";
            isFirstTimeAppLaunch = "false";
        }
        // Runs after every branch; while notes are showing nothing is scheduled here.
        if (isMedia && isLocation && isPhoneState && isRecordAudio)
        {
            GoToNextScene();
        }
        else if(isShowingNotes == false)
            Invoke("AskAppropriateOne", 0.5f);

        // Passing true includes inactive children, so buttons on the hidden note screen are wired
        // too; each lambda captures its own button.
        Button[] comps = this.transform.GetComponentsInChildren<Button>(true);
        foreach (Button b in comps)
        {
            b.onClick.AddListener(() => { OnClick(b); });
        }
    }
    /// <summary>
    /// Asks for the first missing permission in storage, location, phone, microphone order.
    /// </summary>
    void AskAppropriateOne()
    {
        IsInitialized = true;
        if (isMedia == false)
            AskMediaPermission();
        else if (isLocation == false)
            AskLocationPermission();
        else if (isPhoneState == false)
            AskReadPhoneState();
        else if (isRecordAudio == false)
            AskRecordAudioPermission();
        else
            GoToNextScene();
    }
    void GoToNextScene()
    {
        SceneManager.LoadScene("Intro");
    }
    void AskMediaPermission()
    {
        permissionDlgCounter = 1;
        alertMessage = "Please enable STORAGE permission to allow the game to cache and read contents during the gameplay.";
        permissionNameInAppSettings = "Storage";
        PermissionGranter.GrantPermission(PermissionGranter.AndroidPermissionEnums.android_permission_READ_EXTERNAL_STORAGE.ToString(), permissionNameInAppSettings, alertTitle, alertMessage, alertRequired, isFirstTimeAppLaunch);
    }
    void AskLocationPermission()
    {
        permissionDlgCounter = 2;
        alertMessage = "Coarse location permission is needed to serve you location specific ads & offers.";
        permissionNameInAppSettings = "Location";
        PermissionGranter.GrantPermission(PermissionGranter.AndroidPermissionEnums.android_permission_ACCESS_COARSE_LOCATION.ToString(), permissionNameInAppSettings, alertTitle, alertMessage, alertRequired, isFirstTimeAppLaunch);
    }
    void AskReadPhoneState()
    {
        permissionDlgCounter = 3;
        alertMessage = "We need PHONE permission to serve you relevant notifications on various updates and offers.";
        permissionNameInAppSettings = "Phone";
        PermissionGranter.GrantPermission(PermissionGranter.AndroidPermissionEnums.android_permission_READ_PHONE_STATE.ToString(), permissionNameInAppSettings, alertTitle, alertMessage, alertRequired,isFirstTimeAppLaunch);
    }
    void AskRecordAudioPermission()
     {
        permissionDlgCounter = 4;
        alertMessage = "We need MICRO PHONE permission to serve you relevant notifications on various updates and offers.";
        permissionNameInAppSettings = "Microphone";
        PermissionGranter.GrantPermission(PermissionGranter.AndroidPermissionEnums.android_permission_RECORD_AUDIO.ToString(), permissionNameInAppSettings, alertTitle, alertMessage, alertRequired, isFirstTimeAppLaunch);
    }
    void AskPermission(PermissionGranter.AndroidPermissionEnums permission)
    {
    }
    /// <summary>
    /// Checks the flags read in Start, which are not refreshed, and ignores isResult, so the chain
    /// advances whether or not the user granted. Example: storage and phone missing. Counter 1 sees
    /// isLocation, steps to 2, recurses, and case 2 schedules AskReadPhoneState; its callback at 3
    /// sees isRecordAudio, set true in Start, steps to 4, and the default loads Intro after one
    /// second.
    /// </summary>
    void OnPermissionReceivedResult(bool isResult)
    {
        Debug.Log("On Permission Recieved, permissionDlgCounter: " + permissionDlgCounter);
        if (IsInitialized == false)
            return;
        
        switch (permissionDlgCounter) {
            case 1:
                if (isLocation)
                {
                    permissionDlgCounter++;
                    OnPermissionReceivedResult(true);
                }
                else
                {
                    Invoke("AskLocationPermission", 1);
                }
            break;
            case 2:
                if (isPhoneState)
                {
                    permissionDlgCounter++;
                    OnPermissionReceivedResult(true);
                }
                else
                {
                    Invoke("AskReadPhoneState", 1);
                }
                break;
            case 3:
                if (isRecordAudio)
                {
                    permissionDlgCounter++;
                    OnPermissionReceivedResult(true);
                }
                else
                {
                    Invoke("AskRecordAudioPermission", 1);
                }
                break;
            default:
                Invoke("GoToNextScene", 1f);
                break;
        }
    }


    void OnClick(Button b)
    {
        // Dispatch is by GameObject name, so renaming a button in the scene disconnects it.
        switch (b.name)
        {
            case "okBtn":
                noteScreen.SetActive(false);
                loadingGo.SetActive(true);
                IsInitialized = true;
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    Debug.Log("Skipping permission check, as it is not required on WindowsEditor 2");
                    GoToNextScene();
                    break;
                }
                else
                {
                    // The chain starts at storage even when it is granted; the callback then skips
                    // granted steps.
                    Invoke("AskMediaPermission", 0.5f);
                }
                break;
            case "CallPhone":
                // These single-permission buttons pass an empty settings name and reuse the last
                // alertMessage.
                permissionNameInAppSettings = string.Empty;
                PermissionGranter.GrantPermission(PermissionGranter.AndroidPermissionEnums.android_permission_CALL_PHONE.ToString(), permissionNameInAppSettings, alertTitle, alertMessage, alertRequired, isFirstTimeAppLaunch);

                break;
            case "SYSTEM_ALERT_WINDOW":
                permissionNameInAppSettings = string.Empty;
                PermissionGranter.GrantPermission(PermissionGranter.AndroidPermissionEnums.android_permission_SYSTEM_ALERT_WINDOW.ToString(), permissionNameInAppSettings, alertTitle, alertMessage, alertRequired, isFirstTimeAppLaunch);

                break;
            case "COARSE_LOCATION":
                permissionNameInAppSettings = string.Empty;
                PermissionGranter.GrantPermission(PermissionGranter.AndroidPermissionEnums.android_permission_ACCESS_COARSE_LOCATION.ToString(), permissionNameInAppSettings, alertTitle, alertMessage, alertRequired, isFirstTimeAppLaunch);

                break;
            case "FINE_LOCATION":
                permissionNameInAppSettings = string.Empty;
                PermissionGranter.GrantPermission(PermissionGranter.AndroidPermissionEnums.android_permission_ACCESS_FINE_LOCATION.ToString(), permissionNameInAppSettings, alertTitle, alertMessage, alertRequired, isFirstTimeAppLaunch);

                break;
            case "WRITE_EXTERNAL_STORAGE":
                permissionNameInAppSettings = string.Empty;
                PermissionGranter.GrantPermission(PermissionGranter.AndroidPermissionEnums.android_permission_WRITE_EXTERNAL_STORAGE.ToString(), permissionNameInAppSettings, alertTitle, alertMessage, alertRequired, isFirstTimeAppLaunch);

                break;
            case "ACCESS_NETWORK_STATE":
                permissionNameInAppSettings = string.Empty;
                PermissionGranter.GrantPermission(PermissionGranter.AndroidPermissionEnums.android_permission_ACCESS_NETWORK_STATE.ToString(), permissionNameInAppSettings, alertTitle, alertMessage, alertRequired, isFirstTimeAppLaunch);

                break;
            case "ACCESS_WIFI_STATE":
                permissionNameInAppSettings = string.Empty;
                PermissionGranter.GrantPermission(PermissionGranter.AndroidPermissionEnums.android_permission_ACCESS_WIFI_STATE.ToString(), permissionNameInAppSettings, alertTitle, alertMessage, alertRequired, isFirstTimeAppLaunch);

                break;
            case "READ_EXTERNAL_STORAGE":
                    permissionNameInAppSettings = string.Empty;
                    PermissionGranter.GrantPermission(PermissionGranter.AndroidPermissionEnums.android_permission_READ_EXTERNAL_STORAGE.ToString(), permissionNameInAppSettings, alertTitle, alertMessage, alertRequired, isFirstTimeAppLaunch);

                break;
            case "GoToIntro":
                GoToNextScene();
                break;

        }

    }
}
