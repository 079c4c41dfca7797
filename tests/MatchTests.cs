/*
 * Plays exhibition matches ball by ball through the Stadium helpers and checks what
 * SessionManager, GameManager and InGameManager make of them: runs, extras, wickets, overs, the
 * target, the innings change and the result. StartMatch calls GameWorld.NewStart before each match
 * is opened. In the last two tests a game-over screen is then built object by object, and the
 * tests check which result panel it shows and what its claim button pays.
 */
using System.Collections.Generic;
using System.Linq;
using Privador;
using Privador.GameConsts.Enums;
using Privador.GameEvents;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Stadium;

public class MatchTests
{
    /// <summary>The stadium's scoring objects, as the scene holds them, for an exhibition match of the given overs.</summary>
    static SessionManager StartMatch(int overs)
    {
        GameWorld.NewStart();
        return ExhibitionMatch(overs);
    }

    [Fact]
    public void AOneOverMatchCountsRunsExtrasWicketsOversThenTheChaseWins()
    {
        SessionManager s = StartMatch(1);
        // Read before any ball is bowled, so the last assert can compare the win count against it.
        int winsBefore = PlayerStats.TotalNoOfWins;
        StartInnings(Nation.India);
        // Kept to tell the two openers apart after they cross and after the wicket.
        int opener = s.ActiveBatsmanID, partner = s.RunnerBatsmanID;

        Bowl(4);
        Bowl(1);                                            // odd run: the batsmen cross
        Assert.Equal(partner, s.ActiveBatsmanID);
        Bowl(0, type: BallType.Wide, extras: 1);            // a wide is not one of the six
        // Only the 4 and the 1 count as balls so far, so the over stands at 0.2 even though the
        // wide added a run.
        Assert.Equal("0.2", s.GetTotalOversBowled());
        Bowl(0, WicketType.Bowled);                         // the next batsman in comes out
        Assert.NotEqual(partner, s.ActiveBatsmanID);
        Assert.Equal(1, s.GetBattingTeamWicketsFallenCount());
        Bowl(6);
        Bowl(0);
        Bowl(2);
        // The six legal balls end the one-over innings; the checks below run after two frames of
        // updates.
        GameWorld.Frames(2);

        // 4 + 1 + 1 (wide) + 0 + 6 + 0 + 2 = 14.
        Assert.Equal(14, s.GetCurrentBattingTeamScore());
        Assert.Equal("1.0", s.GetTotalOversBowled());
        Assert.True(s.IsSecondSession());
        // The target is the first innings total plus one, 14 + 1 = 15, and it is held in both
        // GameManager and SessionManager.
        Assert.Equal(15, GameManager.Instance.TartgetScore);
        Assert.Equal(15, s.GetTargetScore());
        Assert.True(InGameManager.Instance.ScreensToDisplay.ContainsKey(Privador.UI.UIEnums.UIScreenID.SessionOver));
        Assert.Equal(0, s.GetRemainingBalls());
        // The scorecard lines: id_name_howOut_balls_runs_4s_6s_strikeRate.
        List<string> card = s.GetTeamInfo(SessionType.Batting);
        // The opener faced the 4 and the 1 and is not out: an empty how-out field, 2 balls, 5
        // runs, one four, no sixes, and a strike rate of 5 / 2 × 100 = 250.00.
        Assert.Equal(opener + "_P" + opener + "__2_5_1_0_250.00", card[0]);
        Assert.StartsWith(partner + "_P" + partner + "_", card[1]);
        // Field 2 is the how-out field, which is filled because the partner was bowled.
        Assert.NotEqual("", card[1].Split('_')[2]);

        StartInnings(Nation.Australia);
        // The second innings gets the full over again.
        Assert.Equal(6, s.GetRemainingBalls());
        Bowl(6);
        Bowl(6);
        // 6 + 6 = 12 is still short of 15, so the match goes on.
        Assert.DoesNotContain(Privador.UI.UIEnums.UIScreenID.GameOver, InGameManager.Instance.ScreensToDisplay.Keys);
        Bowl(4);                                            // 16 passes the target of 15
        GameWorld.Frames(2);

        Assert.Equal("Australia", s.GetWinningTeamName());
        Assert.Equal(GameCompleteType.ExhibitionMatchComplete, InGameManager.Instance.GameCompleteType);
        Assert.True(InGameManager.Instance.ScreensToDisplay.ContainsKey(Privador.UI.UIEnums.UIScreenID.GameOver));
        Assert.Equal(winsBefore, PlayerStats.TotalNoOfWins);   // the user's India lost
    }

