/*
 * A splash screen that touches the game's manager singletons in Awake and then, in Start, clicks
 * its own Splash button at once to jump to the main menu. On the first run with no Google Play
 * Games sign-in, it asks once for sign-in and saves a flag so later runs take the other Activate
 * call. Other button names load the keeper mode scene or do nothing.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using MeldeLia;
using Privador;
using Privador.GameConsts;
using Privador.UI;

public class OpeningScreen : UIScreen
{
    public GameObject[] TapToPlay_Text;
    public GameObject CustomTeam;

    public bool IsPressed;

    /// <summary>
    /// Coroutine that sets IsPressed after a 0.1 s wait.
    /// </summary>
    IEnumerator TextAnim()
    {
        yield return new WaitForSeconds(0.1f);
        IsPressed = true;
    }

    public override void Awake()
    {
        base.Awake();

        // Reads state from each manager through SingleTon<T>.Instance before the first frame.
        bool isDecksInitialized = SingleTon<ChallengeManager>.Instance.IsInitialized;
        bool isRewardTableInitialized = SingleTon<RewardSystem>.Instance.IsInitialized;
        bool ischallengeLoaded = SingleTon<DailyTaskManager>.Instance.IsLoaded;
        int currentBatId = SingleTon<StoreManager>.Instance.EquippedBatId;

        // Resets the custom team screen's from-menu flag each time this screen wakes.
        CustomTeam.GetComponent<CustomMenuUI>().customteamfrommenu = false;

        var test = SingleTon<SeriesModeManager>.Instance;
        var d= SingleTon<DownloadManager>.Instance;

        if (PrivadorAnalytics.GetInstance())
        {
            PrivadorAnalytics.GetInstance().LogEvent("PRIVADOR CONTEST : Splash Logo");
        }


    }

    void Start()
    {
        var button = GlobalHelper.FindChildGameObject(transform, "Splash", true).GetComponent<Button>();

        // Simulates pressing Splash, so the screen moves to the main menu in the same frame.
        OnClick(button);

        string t = "IsGPGS_signInAsked";
        if (MeldeLia.PrivadorGPGS.GetInstance() != null)
        {
            // The sign-in prompt runs only when the flag was never saved and the user is not
            // signed in; the flag is saved right after.
            if (SaveManager.GetBool(t) == false && MeldeLia.PrivadorGPGS.GetInstance().isLoggedIn()==false)
            {
                MeldeLia.PrivadorGPGS.GetInstance().Activate();
                SaveManager.SetBool(t, true);
            }
            else
            {
                MeldeLia.PrivadorGPGS.GetInstance().Activate(null, true);
            }
        }
    }

    public override void OnClick(Button button)
    {
        base.OnClick(button);

        switch (button.name)
        {
            case "keeperModeBtn":
                GameManager.Instance.LoadLevel(Enums.Scenes.KeeperMode);
                break;

            case "StoryModeBtn":
                break;

            case "bikerModeBtn":
                break;



            case "Splash":
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.MainMenu);
                break;


        }

    }
    private void OnDisable()
    {

    }
}
