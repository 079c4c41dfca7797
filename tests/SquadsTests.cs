/*
 * These tests drive the menu screens the way a player's clicks would, then check which sides are
 * offered, which scenes load and which squads the match or tournament ends up with. Each setup
 * test builds its screens in code, wakes them, advances frames so their Start methods run, and
 * only then clicks. The beach and IPL tests end by handing the innings to the loaded stadium
 * through AssertTwoElevens. The Big Bash test checks the tournament's pools and each side's squad
 * in DataManager instead. The last test builds one batting-order row template and reads the hand
 * shown for two players.
 */
using System.Collections.Generic;
using System.Linq;
using Privador;
using Privador.GameConsts.Enums;
using Privador.UI;
using UIEnums = Privador.UI.UIEnums;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static CareerModesTests;
using static MatchFlowTests;

public class SquadsTests
{
    /// <summary>The stadium's two sessions once the toss hands the innings over: eleven players each, of their own side.</summary>
    static void AssertTwoElevens(Nation batting, Nation bowling)
    {
        Stadium.StartInnings(batting);
        // Distinct collapses the nations to one element only when every player in the session
        // belongs to the same side. For example, one bowling-side player among the batsmen makes
        // the sequence two long, and the equality fails.
        Assert.Equal(new[] { batting }, SessionManager.Instance.GetAllTeamPlayers(SessionType.Batting).Select(id => DataManager.Instance.GetPlayerData(id).nation).Distinct());
        Assert.Equal(new[] { bowling }, SessionManager.Instance.GetAllTeamPlayers(SessionType.Bowling).Select(id => DataManager.Instance.GetPlayerData(id).nation).Distinct());
        // The nation checks pass for a short squad, so the counts are checked separately: both
        // sessions must hold exactly eleven.
        Assert.Equal(11, SessionManager.Instance.GetAllTeamPlayers(SessionType.Batting).Count);
        Assert.Equal(11, SessionManager.Instance.GetAllTeamPlayers(SessionType.Bowling).Count);
    }

    [Fact]
    public void ABeachMatchOffersTheBeachSidesAndLoadsTheBeachStadiumWithTwoElevens()
    {
        GameWorld.NewStart();
        Program.Run(300);
        GameManager game = GameManager.Instance;
        game.GameMode = GameMode.Exibition;                  // what the main menu's spBtnBeachCricket sets
        game.IsBeachMode = true;
        new GameObject("Resources").AddComponent<ResourceItems>();

        GameObject manager = new GameObject("Beach screens");
        manager.SetActive(false);
        UIScreenManager screens = manager.AddComponent<UIScreenManager>();
        screens.screenToStart = UIEnums.UIScreenID.BeachExhibition;
        Exibition teamScreen = GameWorld.Screen<Exibition>(manager, "BeachExhibition", UIEnums.UIScreenID.BeachExhibition);
        teamScreen.gameObject.AddComponent<ExhibitionModeUI>().IsBeach = true;
        teamScreen.gameObject.SetActive(true);
        GameObject userPanel = TeamPanel(teamScreen.gameObject, "UserTeamPanel", 6);
        GameObject oppPanel = TeamPanel(teamScreen.gameObject, "OppTeamPanel", 5);
        Child(teamScreen.gameObject, "UserTxt", typeof(Text));
        Child(teamScreen.gameObject, "OppTxt", typeof(Text));
        Button teamNext = Child(teamScreen.gameObject, "NextScreen", typeof(Button)).GetComponent<Button>();

        Exibition setup = GameWorld.Screen<Exibition>(manager, "EX_Exibition", UIEnums.UIScreenID.EX_Exibition);
        setup.stadiumSelectionPanel = Child(setup.gameObject, "StadiumPanel");
        // The loop runs for i = 1 to 4, giving four stadium toggles, Stadium_1 to Stadium_4.
        for (int i = 1; i < 5; i++) Child(setup.stadiumSelectionPanel, "Stadium_" + i, typeof(Toggle));
        setup.overSelectionPanel = Child(setup.gameObject, "OversPanel");
        ExhibitionModeUI oversUI = setup.overSelectionPanel.AddComponent<ExhibitionModeUI>();
        oversUI.OverSelection = true;
        oversUI.overslist = new CircularItem[0];
        oversUI._dayStadium = Child(setup.overSelectionPanel, "Day", typeof(Toggle)).GetComponent<Toggle>();
        oversUI._nightStadium = Child(setup.overSelectionPanel, "Night", typeof(Toggle)).GetComponent<Toggle>();
        Button play = Child(setup.overSelectionPanel, "NextScreen", typeof(Button)).GetComponent<Button>();
        // This fixed panel is the only overs source given to the setup screen.
        Child(setup.overSelectionPanel, "FixedOvers").AddComponent<StaticOverPanel>().noOfOvers = 3;
        manager.SetActive(true);
        Highlight(userPanel, 1);                             // the scrolls bring the second and fourth side to the middle
        Highlight(oppPanel, 3);
        GameWorld.Frames(1);

        Nation[] beach = { Nation.SydneySixes, Nation.BrisbaneChampion, Nation.MelbourneRiders, Nation.PerthBlasters, Nation.SydneyFighter };
        // The user's list is the five beach sides followed by Custom, which the opponent's list
        // lacks.
        Assert.Equal(beach.Append(Nation.Custom), userPanel.GetComponentsInChildren<Exi_Team_Obj>().Select(t => t.Team));
        Assert.Equal(beach, oppPanel.GetComponentsInChildren<Exi_Team_Obj>().Select(t => t.Team));
        // Two more frames let the highlights reach GameManager. Index 1 of the beach list is
        // BrisbaneChampion and index 3 is PerthBlasters.
        GameWorld.Frames(2);
        Assert.Equal(Nation.BrisbaneChampion, game.TeamA);
        Assert.Equal(Nation.PerthBlasters, game.TeamB);
        teamNext.onClick.Invoke();
        Assert.Equal(UIEnums.UIScreenID.EX_Exibition, screens.currentScreen);

        setup.OnClick(new GameObject("OverSelection").AddComponent<Button>());
        GameWorld.Frames(1);
        // Earlier scenes reached (for example while Program.Run advanced the intro) are counted
        // first, so Skip(before) reads only what this click loads.
        int before = Program.ScenesReached.Count;
        play.onClick.Invoke();
        GameWorld.Frames(30);
        Assert.Equal(new[] { "Loading", "InGameStadium_Beach" }, Program.ScenesReached.Skip(before).Take(2));
        // TeamA from the highlight bats and TeamB bowls, matching the order the toss hands over.
        AssertTwoElevens(Nation.BrisbaneChampion, Nation.PerthBlasters);
    }

