using UnityEngine;
using Privador.UI;

/// <summary>
/// Answers whether the device has a network. With showMessage, a missing network is also told to
/// the player in a toast.
/// </summary>
public class OnlinedConnectivity
{
    private static OnlinedConnectivity _instance;

    public static OnlinedConnectivity Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new OnlinedConnectivity();
            }
            return _instance;
        }
    }

    public bool IsNetReachable(bool showMessage = true)
    {
        bool reachable = Application.internetReachability != NetworkReachability.NotReachable;
        if (!reachable && showMessage && UIScreenManager.Instance != null)
        {
            UIScreenManager.Instance.ShowToastMessage(TextUtils.Get(Locale.CHECK_INTERNET));
        }
        return reachable;
    }
}
