/*
 * Shows the result screen after a tournament match. The winning team name is compared with TeamA
 * and TeamB to choose one of three windows and the matching buttons. When TeamA wins, it shows
 * that team's flag and sets a coin reward based on the current World Cup stage. The "Claim" button
 * grants that reward. "Next" and "Menu" pass the stored match result to WorldCup.OnMatchComplete,
 * then move to the points table or the main menu.
 */
using UnityEngine;
using Privador.UI;
using Privador.GameConsts;
using UnityEngine.UI;
using Privador;
using Privador.GameConsts.Enums;

public class TournamentMatchComplete : UIScreen
{
    /// <summary>
    /// Index 0 is the TeamA-won window, 1 the TeamB-won window, 2 the window for any other result.
    /// </summary>
    public GameObject[] Windows;
    public Text RewardText;
    /// <summary>
    /// Index 0 is shown only after a TeamA win and hidden after Claim; indexes 1 and 2 are the
    /// follow-up buttons.
    /// </summary>
    public GameObject[] buttons;

    public Image flag;

    private GameObject _ResourceItem;


    public TournamentMatchComplete()
    {

    }

    public override void Awake()
    {
        base.Awake();
        _ResourceItem = GameObject.Find("Resources");
        flag = GlobalHelper.FindChildGameObject(transform, "UserTeamFlag", true).GetComponent<Image>();

        // Reward starts at 0 each time the screen wakes, so Claim grants nothing unless OnEnable
        // sets a stage reward.
        GameMechanics.Instance.RewardCoins = 0;
    }

    void OnEnable()
    {
        // Winner is matched by comparing the session's winning team name with the enum name of
        // TeamA or TeamB.
        if (SingleTon<SessionManager>.Instance.GetWinningTeamName() == SingleTon<GameManager>.Instance.TeamA.ToString())
        {
            Windows[0].SetActive(true);
            Windows[1].SetActive(false);
            Windows[2].SetActive(false);

            if (SingleTon<GameManager>.Instance.TeamA != Nation.None && _ResourceItem.GetComponent<ResourceItems>().TeamImages_Edge.Length > 0)
            {
                flag.sprite = _ResourceItem.GetComponent<ResourceItems>().TeamImages_Edge[(int)SingleTon<GameManager>.Instance.TeamA - 1];
            }

            // Only the league, semifinal and final stages set a reward here; any other stage
            // leaves RewardCoins at its current value.
            switch (WorldCup.Instance.CurrentState)
            {
                case WorldCup.Stage.Leauges:
                    GameMechanics.Instance.RewardCoins = GameConsts.Consts.tournametLeagueReward;
                    break;
                case WorldCup.Stage.SemiFinals:
                    GameMechanics.Instance.RewardCoins = GameConsts.Consts.tournametSemiReward;
                    break;
                case WorldCup.Stage.Finals:
                    GameMechanics.Instance.RewardCoins = GameConsts.Consts.tournametFinalReward;
                    break;
            }

            RewardText.text = GameMechanics.Instance.RewardCoins.ToString();
            buttons[0].SetActive(true);
            buttons[1].SetActive(false);
            buttons[2].SetActive(false);
        }
        else if (SingleTon<SessionManager>.Instance.GetWinningTeamName() == SingleTon<GameManager>.Instance.TeamB.ToString())
        {
            Windows[0].SetActive(false);
            Windows[1].SetActive(true);
            Windows[2].SetActive(false);
            buttons[0].SetActive(false);
            buttons[1].SetActive(true);
            buttons[2].SetActive(true);
        }
        else
        {
            Windows[0].SetActive(false);
            Windows[1].SetActive(false);
            Windows[2].SetActive(true);
            buttons[0].SetActive(false);
            buttons[1].SetActive(true);
            buttons[2].SetActive(true);
        }

        // End-of-innings commentary plays only in Tournament, Exibition and QuickPlay modes.
        if (SingleTon<GameManager>.Instance.GameMode == GameMode.Tournament || SingleTon<GameManager>.Instance.GameMode == GameMode.Exibition || 
            SingleTon<GameManager>.Instance.GameMode == GameMode.QuickPlay)
        { 
        InGameManager.Instance.CommentatorVO.Play(Commentator.CommentType.Ing_end, true);
        }


        onEscape = delegate { DefaultUI.Instance.EnableExitPopUp(!DefaultUI.Instance.isExitPopupActive()); };
    }

    void OnDisable()
    {
        onEscape = null;
    }

    public override void Update()
    {
        base.Update();
    }
    public override void OnClick(Button button)
    {
        base.OnClick(button);
        string uiName = button.name;

        switch (uiName)
        {

            // Does nothing when no World Cup match result is stored; otherwise it records the
            // result and opens the points table.
            case ("Next"):
                {
                    if (InGameManager.Instance.worldCupMatchResult != null)
                    {
                        WorldCup.Instance.OnMatchComplete(InGameManager.Instance.worldCupMatchResult);
                        UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.PointTable, true);
                    }
                }
                break;

            case ("Menu"):
                {
                    WorldCup.Instance.OnMatchComplete(InGameManager.Instance.worldCupMatchResult);
                    SingleTon<GameManager>.Instance.LoadLevel(Scenes.MainMenu);
                    
                }
                break;
            // Swaps the reward button for the follow-up buttons. Coins are added only for a
            // positive reward, so a loss or an unrewarded stage adds nothing.
            case ("Claim"):
                {
                    buttons[0].SetActive(false);
                    buttons[1].SetActive(true);
                    buttons[2].SetActive(true);
                    if(GameMechanics.Instance.RewardCoins>0)
                        SingleTon<StoreManager>.Instance.AddCoins(GameMechanics.Instance.RewardCoins, false);
                    
                  
                    break;
                }
        }
    }
}
