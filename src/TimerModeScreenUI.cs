/*
 * Pre-match info screen for timed play. On wake it shows a saved best score, or in Dominator mode
 * the current challenge's name, gameplay text and coin reward. While enabled, the escape action
 * toggles the exit pop-up. Both the close and start buttons move to the next in-game screen and
 * show the counter meter.
 */
using UnityEngine;
using UnityEngine.UI;
using Privador.UI;
using Privador;
using Privador.GameConsts;
using Privador.GameConsts.Enums;
using SmartLocalization;

public class TimerModeScreenUI : UIScreen
{
    Text BestScoreTxt;
    Text timerinfotext;
    Text InfoText;

    void Awake()
    {
        base.Awake();
        int bestScore = SaveManager.GetInt("T@B@S", 0);
        // In Dominator mode the best-score text is never looked up, so BestScoreTxt stays null
        // there.
        if (SingleTon<GameManager>.Instance.GameMode != GameMode.Dominator)
        {
            BestScoreTxt = GlobalHelper.FindChildGameObject(transform, "BestScoreTxt").GetComponent<Text>();
            BestScoreTxt.text = bestScore.ToString();
        }
        timerinfotext = GlobalHelper.FindChildGameObject(transform, "TimerInfoText").GetComponent<Text>();

        InfoText = GlobalHelper.FindChildGameObject(transform, "InfoText").GetComponent<Text>();

        if(SingleTon<GameManager>.Instance.GameMode==GameMode.Dominator)
        {
            InfoText.text = SingleTon<DominatorModeManager>.Instance.currentChallenge.name;
            timerinfotext.text = SingleTon<DominatorModeManager>.Instance.currentChallenge.storyGameplay + "\n \n REWARD : " +SingleTon<DominatorModeManager>.Instance.currentChallenge.rewardItem.ToString()+ " coins";
        }
        else
        {
            // Outside Dominator mode the timer info text is cleared, and InfoText keeps whatever
            // it already shows.
            timerinfotext.text = string.Empty;
        }
        
        

    }

    void OnEnable()
    {
        // Set on enable and cleared on disable, so escape toggles the exit pop-up only while this
        // screen is active.
        onEscape = () =>
        {
            DefaultUI.Instance.EnableExitPopUp(!DefaultUI.Instance.isExitPopupActive());
        };

    }
    void OnDisable()
    {
        onEscape = null;
    }

    public override void OnClick(Button button)
    {
        base.OnClick(button);
        switch (button.name)
        {
            case "CloseBtn":
            case "StartCountDown":
                InGameManager.Instance.ShowNextInGameScreen();
                InGameManager.Instance.showCounterMeter();
                break;
        }

    }


}
