/*
 * Plays the match screens through by hand: the exhibition setup, the toss, pause and quit, the
 * scorecard and the match-stats line. Each screen is a GameObject tree built under a
 * UIScreenManager object that stays inactive until every screen is attached, then switched on so
 * the manager opens its start screen. Match state comes from Stadium's statically imported helpers
 * (LoadTeams, ExhibitionMatch, StartInnings, Bowl, Btn), and GameWorld.Frames advances time in
 * steps of 1/30 s. Scene changes are checked through Program.ScenesReached, counting only entries
 * added after a recorded index.
 */
using System.Collections.Generic;
using System.Linq;
using Privador;
using Privador.GameConsts.Enums;
using Privador.GameEvents;
using Privador.UI;
using UIEnums = Privador.UI.UIEnums;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Stadium;

public class MatchFlowTests
{
    /// <summary>
    /// The components are given to the GameObject constructor, so they exist before parenting;
    /// SetParent with false keeps the child's local transform as created.
    /// </summary>
    internal static GameObject Child(GameObject parent, string name, params System.Type[] components)
    {
        GameObject child = new GameObject(name, components);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    /// <summary>A team list of the team screen: one item per team, as its CircularScroll holds them once built.</summary>
    internal static GameObject TeamPanel(GameObject screen, string name, int teams)
    {
        // CircularScroll gets an empty itemPrefabs list, so it has nothing to spawn; the team
        // items are placed straight under Content, and each highlight starts fully transparent as
        // unselected.
        GameObject panel = Child(screen, name, typeof(ScrollRect));
        panel.AddComponent<CircularScroll>().itemPrefabs = new List<GameObject>();
        GameObject content = Child(panel, "Content");
        for (int i = 0; i < teams; i++)
        {
            GameObject item = Child(content, "Team" + i, typeof(Button), typeof(Exi_Team_Obj));
            Child(item, "Label", typeof(Text));
            Child(item, "HighLight", typeof(Image)).GetComponent<Image>().color = new Color(1, 1, 1, 0);
        }
        return panel;
    }

    /// <summary>The scroll brings a team into the middle slot: its highlight turns fully opaque.</summary>
    internal static void Highlight(GameObject panel, int index)
    {
        // The index follows GetComponentsInChildren order, which is hierarchy order, so index i is
        // the item named Team i.
        panel.GetComponentsInChildren<Exi_Team_Obj>()[index].transform.Find("HighLight").GetComponent<Image>().color = Color.white;
    }

    [Fact]
    public void AQuickMatchIsSetUpInTheExhibitionScreensAndLoadsTheChosenStadium()
    {
        GameWorld.NewStart();
        Program.Run(300);
        GameManager game = GameManager.Instance;
        LoadTeams(game);
        game.GameMode = GameMode.Exibition;                  // what the main menu's exhibition button sets
        new GameObject("Resources").AddComponent<ResourceItems>();

        GameObject manager = new GameObject("Exhibition screens");
        // The manager stays inactive while screens are attached; activating it at the end makes it
        // open screenToStart once all screens exist.
        manager.SetActive(false);
        UIScreenManager screens = manager.AddComponent<UIScreenManager>();
        // The difficulty picker's id is set in the scene; LevelSelection is no other screen's id here.
        Diffuculty difficulty = GameWorld.Screen<Diffuculty>(manager, "Difficulty", UIEnums.UIScreenID.LevelSelection);
        // Only the start screen is active; the other screens are added hidden by GameWorld.Screen
        // and opened by the manager.
        difficulty.gameObject.SetActive(true);
        screens.screenToStart = UIEnums.UIScreenID.LevelSelection;

        Exibition teamScreen = GameWorld.Screen<Exibition>(manager, "Exibition", UIEnums.UIScreenID.Exibition);
        ExhibitionModeUI teamUI = teamScreen.gameObject.AddComponent<ExhibitionModeUI>();
        List<Nation> userTeams = DataManager.Instance.GetAvailableTeams(true).Where(n => n != Nation.None).ToList();
        GameObject userPanel = TeamPanel(teamScreen.gameObject, "UserTeamPanel", userTeams.Count);
        // The opponent list gets one item fewer for each user team whose value is 11.
        GameObject oppPanel = TeamPanel(teamScreen.gameObject, "OppTeamPanel", userTeams.Count(n => (int)n != 11));
        Text userTxt = Child(teamScreen.gameObject, "UserTxt", typeof(Text)).GetComponent<Text>();
        Child(teamScreen.gameObject, "OppTxt", typeof(Text));
        Button teamNext = Child(teamScreen.gameObject, "NextScreen", typeof(Button)).GetComponent<Button>();

        Exibition setup = GameWorld.Screen<Exibition>(manager, "EX_Exibition", UIEnums.UIScreenID.EX_Exibition);
        setup.stadiumSelectionPanel = Child(setup.gameObject, "StadiumPanel");
        setup.overSelectionPanel = Child(setup.gameObject, "OversPanel");
        Toggle galle = Child(setup.stadiumSelectionPanel, "Stadium_4", typeof(Toggle)).GetComponent<Toggle>();
        ExhibitionModeUI oversUI = setup.overSelectionPanel.AddComponent<ExhibitionModeUI>();
        oversUI.OverSelection = true;
        // The overs list is empty; the count of 5 comes from the FixedOvers StaticOverPanel, which
        // the assertion on numberOfOvers relies on.
        oversUI.overslist = new CircularItem[0];
        Button play = Child(setup.overSelectionPanel, "NextScreen", typeof(Button)).GetComponent<Button>();
        Child(setup.overSelectionPanel, "FixedOvers").AddComponent<StaticOverPanel>().noOfOvers = 5;
        manager.SetActive(true);
        GameWorld.Frames(1);

        // Difficulty: Legend, then the team screen.
        difficulty.OnClick(new GameObject("Legend").AddComponent<Button>());
        Assert.Equal("Legend", InGameManager.GameDifficulty);
        Assert.Equal(UIEnums.UIScreenID.Exibition, screens.currentScreen);

        // Teams: Australia for the user, India against; the opponents' list is in shuffled order.
        Highlight(userPanel, userTeams.IndexOf(Nation.Australia));
        // Entries 0 and 11 are dropped from finishedList so the index counts the same items as the
        // opponent panel.
        Highlight(oppPanel, teamUI.finishedList.Where(n => n != 0 && n != 11).ToList().IndexOf((int)Nation.India));
        // Three frames let the team screen read the highlights and set TeamA, TeamB and the user
        // label.
        GameWorld.Frames(3);
        Assert.Equal(Nation.Australia, game.TeamA);
        Assert.Equal(Nation.India, game.TeamB);
        Assert.Equal(game.GetTeamDisplayName(Nation.Australia), userTxt.text);
        Assert.True(teamNext.interactable);
        teamNext.onClick.Invoke();
        Assert.Equal(UIEnums.UIScreenID.EX_Exibition, screens.currentScreen);
        Assert.True(setup.stadiumSelectionPanel.activeSelf);

        // Stadium, then overs, then play.
        setup.OnValueChange(galle, true);
        setup.OnClick(new GameObject("OverSelection").AddComponent<Button>());
        Assert.True(setup.overSelectionPanel.activeSelf);
        GameWorld.Frames(1);
        int before = Program.ScenesReached.Count;
        play.onClick.Invoke();
        // Thirty frames are one simulated second, enough for the Loading scene to pass to the
        // stadium.
        GameWorld.Frames(30);

        Assert.Equal(5, game.numberOfOvers);
        Assert.Equal(new[] { "Loading", "InGameStadium_Galle" }, Program.ScenesReached.Skip(before).Take(2));
        Assert.Equal(Nation.Australia, game.TeamA);
        Assert.Equal(Nation.India, game.TeamB);
    }

    static MyPlayer Player(Transform parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        AIController ai = go.AddComponent<AIController>();
        ai.enabled = false;
        ai.battingSkill = new AIController.BattingAI();                  // what its Start makes
        ai.bowlingSkill = new AIController.BowlingAI();
        MyPlayer player = go.AddComponent<MyPlayer>();
        player.enabled = false;
        player.bats = new GameObject[0];                    // serialized arrays are never null in a scene
        return player;
    }

    /// <summary>
    /// The stadium's match objects as MatchTests rebuilds them (GameMechanics, PlayerManagement and the players
    /// wake but stay disabled), with the commentator the InGameManager's object holds, and the stadium's screen manager
    /// showing the HUD. fromMenu first starts the game to the menu, so that scene loads are built.
    /// </summary>
    static GameObject StartMatch(int overs, bool fromMenu = false)
    {
        // Each match starts on a fresh data folder; with fromMenu the game first runs to the menu
        // so later scene loads are built.
        GameWorld.NewStart();
        if (fromMenu)
        {
            Program.Run(300);
        }
        ExhibitionMatch(overs);

        GameObject manager = new GameObject("InGameUI");
        manager.SetActive(false);
        // The manager is returned inactive with only the HUD active, so callers can attach more
        // screens before switching it on.
        manager.AddComponent<UIScreenManager>().screenToStart = UIEnums.UIScreenID.HUD;
        GameWorld.Screen<UIScreen>(manager, "HUD", UIEnums.UIScreenID.HUD).gameObject.SetActive(true);
        return manager;
    }

    static TossUI TossScreen(GameObject manager)
    {
        TossUI toss = GameWorld.Screen<TossUI>(manager, "Toss", UIEnums.UIScreenID.Toss);
        foreach (string name in new[] { "ChooseCoinSide", "SelectMode", "SelectBattingCotrolType", "UserLost", "ChangeDecission", "ChangeDecissionWithCoins" })
        {
            // These are the panels TossUI looks up by name; each is a bare GameObject.
            Child(toss.gameObject, name);
        }
        Child(toss.gameObject, "TossCoin", typeof(Image));
        Child(toss.gameObject, "TossResult", typeof(Text));
        // Two sprite slots, left empty; the test checks state and texts, not the coin image.
        toss.coinSprites = new Sprite[2];
        return toss;
    }

    static GameObject Part(Component screen, string name)
    {
        return GlobalHelper.FindChildGameObject(screen.transform, name, true);
    }

    [Fact]
    public void TheUserCallsWinsTheTossAndChoosesToBat()
    {
        GameObject manager = StartMatch(2);
        TossUI toss = TossScreen(manager);
        manager.SetActive(true);
        UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Toss, false);   // what IGS_Toss does as the coin goes up
        GameWorld.Frames(1);
        Assert.Equal(TossUI.TossState.ChooseSide, toss.currentState);
        Assert.True(Part(toss, "ChooseCoinSide").activeSelf);

        // At 1 the user's call wins the toss, which makes the outcome fixed for the assertions.
        toss.userWinningRatio = 1f;
        toss.OnClick(Btn("Tails"));
        GameWorld.Frames(70);                               // the coin spins for two seconds
        Assert.Equal(TossUI.TossState.userWon, toss.currentState);
        Assert.Equal(Locale.TOSS_WON, Part(toss, "TossResult").GetComponent<Text>().text);
        Assert.True(Part(toss, "SelectMode").activeSelf);

        toss.OnClick(Btn("Batting"));
        Assert.True(Part(toss, "SelectBattingCotrolType").activeSelf);   // a first match asks for the controls
        Assert.False(Part(toss, "SelectMode").activeSelf);
    }