    [Fact]
    public void ABigBashTournamentChosenOnTheTournamentScreenStartsWithItsEightSidesOfEleven()
    {
        FreshStart();
        GameManager game = GameManager.Instance;
        SingleTon<DataManager>.Instance.GetAvailableTeamsCount();   // the data manager has loaded its files
        game.GameMode = GameMode.Tournament;                 // what the main menu's spBtnTournament sets
        WorldCup.currentTournament = WorldCup.TournamentType.WorldCup;
        new GameObject("Resources").AddComponent<ResourceItems>();

        GameObject manager = new GameObject("Tournament screens");
        manager.SetActive(false);
        UIScreenManager screens = manager.AddComponent<UIScreenManager>();
        screens.screenToStart = UIEnums.UIScreenID.Tournaments;
        Tournament screen = Stadium.TournamentScreen();
        screen.screenID = UIEnums.UIScreenID.Tournaments;
        screen.userTeam = new List<GameObject>();                    // a serialized list is never null in a scene
        screen.transform.SetParent(manager.transform, false);
        GameObject list = GlobalHelper.FindChildGameObject(screen.TeamSelection[(int)WorldCup.TournamentType.BigBash].transform, "UserTeamSelection", true);
        for (int i = 0; i < 8; i++) Child(Child(list, "Team" + i, typeof(Button), typeof(CheckNation)), "Label", typeof(Text));
        // Pools A and B get six league rows each, twelve in all, each with a label.
        foreach (string pool in new[] { "A", "B" })
            for (int i = 1; i <= 6; i++) Child(Child(screen.LeagueList, "Leauges_" + pool + i), "Label", typeof(Text));
        Child(screen.LeagueList, "PoolAtxt");
        Child(screen.LeagueList, "PoolBtxt");
        Exibition overs = GameWorld.Screen<Exibition>(manager, "TournamentOverScreen", UIEnums.UIScreenID.TournamentOverScreen);
        overs.gameObject.AddComponent<ExhibitionModeUI>().TournamentOverSelection = true;
        Button oversNext = Child(overs.gameObject, "NextScreen", typeof(Button)).GetComponent<Button>();
        Child(overs.gameObject, "FixedOvers").AddComponent<StaticOverPanel>().noOfOvers = 5;
        manager.SetActive(true);
        GameWorld.Frames(1);

        // Choosing Big Bash shows its description first. Its ChooseIPLTeam button then opens the
        // team list, which is filled over the next two frames.
        screen.OnClick(Stadium.Btn("bigBashBtn"));
        Assert.True(screen.iplScreen.activeSelf);                    // the Big Bash's description
        screen.OnClick(Stadium.Btn("ChooseIPLTeam"));
        GameWorld.Frames(2);
        Nation[] bigBash = { Nation.SydneySixes, Nation.BrisbaneChampion, Nation.MelbourneRiders, Nation.PerthBlasters,
            Nation.SydneyFighter, Nation.MelbourneChampions, Nation.AdelaideChallengers, Nation.HobartRiders };
        Assert.Equal(bigBash, list.GetComponentsInChildren<CheckNation>().Select(t => t.Objectnation));
        screen.Userteam = Nation.HobartRiders;                       // what the team scroll's highlight sets (ScrollController)
        screen.OnClick(Stadium.Btn("TeamSelection_Next"));
        Assert.Equal(UIEnums.UIScreenID.TournamentOverScreen, screens.currentScreen);
        oversNext.onClick.Invoke();
        GameWorld.Frames(1);

        WorldCup cup = WorldCup.Instance;
        Assert.Equal(UIEnums.UIScreenID.Tournaments, screens.currentScreen);
        Assert.True(screen.LeagueList.activeSelf);
        Assert.Equal(5, game.numberOfOvers);
        // The user's side is placed first in pool A.
        Assert.Equal(Nation.HobartRiders, cup.PoolATeamList[0]);
        // Sorting both sides turns this into a multiset comparison: pool A must hold exactly the
        // eight Big Bash sides in any order.
        Assert.Equal(bigBash.OrderBy(n => n), cup.PoolATeamList.OrderBy(n => n));
        Assert.Equal(Nation.HobartRiders, game.TeamA);
        // The first match pairs the user's side with the next entry of pool A.
        Assert.Equal(cup.PoolATeamList[1], game.TeamB);
        foreach (Nation side in bigBash)
        {
            List<int> eleven = DataManager.Instance.GetPlayerIDsInTeam(side);
            // Only non-null records of the side itself are counted. An ID that resolves to
            // nothing, or to another nation's player, leaves the count below eleven.
            Assert.Equal(11, DataManager.Instance.GetPlayersData(eleven).Values.Count(p => p != null && p.nation == side));
        }
    }