    /// <summary>The stadium's game-over screen, as the scene holds it, shown once the match is over.</summary>
    static GameOverScreen ShowGameOver()
    {
        new GameObject("Resources").AddComponent<ResourceItems>();
        GameObject go = new GameObject("GameOver");
        // Kept inactive so that the screen's Awake and OnEnable wait until every child and field
        // below is set; activating it at the end runs them.
        go.SetActive(false);
        GameOverScreen screen = go.AddComponent<GameOverScreen>();
        foreach (string text in new[] { "PlayerScoreTxt", "BestScoreScoreTxt", "RewardCoinsTxt", "RewardTXT", "WinTxt" })
        {
            Child(go, text).AddComponent<Text>();
        }
        Child(go, "FBShareBTN");
        Child(go, "LeaderbaordsBTN").AddComponent<Image>();
        screen.GameOverWindows = new[] { Child(go, "MatchWindow"), Child(go, "ScoreWindow") };
        // The tests index this array as Win, Loss, Draw when they compare activeSelf values.
        screen.GameOverScreens = new[] { Child(go, "Win"), Child(go, "Loss"), Child(go, "Draw") };
        screen.Buttons = new[] { Child(go, "replay").AddComponent<Button>(), Child(go, "MainMenu").AddComponent<Button>() };
        screen.claimBTN = Child(go, "Claim");
        screen.claimBTN.AddComponent<Button>();
        go.SetActive(true);
        return screen;
    }

    [Fact]
    public void AWinShowsTheWinPanelAndPaysTheExhibitionCoinsOnceOnClaim()
    {
        StartMatch(2);
        StartInnings(Nation.India);
        // India makes 12 singles = 12 runs over two overs, and Australia then makes 0 from 12
        // balls, so India wins.
        for (int i = 0; i < 12; i++) Bowl(1);
        GameWorld.Frames(2);
        StartInnings(Nation.Australia);
        for (int i = 0; i < 12; i++) Bowl(0);
        GameWorld.Frames(2);
        Assert.Equal(GameCompleteType.ExhibitionMatchComplete, InGameManager.Instance.GameCompleteType);

        int coins = StoreManager.Instance.GetCoins();
        GameOverScreen screen = ShowGameOver();
        Assert.Equal(new[] { true, false, false }, screen.GameOverScreens.Select(g => g.activeSelf));
        // Before the claim, only the claim button shows and the replay button stays hidden.
        Assert.True(screen.claimBTN.activeSelf);
        Assert.False(screen.Buttons[0].gameObject.activeSelf);
        // The reward is shown on the screen before anything is paid.
        Assert.Equal("20", GlobalHelper.FindChildGameObject(screen.transform, "RewardTXT", true).GetComponent<Text>().text);

        // Claiming pays the reward and swaps the claim button for the replay button.
        screen.OnClick(screen.claimBTN.GetComponent<Button>());
        Assert.Equal(coins + 20, StoreManager.Instance.GetCoins());  // 2 overs x 10
        Assert.False(screen.claimBTN.activeSelf);
        Assert.True(screen.Buttons[0].gameObject.activeSelf);
    }

    [Fact]
    public void EqualScoresAfterAllTheOversAreADrawOnTheGameOverScreen()
    {
        StartMatch(1);
        StartInnings(Nation.Australia);
        // Australia makes 6 singles = 6, so India's target is 7.
        for (int i = 0; i < 6; i++) Bowl(1);
        GameWorld.Frames(2);
        StartInnings(Nation.India);
        for (int i = 0; i < 6; i++) Bowl(1);                // 6 of a target of 7: the overs run out
        GameWorld.Frames(2);

        Assert.Equal("DRAW", SessionManager.Instance.GetWinningTeamName());
        int coins = StoreManager.Instance.GetCoins();
        GameOverScreen screen = ShowGameOver();
        // The Draw panel shows and replay is offered at once; showing the screen pays nothing, so
        // the coins are unchanged.
        Assert.Equal(new[] { false, false, true }, screen.GameOverScreens.Select(g => g.activeSelf));
        Assert.True(screen.Buttons[0].gameObject.activeSelf);
        Assert.Equal(coins, StoreManager.Instance.GetCoins());
    }
}
