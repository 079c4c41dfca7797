using System.Linq;
using System.Reflection;
using Privador;
using Privador.GameConsts.Enums;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Stadium;

public class PlayOffTests
{
    /// <summary>The stadium's leagues screen with its finals layout, as the scene holds it, shown as the tournament's match opens.</summary>
    static LeaguesScreen LeaguesScreen()
    {
        GameObject go = new GameObject("LeaguesScreen");
        go.SetActive(false);
        foreach (string name in new[] { "LeaguesUI", "LeaguesUI_bottom", "FinalsUI_bottom", "WorldT20UI", "NotEnoughMatchFee", "WatchVideoResultPopup" }) Child(go, name);
        GameObject finals = Child(go, "FinalsUI");
        foreach (string slot in new[] { "Left", "Down", "mid", "Finals" })
        {
            GameObject pairing = Child(finals, slot);
            Child(pairing, "Flag1").AddComponent<Image>();
            Child(pairing, "Flag2").AddComponent<Image>();
        }
        LeaguesScreen screen = go.AddComponent<LeaguesScreen>();
        go.SetActive(true);
        return screen;
    }

    static Nation[] Pairing(LeaguesScreen screen, Sprite[] flags, string slot)
    {
        Transform pairing = GlobalHelper.FindChildGameObject(screen.transform, slot, true).transform;
        return new[] { "Flag1", "Flag2" }.Select(f => (Nation)(System.Array.IndexOf(flags, GlobalHelper.FindChildGameObject(pairing, f, true).GetComponent<Image>().sprite) + 1)).ToArray();
    }

    /// <summary>The user's match as the match-complete screens hand it over: TeamA against the fixture's TeamB.</summary>
    static void UserMatch(bool won)
    {
        GameManager game = SingleTon<GameManager>.Instance;
        WorldCup.MatchResult r = new WorldCup.MatchResult();
        r.SetWinnerDetails(won ? game.TeamA : game.TeamB, 20, 2, 6, false);
        r.SetLooserDetails(won ? game.TeamB : game.TeamA, 10, 5, 6, true);
        WorldCup.Instance.OnMatchComplete(r);
    }

    [Fact]
    public void AnIplTopOfTheLeagueShowsItsPlayOffsWinsTheFirstForThePlayOffRewardAndGoesStraightToTheFinal()
    {
        GameWorld.NewStart();
        typeof(WorldCup).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        EngineLoop.SceneBuilder = null;   // a scene load only clears the world: the test builds what the scene holds
        GameManager game = SingleTon<GameManager>.Instance;
        SingleTon<DataManager>.Instance.GetAvailableTeamsCount();
        Sprite[] flags = Enumerable.Range(0, 40).Select(i => Sprite.Create(null, new Rect(), Vector2.zero)).ToArray();
        new GameObject("Resources").AddComponent<ResourceItems>().TeamImages_Edge = flags;

        // The menu: the IPL, its team, then (back from the over screen) the league list starts it; its Next opens the stadium.
        Tournament menu = TournamentScreen();
        GameObject leagueList = menu.LeagueList;
        foreach (string name in new[] { "PoolAtxt", "PoolBtxt" }) Child(leagueList, name);
        foreach (string pool in new[] { "A", "B" })
        {
            for (int i = 1; i <= 6; i++)
            {
                GameObject slot = Child(leagueList, "Leauges_" + pool + i);
                Child(slot, "Label").AddComponent<Text>();
                Child(slot, "Flag").AddComponent<Image>();
            }
        }
        menu.userTeam = new System.Collections.Generic.List<GameObject>();   // serialized lists are never null in a scene
        menu.OnClick(Btn("iplBtn"));
        Assert.True(menu.iplScreen.activeSelf);
        menu.OnClick(Btn("ChooseIPLTeam"));
        Assert.True(menu.TeamSelection[(int)WorldCup.TournamentType.IPL].activeSelf);
        menu.Userteam = Nation.MumbaiBlasters;                     // what the team scroll sets
        menu.gameObject.SetActive(false);                          // the over screen: two overs, Next back to this screen
        game.numberOfOvers = 2;
        game.PreviousStateParamaeter = 120;
        menu.gameObject.SetActive(true);
        Assert.True(leagueList.activeSelf);
        Assert.Equal(WorldCup.Stage.Leauges, WorldCup.Instance.CurrentState);
        Assert.Equal(8, WorldCup.Instance.PoolATeamList.Count);
        Assert.Empty(WorldCup.Instance.PoolBTeamList);
        menu.OnClick(Btn("LeagueSelection_next"));
        Assert.Equal(GameMode.Tournament, game.GameMode);
        GameWorld.Frames(1);                                       // the menu scene is left
        new GameObject("Resources").AddComponent<ResourceItems>().TeamImages_Edge = flags;

        // Seven league wins: top of the table, so the play-offs open with 1st against 2nd and 3rd against 4th.
        for (int i = 0; i < 7; i++) UserMatch(true);
        WorldCup cup = WorldCup.Instance;
        Assert.Equal(WorldCup.Stage.Quarters, cup.CurrentState);
        Assert.Equal(cup.PoolATable.Keys.Take(4), cup.Quarters);
        Assert.Equal(Nation.MumbaiBlasters, cup.Quarters[0]);
        LeaguesScreen playOffs = LeaguesScreen();
        Assert.True(GlobalHelper.FindChildGameObject(playOffs.transform, "FinalsUI", true).activeSelf);
        Assert.Equal(cup.Quarters.Take(2), Pairing(playOffs, flags, "Left"));
        Assert.Equal(cup.Quarters.Skip(2), Pairing(playOffs, flags, "Down"));
        Nation second = cup.Quarters[1];
        Assert.Equal(second, game.TeamB);

        // The first play-off, won in the stadium, pays the play-off reward on the game-over screen.
        ScoringStadium();
        StartInnings(second);
        for (int i = 0; i < 10; i++) Bowl(0, WicketType.Bowled);
        GameWorld.Frames(2);
        StartInnings(Nation.MumbaiBlasters);
        Bowl(1);
        GameWorld.Frames(2);
        Assert.Equal(GameCompleteType.TournamentMatchComplete, InGameManager.Instance.GameCompleteType);
        int coins = StoreManager.Instance.GetCoins();
        GameComplete over = GameOverScreen();
        over.OnClick(Btn("ClaimReward"));
        Assert.Equal(coins + 500, StoreManager.Instance.GetCoins());

        // Next: the rest of the play-offs are settled; the first winner waits in the final for the winner of the second chance.
        over.OnClick(Btn("Next"));
        Assert.Equal(WorldCup.Stage.Finals, cup.CurrentState);
        Assert.Equal(second, cup.Semifinals[0]);
        Assert.Contains(cup.Semifinals[1], cup.Quarters.Skip(2));
        Assert.Contains(game.TeamB, cup.Semifinals);
        playOffs = LeaguesScreen();
        Assert.Equal(cup.Semifinals, Pairing(playOffs, flags, "mid"));
        Assert.Equal(new[] { Nation.MumbaiBlasters, game.TeamB }, Pairing(playOffs, flags, "Finals"));
        UserMatch(true);
        Assert.Equal(WorldCup.Stage.Completed, cup.CurrentState);
        Assert.Equal(new[] { Nation.MumbaiBlasters }, cup.WinningTeams);
    }
}