    [Fact]
    public void AnIPLLeagueMatchLoadsAStadiumWithTwoElevens()
    {
        GameWorld.NewStart();
        Program.Run(300);
        GameManager game = GameManager.Instance;
        WorldCup.currentTournament = WorldCup.TournamentType.IPL;
        WorldCup.Instance.StartTournament(Nation.MumbaiBlasters, 2);   // what the Tournament screen's ShowLeagues does
        Nation opponent = game.TeamB;
        // The opponent is picked by the tournament, so the test only requires it to be an IPL
        // side.
        Assert.Contains(opponent, DataManager.Instance.GetIPLTeams());

        Tournament screen = Stadium.TournamentScreen();
        int before = Program.ScenesReached.Count;
        screen.OnClick(Stadium.Btn("LeagueSelection_next"));
        GameWorld.Frames(30);
        Assert.Equal("Loading", Program.ScenesReached[before]);
        // Which stadium loads is not fixed here, only that a stadium scene follows Loading.
        Assert.StartsWith("InGameStadium", Program.ScenesReached[before + 1]);
        Assert.Equal(GameMode.Tournament, game.GameMode);
        // The user's side, MumbaiBlasters, bats against the drawn opponent.
        AssertTwoElevens(Nation.MumbaiBlasters, opponent);
    }

    [Fact]
    public void TheBattingOrderListShowsEachBatsmansHand()
    {
        GameWorld.NewStart();
        GameObject row = new GameObject("Row", typeof(Toggle), typeof(RectTransform));
        // Item2 holds an icon image instead of text, so it is built separately below.
        foreach (string name in new[] { "Item0", "Item1", "Item3", "Item4" }) Stadium.Child(row, name).AddComponent<Text>();
        Stadium.Child(Stadium.Child(row, "Item2"), "Icon").AddComponent<Image>();
        GameObject panel = new GameObject("BatsmanOrder");
        panel.SetActive(false);
        Stadium.Child(panel, "BatsManList").AddComponent<ToggleGroup>();
        batsmanSelectList list = panel.AddComponent<batsmanSelectList>();
        list.PlayerTemplate = row;
        // Three empty sprite slots stand in for the player-type icons.
        list.PlayerType = new Sprite[3];
        list.Play = Stadium.Child(panel, "Play");
        list.Play.AddComponent<Button>();
        panel.SetActive(true);
        list.CreateBatsmanList(Nation.India);
        // Each row is found by a child named after the player's id, and its Item3 text holds the
        // hand.
        string Hand(string id) => GlobalHelper.FindChildGameObject(GlobalHelper.FindChildGameObject(panel.transform, id).transform, "Item3").GetComponent<Text>().text;
        Assert.Equal(new[] { "RH", "LH" }, new[] { Hand("1"), Hand("2") });   // PlayerProps: 1 right-handed, 2 left-handed
    }
}
