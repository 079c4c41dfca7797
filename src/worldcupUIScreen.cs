/*
 * Result screen for a tournament match. OnEnable compares the winning team name with TeamA and
 * TeamB and shows the win, loss or other window. It sets the stage reward and the button layout,
 * and records the outcome in UserWon. It then reports the match to WorldCup and checks both pools
 * for the Conqueror achievement. OnClick dispatches on button names, and the third button is
 * renamed Next or ReMatch so one button can serve both roles.
 */
using UnityEngine;
using Privador;
using Privador.UI;
using UnityEngine.UI;
using Privador.GameConsts.Enums;
using System.Collections.Generic;

public class worldcupUIScreen : UIScreen
{
    public GameObject[] Windows;
    public Text RewardText;
    public GameObject[] buttons;
    /// <summary>
    /// 1 when TeamA won, 2 when TeamB won, 3 for any other result; Claim uses it to pick which
    /// buttons stay visible.
    /// </summary>
    public int UserWon;
    public Text NextTxt;
    public override void Awake()
    {
        base.Awake();
        UserWon = 0;
        // Next_Text is looked up only when the third button exists; OnEnable later writes to
        // NextTxt in the TeamA and other-result branches.
        if (buttons[2] != null)
            NextTxt = GlobalHelper.FindChildGameObject(buttons[2].transform, "Next_Text", true).GetComponent<Text>();
        // The reward starts at zero and is set only when TeamA wins, according to the tournament
        // stage.
        GameMechanics.Instance.RewardCoins = 0;
    }

    void OnEnable()
    {

        if (SingleTon<SessionManager>.Instance.GetWinningTeamName() == SingleTon<GameManager>.Instance.TeamA.ToString())
        {
            Windows[0].SetActive(true);
            Windows[1].SetActive(false);
            Windows[2].SetActive(false);
            // The reward depends on the stage, using the league, semi-final or final constant; any
            // other stage leaves the previous value.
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
            buttons[2].name = "Next";
            NextTxt.text = TextUtils.Get(Locale.NEXT);
            UserWon = 1;
        }
        else if (SingleTon<SessionManager>.Instance.GetWinningTeamName() == SingleTon<GameManager>.Instance.TeamB.ToString())
        {
            Windows[0].SetActive(false);
            Windows[1].SetActive(true);
            Windows[2].SetActive(false);
            buttons[0].SetActive(false);
            buttons[1].SetActive(true);
            UserWon = 2;
        }
        else
        {
            Windows[0].SetActive(false);
            Windows[1].SetActive(false);
            Windows[2].SetActive(true);
            buttons[0].SetActive(false);
            buttons[1].SetActive(true);
            buttons[2].name = "ReMatch";
            NextTxt.text = TextUtils.Get(Locale.REMATCH);
            buttons[2].SetActive(true);
            UserWon = 3;
        }
        // Runs after the window choice on every enable and passes the result stored by
        // InGameManager.
        WorldCup.Instance.OnMatchComplete(InGameManager.Instance.worldCupMatchResult);

        CheckIsPlayerConqueror(WorldCup.Instance.PoolATable);
        CheckIsPlayerConqueror(WorldCup.Instance.PoolBTable);

        if (SingleTon<GameManager>.Instance.GameMode == GameMode.Tournament || SingleTon<GameManager>.Instance.GameMode == GameMode.Exibition || SingleTon<GameManager>.Instance.GameMode == GameMode.QuickPlay)
        {
            InGameManager.Instance.CommentatorVO.Play(Commentator.CommentType.Ing_end, true);    
        }


        // While this screen is shown, escape toggles the exit popup; OnDisable clears the handler
        // so it does not carry over to other screens.
        onEscape = delegate ()
        {
            DefaultUI.Instance.EnableExitPopUp(!DefaultUI.Instance.isExitPopupActive());
        };
    }

    private void OnDisable()
    {
        onEscape = null;
    }

    /// <summary>
    /// Unlocks Conqueror when TeamA appears in the given pool with as many wins as matches played.
    /// </summary>
    public void CheckIsPlayerConqueror(Dictionary<Nation, WorldCup.TeamStats> PoolTable)
    {
        foreach (KeyValuePair<Nation, WorldCup.TeamStats> k in PoolTable)
        {
            if (SingleTon<GameManager>.Instance.TeamA == k.Key)
            {
                if (k.Value.matchesPlayed == k.Value.matchesWon)
                {
                    PluginController.CallAchivementID(AchievementNames.Conqueror, false);
                }
            }
        }    
    }

    public override void Update()
    {
        base.Update();
    }

    public override void OnClick(Button button)
    {
        base.OnClick(button);
        switch (button.name)
        {
            case "MainMenu":
                SingleTon<GameManager>.Instance.Pause(false);
                SingleTon<GameManager>.Instance.LoadLevel(Scenes.MainMenu);
                break;
            // Adds the current RewardCoins to the store balance. After a TeamA or TeamB result it
            // then shows only the second of the first two buttons, and after any other result it
            // shows both.
            case "Claim":
                SingleTon<StoreManager>.Instance.AddCoins(GameMechanics.Instance.RewardCoins, true);
                if (UserWon == 1)
                {
                    buttons[0].SetActive(false);
                    buttons[1].SetActive(true);
                }
                if (UserWon == 2)
                {
                    buttons[0].SetActive(false);
                    buttons[1].SetActive(true);
                }
                if (UserWon == 3)
                {
                    buttons[0].SetActive(true);
                    buttons[1].SetActive(true);
                }
                break;
            case "ReMatch":
                RestartMatch();
                break;
        }
    }

    /// <summary>
    /// Unpauses before restarting the level, switches the UI to no screen, and stops the camera
    /// following the ball when a CameraManager exists.
    /// </summary>
    void RestartMatch()
    {
        SingleTon<GameManager>.Instance.Pause(false);
        SingleTon<GameManager>.Instance.RestartLevel();
        UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.NONE, true);
        if (CameraManager.Instance)
        {
            CameraManager.Instance.FollowBall = null;
        }
    }
}
