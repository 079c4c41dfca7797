//--- Facebook Unity SDK ---
using Facebook.Unity;

//--- System ---

//--- Unity Engine ---
using UnityEngine;
using UnityEngine.UI;

//--- Privador ---
using Privador.Plugins;

/// <summary>
/// Test panel whose child buttons call FBManager actions chosen by button name.
/// </summary>
public class FBCommunicatorTest : FBCallbacks
{
    void Awake()
    {
        // Includes inactive buttons. The loop variable is copied into a local so each listener
        // captures its own button.
        foreach (Button currentButton in GetComponentsInChildren<Button>(true))
        {
            Button button = currentButton;
            currentButton.onClick.AddListener(delegate { OnClick(button); });
        }
    }

    /// <summary>
    /// Dispatches on the button's GameObject name; any other name does nothing.
    /// </summary>
    void OnClick(Button b)
    {
        switch (b.name)
        {
            case "FB_INIT":
                FBManager.Instance.Init();
                break;
            case "FB_LOGIN":
                FBManager.Instance.Login(FBManager.LoginType.ReadPermissions);
                break;
            case "FB_LOGOUT":
                FBManager.Instance.Logout();
                break;
            case "FB_LOGIN_PUBLISH":
                FBManager.Instance.Login(FBManager.LoginType.PublishPermissions);
                break;
            case "FB_APP_REQUEST":
                // Random.Range on ints excludes the upper bound, so bits is 2 to 4 and lives is
                // bits times 10 to 29, e.g. 3 × 20 = 60.
                int bits = UnityEngine.Random.Range(2, 5);
                int lives = bits * UnityEngine.Random.Range(10, 30);
                break;
            case "FB_REQUESTS":
                FBManager.Instance.GetRequests();
                break;
        }
    }

    /// <summary>
    /// Logs the SDK's logged-in and initialized flags.
    /// </summary>
    void OnInitComplete()
    {
        string msg = string.Format("OnInitCompleteCalled IsLoggedIn='{0}' IsInitialized='{1}'", FB.IsLoggedIn, FB.IsInitialized);
        Debug.Log("FB LOG MSG: " + msg);
    }
}
