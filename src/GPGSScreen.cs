/*
 * Shows the GPGS leaderboard and achievement buttons with an info message and overlay, restyling
 * them every frame from the login state of the GPGS instance. Update picks one of three states:
 * logging in, not logged in with or without internet, or logged in; only the logged-in state gives
 * the buttons their normal sprite. The two buttons start the instance's display coroutines on this
 * object, and OKBtn clears the message and leaves the screen.
 */
using UnityEngine.UI;
using Privador.UI;
using MeldeLia;

public class GPGSScreen :  UIScreen
{
    public UnityEngine.Sprite buttonNormal;
    public UnityEngine.Sprite buttonDisabled;
    private Text infoTxtGo;
    private UnityEngine.GameObject overlay;
    bool tappedIN;
    Button lboard;
    Button acheivement;

    /// <summary>
    /// Finds the message text, overlay and both buttons once, for Update and EnableOptions to use
    /// every frame.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        infoTxtGo = GlobalHelper.FindChildGameObject(transform, "gpgsInfoMessage", true).GetComponent<Text>();
        overlay = GlobalHelper.FindChildGameObject(transform, "Overlay", true);
        lboard = GlobalHelper.FindChildGameObject(transform, "LeaderboardBtn", true).GetComponent<Button>();
        acheivement = GlobalHelper.FindChildGameObject(transform, "AchievementsBtn", true).GetComponent<Button>();
    }
    
    private void OnEnable()
    {
        tappedIN = false;
    }

    private void OnDisable()
    {
        tappedIN = false;
    }    
     
    /// <summary>
    /// Coroutines run on this screen, so Unity stops them if the screen is disabled before they
    /// finish.
    /// </summary>
    public override void OnClick(Button button)
    {
        base.OnClick(button);
        switch (button.name)
        {
            case "SignIn":
                tappedIN = true;
                break;
            case "AchievementsBtn":
                tappedIN = true;
               
                    tappedIN = true;
                    StartCoroutine(MeldeLia.PrivadorGPGS.GetInstance().ShowAchievements());
                
                
                break;
            case "LeaderboardBtn":
                    tappedIN = true;
                
                    tappedIN = true;
                    StartCoroutine(MeldeLia.PrivadorGPGS.GetInstance().ShowLeaderBoards());
               
                break;
            case "OKBtn":
                ClosePopoUp();
                break;
        }
    }
    

    /// <summary>
    /// Clears the message and overlay before going back, so the screen opens blank until Update
    /// sets them again.
    /// </summary>
    void ClosePopoUp()
    {
        infoTxtGo.text = string.Empty;
        overlay.SetActive(false);
        UIScreenManager.Instance.GoBack();
    }

    /// <summary>
    /// Only the sprites change; whether the buttons respond to clicks is not touched here.
    /// </summary>
    private void EnableOptions(bool isShow)
    {
        if (isShow)
        {
            lboard.image.sprite = buttonNormal;
            acheivement.image.sprite = buttonNormal;
        }
        else
        {
            lboard.image.sprite = buttonDisabled;
            acheivement.image.sprite = buttonDisabled;
        }
    }

    
    /// <summary>
    /// Runs every frame, so the sprites, overlay and message follow the current login state without
    /// any event.
    /// </summary>
    public override void Update()
    {
        base.Update();
        if (MeldeLia.PrivadorGPGS.GetInstance().IsTryingToLogging())
        {
            // in the process of logging in
            EnableOptions(false);
            overlay.SetActive(false);
            infoTxtGo.text = string.Empty;
        }
        else if (!MeldeLia.PrivadorGPGS.GetInstance().isLoggedIn())
        {
            // no login information available or login failed.
            // check internet status and inform user accordingly
            if (UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.NotReachable)
            {
                EnableOptions(false);
                // The overlay is shown only in this branch, to carry the check-internet message.
                TextUtils.Set(infoTxtGo, Locale.CHECK_INTERNET);
                overlay.SetActive(true);
            }
            else
            {
                EnableOptions(false);
                infoTxtGo.text = string.Empty;
                overlay.SetActive(false);
            }
        }
        else
        {
            // do this only when logged in successfully
            EnableOptions(true);
            overlay.SetActive(false);

            TextUtils.Set(infoTxtGo, Locale.GPG_ENABLED);
        }

    }
}
