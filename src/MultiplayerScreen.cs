/*
 * A multiplayer entry screen that shows either a login panel or the players list, depending on
 * whether Facebook or Google Play Games reports a signed-in user. Panel references are found once,
 * on the first enable, and the login state is re-checked on every enable. The login buttons start
 * a sign-in whose callback switches to the players list on success; Escape returns to the main
 * menu.
 */
using UnityEngine;
using UnityEngine.UI;
using Privador.UI;
using UnityEngine.Events;

public class MultiplayerScreen : UIScreen
{

    GameObject loginCheckPanel, playerListPanel;

    bool isAssigningReferencesDone = false;


    static UnityEngine.Events.UnityAction act;


    public override void Awake()
    {
        base.Awake();
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    private void OnEnable()
    {
        // Panels are looked up only once, before the first login check needs them.
        if (!isAssigningReferencesDone)
        {
            AssignReferences();
        }

        CheckSocialLogin();

        onEscape = delegate { UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.MainMenu); };
    }

    // Update is called once per frame
    public override void Update()
    {
        base.Update();
    }

    public override void OnClick(Button b)
    {
        // Only the two login button names are handled; any other name logs an error.
        switch (b.name)
        {
            case "FacebookLogin":
                {
                    MeldeLia.PrivadorFb.GetInstance().CallFBLogin(SocialLoginCallback);
                }
                break;

            case "GoogleLogin":
                {
                    MeldeLia.PrivadorGPGS.GetInstance().Activate(SocialLoginCallback);
                }
                break;

            default:
                {
                    Debug.LogError("Unknown button clicked !!");
                }
                break;
        }
    }








    void CheckSocialLogin()
    {
        var isFbLoggedIn = MeldeLia.PrivadorFb.GetInstance().IsLoggedIn();
        var isGoogleLoggedIn = MeldeLia.PrivadorGPGS.GetInstance().isLoggedIn();

        bool isLoggedIn = isFbLoggedIn || isGoogleLoggedIn;

        // Exactly one panel is visible: login when neither service is signed in, otherwise the
        // players list.
        loginCheckPanel.SetActive(!isLoggedIn);
        playerListPanel.SetActive(isLoggedIn);
    }

    void AssignReferences()
    {
        loginCheckPanel = GlobalHelper.FindChildGameObject(transform, "LoginCheckPanel", true);
        playerListPanel = GlobalHelper.FindChildGameObject(transform, "PlayersListPanel", true);

        // Both panels start hidden until CheckSocialLogin picks one.
        loginCheckPanel.SetActive(false);
        playerListPanel.SetActive(false);

        isAssigningReferencesDone = true;
    }

    void SocialLoginCallback(bool isLoggedIn)
    {
        // A failed login changes nothing, so the login panel stays visible.
        if (isLoggedIn)
        {
            loginCheckPanel.SetActive(false);
            playerListPanel.SetActive(true);
        }
    }
}
