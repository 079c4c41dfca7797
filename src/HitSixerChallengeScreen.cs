/*
 * Fills a challenge intro screen with the level counter, story title and gameplay text of the
 * current challenge held by the SuperSixesModeManager singleton, then wires every child button to
 * OnClick. While the screen is enabled, escape toggles the exit popup, and disabling it clears
 * that handler. Pressing StartBtn moves to the next in-game screen, turns on timer-mode elements,
 * starts the timer and refreshes the Super Sixes HUD.
 */
using UnityEngine;

public class HitSixerChallengeScreen : Privador.UI.UIScreen
{
    private UnityEngine.UI.Text levelTxt;
    private UnityEngine.UI.Text descriptionText;
    private UnityEngine.UI.Text gameplayText;

    public HitSixerChallengeScreen()
    {
    }

    private void Awake()
    {
        levelTxt = GlobalHelper.FindChildGameObject(transform, "levelTxt", true).GetComponent<UnityEngine.UI.Text>();
        // The challenge index is zero-based, so adding one shows index 0 of 5 challenges as "LEVEL
        // : 1/5".
        levelTxt.text = "LEVEL : " + (SingleTon<SuperSixesModeManager>.Instance.CurrentChallengeindex + 1).ToString() + "/" + SingleTon<SuperSixesModeManager>.Instance.superSixesChallenges.Count;
        descriptionText = GlobalHelper.FindChildGameObject(transform, "InfoText", true).GetComponent<UnityEngine.UI.Text>();
        gameplayText = GlobalHelper.FindChildGameObject(transform, "challengeInfoText", true).GetComponent<UnityEngine.UI.Text>();
        descriptionText.text = SingleTon<SuperSixesModeManager>.Instance.currentChallenge.storyTitle;
        gameplayText.text = SingleTon<SuperSixesModeManager>.Instance.currentChallenge.storyGameplay;

        UnityEngine.UI.Button[] buttons = GetComponentsInChildren<UnityEngine.UI.Button>();
        if (buttons.Length > 0)
        {
            foreach (UnityEngine.UI.Button button in buttons)
            {
                // Each iteration of the foreach gets its own loop variable, so each listener
                // passes its own button to OnClick.
                button.onClick.AddListener(delegate
                {
                    OnClick(button);
                });
            }
        }
    }

    private void OnEnable()
    {
        // The escape handler is set here and cleared in OnDisable, so it exists only while the
        // screen is active.
        onEscape = delegate 
        {
            DefaultUI.Instance.EnableExitPopUp(!DefaultUI.Instance.isExitPopupActive());
        };
    }

    private void OnDisable()
    {
        onEscape = null;
    }

    public override void OnClick(UnityEngine.UI.Button button)
    {
        base.OnClick(button);
        // Only StartBtn has screen-specific behaviour, and other buttons get only the base
        // handling.
        switch (button.name)
        {
            case "StartBtn":
                InGameManager.Instance.ShowNextInGameScreen();
                GameMechanics.Instance.EnableTimerModeElements(true);
                InGameManager.Instance.StartTimer = true;
                HUD.Instance.RefreshSuperSixesHUD();
                break;
        }
    }
}