    [Fact]
    public void ALostTossShowsTheComputersChoiceAndFiftyCoinsBuyTheChoiceBack()
    {
        GameObject manager = StartMatch(2);
        TossUI toss = TossScreen(manager);
        manager.SetActive(true);
        UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Toss, false);
        GameWorld.Frames(1);
        // At 0 the user's call loses; together with the line below, the computer's choice is fixed
        // to batting.
        toss.userWinningRatio = 0f;
        toss.chanceOfAIChoosingBowling = 0f;                // the computer bats
        toss.OnClick(Btn("Heads"));
        GameWorld.Frames(70);
        Assert.Equal(TossUI.TossState.UserLost, toss.currentState);
        Assert.True(Part(toss, "UserLost").activeSelf);
        Assert.EndsWith(Locale.AI_TOSS_DECISION_BAT + " Would you like to change?", Part(toss, "TossResult").GetComponent<Text>().text);

        StoreManager.Instance.AddCoins(100);
        // The balance is read after adding coins, so the check is the 50-coin charge whatever the
        // starting balance was.
        int coins = StoreManager.Instance.GetCoins();
        toss.OnClick(Btn("ChangeDecissionWithCoins"));
        GameWorld.Frames(1);
        Assert.Equal(coins - 50, StoreManager.Instance.GetCoins());
        Assert.Equal(TossUI.TossState.userWon, toss.currentState);
        Assert.True(Part(toss, "SelectMode").activeSelf);
    }

    [Fact]
    public void PauseStopsTheMatchResumeReturnsToTheHudAndQuitGoesBackToTheMenu()
    {
        // fromMenu is needed because Quit loads the Menu scene through Loading, and those loads
        // exist only after a run to the menu.
        GameObject manager = StartMatch(2, fromMenu: true);
        PauseUI pause = GameWorld.Screen<PauseUI>(manager, "Pause", UIEnums.UIScreenID.PauseMenu);
        Child(pause.gameObject, "Pause_Restart", typeof(Button));
        Child(pause.gameObject, "Pause_RestartTXt", typeof(Text));
        // The order matters: index 0 is Main and index 2 is Confirm, which the Quit assertions and
        // the confirm texts below rely on.
        pause.WindowPanels = new[] { "Main", "Controls", "Confirm", "Help" }.Select(n => Child(pause.gameObject, n)).ToArray();
        pause._pausePanels = new GameObject[0];
        pause.Message_Txt = Child(pause.WindowPanels[2], "Message", typeof(Text)).GetComponent<Text>();
        pause.CHangeNameBTN = Child(pause.WindowPanels[2], "ConfirmBTN", typeof(Button)).GetComponent<Button>();
        manager.SetActive(true);
        GameWorld.Frames(1);
        GameManager game = GameManager.Instance;
        // The state before pausing is kept so Resume can be checked to restore exactly it.
        GameManager.GameState playing = game.gameState;

        // The HUD's pause button (wired in the scene, not in the code) pauses the game and opens the pause screen.
        game.Pause(true);
        UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.PauseMenu);
        Assert.Equal(GameManager.GameState.Paused, game.gameState);
        Assert.Equal(0f, Time.timeScale);
        pause.OnClick(Btn("Resume"));
        Assert.Equal(playing, game.gameState);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(UIEnums.UIScreenID.HUD, UIScreenManager.Instance.currentScreen);

        game.Pause(true);
        UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.PauseMenu);
        pause.OnClick(Btn("Quit"));
        Assert.Equal(Locale.CONFIRM_QUIT_TITLE, pause.Message_Txt.text);
        Assert.True(pause.WindowPanels[2].activeSelf);
        Assert.False(pause.WindowPanels[0].activeSelf);
        int before = Program.ScenesReached.Count;
        pause.OnClick(pause.CHangeNameBTN);                 // the confirm button, now named "Yes"
        // Confirming quit restores the time scale before the scene load starts, so the Loading
        // scene does not run frozen.
        Assert.Equal(1f, Time.timeScale);
        GameWorld.Frames(30);
        Assert.Equal(new[] { "Loading", "Menu" }, Program.ScenesReached.Skip(before).Take(2));
    }

    [Fact]
    public void TheScorecardListsEachBatsmansFiguresWithTheCurrentPairPicked()
    {
        GameObject manager = StartMatch(2);
        SessionManager s = SessionManager.Instance;
        StartInnings(Nation.India);
        // Worked figures: the four and the single leave player 1 on 5 runs from 2 balls, one four,
        // strike rate 5 / 2 × 100 = 250.00.
        Bowl(4);
        Bowl(1);                                            // the openers cross
        Bowl(0, WicketType.Bowled);                         // player 2 is out, player 3 comes in

        GameObject rowPrefab = new GameObject("Row", typeof(Toggle));
        GridTemplate template = rowPrefab.AddComponent<GridTemplate>();
        template.group = Child(rowPrefab, "Group");
        // Seven Text cells per row, read back in the order name, out, balls, runs, 4s, 6s, rate.
        for (int i = 0; i < 7; i++) Child(template.group, "Item" + i, typeof(Text));
        ScoreCardUI card = GameWorld.Screen<ScoreCardUI>(manager, "ScoreCard", UIEnums.UIScreenID.ScoreCard);
        ListItem list = card.gameObject.AddComponent<ListItem>();
        // Two rows must stay picked, the batting pair; the Next button's interactable state
        // follows that count.
        list.itemsNeeded = 2;
        list.gridTemplate = rowPrefab;
        list.parentPanel = Child(card.gameObject, "Grid");
        list.next = Child(card.gameObject, "BatsmanNext", typeof(Button)).GetComponent<Button>();
        card.BatsmanSelectionText = Child(card.gameObject, "Title", typeof(Text)).GetComponent<Text>();
        manager.SetActive(true);
        UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.ScoreCard);
        GameWorld.Frames(1);

        // Rows are found by GameObject name, which is the batsman's number, so Row(2) is the
        // player bowled out.
        string[] Row(int id) => Enumerable.Range(0, 7)
            .Select(i => GlobalHelper.FindChildGameObject(list.parentPanel.transform.Find(id.ToString()), "Item" + i, true).GetComponent<Text>().text).ToArray();
        // Eleven rows, one for each batsman in the side, whether or not he has batted.
        Assert.Equal(11, list.parentPanel.GetComponentsInChildren<GridTemplate>().Length);
        Assert.Equal(new[] { "P1", "", "2", "5", "1", "0", "250.00" }, Row(1));   // name, out, balls, runs, 4s, 6s, rate
        Assert.NotEqual("", Row(2)[1]);
        Assert.Equal(new[] { "1", "0" }, Row(2).Skip(2).Take(2));
        // The current pair is player 1 and the newcomer, player 3, while player 2's toggle is
        // locked since he is out.
        Assert.Equal(new[] { 1, 3 }, list.SelectedItems.OrderBy(i => i));
        Assert.True(list.next.interactable);
        Assert.False(list.parentPanel.transform.Find("2").GetComponent<Toggle>().interactable);
        Assert.Equal(Locale.SELECT_BATSMAN, card.BatsmanSelectionText.text);
    }

    [Fact]
    public void MatchStatsShowTheChaseFromTheFiguresOnlyOnceBallsAreBowledThenClear()
    {
        StartMatch(1);
        GameObject go = new GameObject("MatchStats");
        Child(go, "Text", typeof(Text));
        MatchStatsDialouge stats = go.AddComponent<MatchStatsDialouge>();
        Text shown = go.GetComponentInChildren<Text>();
        StartInnings(Nation.India);
        // Six singles give a one-over first innings of 6, so Australia chase 7.
        for (int i = 0; i < 6; i++) Bowl(1);
        GameWorld.Frames(2);
        StartInnings(Nation.Australia);                     // chasing 7
        stats.ShowRandomMatchInfo();
        GameWorld.Frames(1);
        // Before a ball of the chase is bowled there are no figures to show, so the text stays
        // empty.
        Assert.Equal("", shown.text ?? "");                  // nothing to show before a ball is bowled

        Bowl(4);
        // Worked figures: 6 from 2 balls is 6 / 2 × 6 = 18.00 an over; 1 needed from 4 balls is 1
        // / 4 × 6 = 1.50, printed with two integer digits.
        Bowl(2);                                            // 6 from 2 balls: 1 needed from 4
        stats.ShowRandomMatchInfo();
        GameWorld.Frames(1);
        // The dialogue picks one of these lines at random, so the check only asks that the shown
        // text is one of them.
        Assert.Contains(shown.text, new[] { "Current Runrate : 18.00", "Required Runrate : 01.50", "Australia required 1 in 4 balls.",
            "Current Runrate : 18.00\nRequired Runrate : 01.50" });
        GameWorld.Frames(180);                              // shown for five seconds
        Assert.Equal("", shown.text);
    }
}
