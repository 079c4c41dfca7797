/*
 * Each test builds only the named children and components a menu screen's code looks up, then
 * drives the screen through a button's onClick, a handler such as OnClick or OnValueChange, or a
 * singleton call, and checks the result on the screen manager, the coin balance, a label or the
 * scenes reached. Every test begins with GameWorld.NewStart, so saved data starts empty.
 * Hierarchies are built while inactive and switched on only when complete. Process-wide values a
 * test changes, such as PlayerStats totals or a paid store SKU, are put back before it ends.
 */
using System.Linq;
using Privador;
using Privador.GameConsts.Enums;
using Privador.UI;
using UIEnums = Privador.UI.UIEnums;
using Sfs2X;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using static Stadium;

/// <summary>
/// Menu jobs that start from a screen's button: the daily reward, the league match fee, the friends list's
/// invitations, the quick-over, beach and contest buttons, the loading screen's tips and a store purchase.
/// </summary>
public class MenuJobsTests
{
    /// <summary>
    /// Returns the new component rather than the child, so a caller can wire it and later assert on
    /// it in one line.
    /// </summary>
    static T Part<T>(GameObject parent, string name) where T : Component
    {
        return Child(parent, name).AddComponent<T>();
    }

    /// <summary>
    /// Each sprite has no texture and a 1x1 rect; they only fill arrays to a given length, e.g.
    /// Sprites(7) gives seven entries.
    /// </summary>
    static Sprite[] Sprites(int count)
    {
        return Enumerable.Range(0, count).Select(i => Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero)).ToArray();
    }

    /// <summary>The screens' manager, with the start screen shown as the scene shows it.</summary>
    static UIScreenManager Screens(GameObject manager, UIScreen start)
    {
        // The manager's GameObject is still inactive here, so UIScreenManager does not wake until
        // SetActive(true) below. By then screenToStart is already set and the start screen already
        // shown.
        start.gameObject.SetActive(true);
        UIScreenManager screens = manager.AddComponent<UIScreenManager>();
        screens.screenToStart = start.screenID;
        manager.SetActive(true);
        return screens;
    }

    [Fact]
    public void TodaysRewardIsRevealedFromTheCalendarClaimedAndPaid()
    {
        GameWorld.NewStart();
        // The server time is set from a fixed stamp before any reward code reads it, so the
        // calendar's current day does not depend on the machine clock.
        ServerTimerInfo.Instance.SetServerTimer_Data("ServerTimeStamp#05/3/2024==10:00:00");
        SingleTon<DataManager>.Instance.LoadStoreData();
        GameObject manager = new GameObject("Menu screens");
        // Inactive while the screens and their children are added, so no screen component starts
        // on a half-built hierarchy.
        manager.SetActive(false);
        UIScreen mainMenu = GameWorld.Screen<UIScreen>(manager, "MainMenu", UIEnums.UIScreenID.MainMenu);
        DailyRewardsUI calendar = GameWorld.Screen<DailyRewardsUI>(manager, "DailyRewards", UIEnums.UIScreenID.DailyRewards);
        calendar.itemsImages = Sprites(7);
        GameObject cells = Child(calendar.gameObject, "DailyObjectsPanel");
        // Twenty-eight calendar cells, each with the RewardImg, MegaRewardImg and Day children the
        // calendar fills by name.
        for (int i = 0; i < 28; i++)
        {
            GameObject cell = Child(cells, "Cell");
            cell.AddComponent<Image>();
            Part<Image>(cell, "RewardImg");
            Child(cell, "MegaRewardImg");
            Part<Text>(cell, "Day");
        }
        GameObject desc = Child(calendar.gameObject, "RewardDescPanel");
        Button claim = Part<Button>(desc, "Claim");
        GameObject rewardImage = Part<Image>(desc, "RewardImage").gameObject;
        Text rewardDesc = Part<Text>(desc, "RewardDesc");
        UIScreenManager screens = Screens(manager, mainMenu);

        // Init is expected to open the DailyRewards screen through the manager; until a day is
        // picked, Claim stays disabled and the reward image hidden.
        SingleTon<DailyRewardManager>.Instance.Init();          // the main menu's CheckDailyRewards
        GameWorld.Frames(1);
        Assert.Equal(UIEnums.UIScreenID.DailyRewards, screens.currentScreen);
        Assert.False(claim.interactable);
        Assert.False(rewardImage.activeSelf);

        // Every cell was created as "Cell", so finding one named CurrentDay shows the calendar
        // marked today's cell; clicking it enables Claim and fills the description.
        GlobalHelper.FindChildGameObject(cells.transform, "CurrentDay").GetComponent<Button>().onClick.Invoke();
        Assert.True(claim.interactable);
        Assert.True(rewardImage.activeSelf);
        Assert.Equal("50 coins", rewardDesc.text);

        // From an empty save, claiming leaves exactly the fifty coins of the reward and returns to
        // the main menu.
        calendar.OnClick(claim);
        Assert.Equal(50, SingleTon<StoreManager>.Instance.GetCoins());
        Assert.Equal(UIEnums.UIScreenID.MainMenu, screens.currentScreen);
    }

    [Fact]
    public void TheIplLeagueMatchCostsAHundredCoinsOrShowsTheNotEnoughCoinsPopup()
    {
        GameWorld.NewStart();
        SingleTon<DataManager>.Instance.GetAvailableTeamsCount();
        WorldCup.currentTournament = WorldCup.TournamentType.IPL;
        WorldCup.Instance.StartTournament(Nation.MumbaiBlasters, 1);
        // A hundred empty team-image slots, so any team index below 100 falls inside the array.
        new GameObject("Resources").AddComponent<ResourceItems>().TeamImages_Edge = new Sprite[100];

        // The tournament screens of the stadium: the fixtures and the match centre they lead to.
        GameObject manager = new GameObject("Stadium screens");
        manager.SetActive(false);
        // Both screens sit under one manager so that a paid PLAY can switch straight to the match
        // centre.
        LeaguesScreen leagues = GameWorld.Screen<LeaguesScreen>(manager, "LeaguesScreen", UIEnums.UIScreenID.LeaguesScreen);
        GameWorld.Screen<UIScreen>(manager, "MatchCenter", UIEnums.UIScreenID.Tournaments_MatchCenter);
        GameObject list = Child(leagues.gameObject, "LeaguesUI");
        list.AddComponent<ScrollRect>();
        GameObject content = Child(list, "Content");
        Part<Text>(list, "matchCount");
        Child(leagues.gameObject, "FinalsUI");
        Child(leagues.gameObject, "WorldT20UI");
        GameObject popup = Child(leagues.gameObject, "NotEnoughMatchFee");
        popup.SetActive(false);
        Button watchVideo = Part<Button>(popup, "WatchVideo");
        Child(leagues.gameObject, "WatchVideoResultPopup").SetActive(false);
        // The row template is not parented; the leagues screen builds its rows from it under
        // Content, and one of them is found below by the name PLAY.
        GameObject row = new GameObject("LeagueRow");
        Part<Image>(row, "t1");
        Part<Image>(row, "t2");
        Part<Text>(row, "resultTxt");
        Part<Image>(row, "Status");
        Part<Text>(row, "statusTxt");
        Child(row, "tick").SetActive(false);
        Child(row, "MatchFeePanel").SetActive(false);
        Part<Text>(row, "MatchFeeCoins");
        Child(row, "Locked").SetActive(false);
        leagues.leaguesTemplate = row;
        UIScreenManager screens = Screens(manager, leagues);

        GameObject play = GlobalHelper.FindChildGameObject(content.transform, "PLAY");
        Assert.Equal("100", GlobalHelper.FindChildGameObject(play.transform, "MatchFeeCoins").GetComponent<Text>().text);
        Button playButton = play.GetComponent<Button>();
        // With a fresh save there are too few coins for the 100 fee, so the popup shows with
        // WatchVideo disabled and the screen does not change.
        playButton.onClick.Invoke();
        Assert.True(popup.activeSelf);
        Assert.False(watchVideo.interactable);
        Assert.Equal(UIEnums.UIScreenID.LeaguesScreen, screens.currentScreen);

        // The popup's back button is created and pressed here; then 150 coins are added, so the
        // second PLAY takes the fee: 150 - 100 = 50.
        leagues.OnClick(Part<Button>(popup, "BackEnoughPopup"));
        SingleTon<StoreManager>.Instance.AddCoins(150);
        playButton.onClick.Invoke();
        Assert.Equal(50, SingleTon<StoreManager>.Instance.GetCoins());
        Assert.Equal(UIEnums.UIScreenID.Tournaments_MatchCenter, screens.currentScreen);
    }

    /// <summary>
    /// Rows are found by the player's serverId, the name the friends list gives each user row.
    /// </summary>
    static GameObject Row(MultiplayerUI screen, MatchMaker player)
    {
        return GlobalHelper.FindChildGameObject(screen.transform, player.MyDetails.serverId);
    }

    /// <summary>
    /// The same Rejected child shows both the waiting and the rejected text; null means it is
    /// hidden.
    /// </summary>
    static string Label(GameObject row)
    {
        GameObject label = GlobalHelper.FindChildGameObject(row.transform, "Rejected");
        return label.activeSelf ? label.GetComponentInChildren<Text>().text : null;
    }

    [Fact]
    public void TheFriendsListShowsWaitingAndRejectedInvitationsAndAcceptsOne()
    {
        GameWorld.NewStart();
        // Clears the in-process server, so players from earlier tests do not appear in this list.
        SfsServer.Reset();
        Program.Run(300);
        // Read before the rival and friend sign in, so this instance stays this device's.
        MatchMaker me = MatchMaker.Instance;                    // this device's, before the others'
        // Only the access to Instance matters; the string is discarded.
        NetworkEventManager.Instance.ToString();
        MatchMaker rival = MultiplayerTests.SignIn("rival", true);
        MatchMaker friend = MultiplayerTests.SignIn("friend", true);
        // This player made a multiplayer id before, so opening the screen signs in.
        PlayerPrefs.SetString("facebookId", "me");
        PlayerPrefs.SetString("MultiplayerUID", "me");

        // The template holds Accept, Reject and SendBtn buttons and a hidden Rejected label with
        // its Text.
        GameObject row = new GameObject("UserRow");
        Part<Text>(row, "Name");
        Part<Image>(row, "ProfilePic");
        foreach (string name in new[] { "Accept", "Reject", "SendBtn" }) Part<Button>(row, name);
        GameObject rejected = Child(row, "Rejected");
        Part<Text>(rejected, "Label");
        rejected.SetActive(false);
        GameObject go = new GameObject("Multiplayer");
        go.SetActive(false);
        GameObject invites = Child(go, "InvitesScreen");
        Child(Child(invites, "FriendsView"), "UsersContent");
        GameObject global = Child(invites, "GlobalView");
        GameObject holder = Child(Child(global, "Users"), "randomUserHolder");
        Part<Image>(holder.transform.parent.gameObject, "selectedUser");
        Part<Text>(global, "oppText");
        Part<Text>(global, "userText");
        Part<RawImage>(global, "UserImage");
        GameObject stats = Child(global, "UserInfo");
        foreach (string name in new[] { "Wins_Text", "FoursTxt", "WicketsTxt", "SixesTxt", "RunsScoredTxt" }) Part<Text>(stats, name);
        Part<Toggle>(invites, "Friends");
        Part<Toggle>(invites, "Global");
        foreach (string name in new[] { "requestPanel", "LoadingBar", "LoginScreen", "errorScreen", "ReadyScreen", "FBInvite" }) Child(go, name);
        Part<InputField>(go, "remoteIP");
        GameObject accepted = Child(go, "AcceptInfo");
        Child(accepted, "AccptFailedbtn");
        Part<Text>(accepted, "acceptMsg");
        Part<Text>(go, "myId");
        Part<Text>(go, "ipAddress");
        MultiplayerUI screen = go.AddComponent<MultiplayerUI>();
        screen.userTemplate = row;
        go.SetActive(true);
        // Five frames let the sign-in run; this player is then in MMPING and the invites screen is
        // shown.
        GameWorld.Frames(5);
        Assert.Equal(MatchMaker.MMState.MMPING, me.currentState);
        Assert.True(invites.activeSelf);

        // An invitation sent from the rival's row waits, then shows that it was turned down.
        GameObject rivalRow = Row(screen, rival);
        screen.OnClick(GlobalHelper.FindChildGameObject(rivalRow.transform, "SendBtn").GetComponent<Button>());
        GameWorld.Frames(2);
        Assert.Equal(TextUtils.Get(Locale.WAITING), Label(rivalRow));
        Assert.False(GlobalHelper.FindChildGameObject(rivalRow.transform, "SendBtn").activeSelf);
        // The rival answers by this player's numeric serverId, parsed to int.
        rival.RespondToRequest(int.Parse(me.MyDetails.serverId), false);
        GameWorld.Frames(2);
        Assert.Equal(TextUtils.Get(Locale.REJECTED), Label(rivalRow));

        // The friend's invitation shows Accept on the friend's row, and accepting it matches the two.
        friend.JoinRequest(int.Parse(me.MyDetails.serverId));
        GameWorld.Frames(2);
        GameObject friendRow = Row(screen, friend);
        GameObject accept = GlobalHelper.FindChildGameObject(friendRow.transform, "Accept");
        Assert.True(accept.activeSelf);
        accept.GetComponent<Button>().onClick.Invoke();
        GameWorld.Frames(2);
        // Accepting records each side as the other's opponent, and the friend moves to STARTGAME.
        Assert.Equal(friend.MyDetails.serverId, me.Opponentdetails.serverId);
        Assert.Equal(MatchMaker.MMState.STARTGAME, friend.currentState);
        Assert.Equal(me.MyDetails.serverId, friend.Opponentdetails.serverId);

        // The Global view shows this player's own wins and fours.
        PlayerStats.TotalNoOfWins = 7;
        PlayerStats.TotalNoOfFours = 12;
        screen.defaultProfilePic = Sprite.Create(null, new Rect(), Vector2.zero);
        screen.OnValueChange(GlobalHelper.FindChildGameObject(invites.transform, "Global").GetComponent<Toggle>(), true);
        // Take(2) depends on child order: Wins_Text and FoursTxt were the first two Texts created
        // under UserInfo.
        Assert.Equal(new[] { "7", "12" }, stats.GetComponentsInChildren<Text>().Take(2).Select(t => t.text));
        // These totals are static and outlive the test, so they go back to zero here.
        PlayerStats.TotalNoOfWins = PlayerStats.TotalNoOfFours = 0;
    }

    /// <summary>
    /// Counts the scenes reached before the click, runs thirty frames and returns only the new
    /// ones; e.g. with 3 before and two loads after, it returns those two names.
    /// </summary>
    static string[] SceneLoads(System.Action click)
    {
        int before = Program.ScenesReached.Count;
        click();
        GameWorld.Frames(30);
        return Program.ScenesReached.Skip(before).ToArray();
    }

    [Fact]
    public void TheQuickOverAndBeachButtonsLoadTheirStadiums()
    {
        GameWorld.NewStart();
        Program.Run(300);
        GameManager game = GameManager.Instance;
        game.GameMode = GameMode.Exibition;
        game.TeamA = Nation.India;
        game.TeamB = Nation.Australia;
        GameObject oversScreen = new GameObject("Overs");
        oversScreen.AddComponent<Button_Click>();
        Overs overs = oversScreen.AddComponent<Overs>();

        // The handler gets only a button named One_Over; the assertion then expects three overs.
        string[] loads = SceneLoads(() => overs.OnClick(new GameObject("One_Over").AddComponent<Button>()));
        Assert.Equal(3, game.numberOfOvers);
        Assert.Equal("Loading", loads[0]);
        // Loading always comes first; the stadium may be either the day or the night variant.
        Assert.Contains(loads[1], new[] { "InGameStadiumA_DAY", "InGameStadiumA_NIGHT" });

        Button beach = new GameObject("BeachCricket").AddComponent<Button>();
        // Invoke is passed as the click delegate, so SceneLoads runs the same listener a real tap
        // would.
        beach.onClick.AddListener(beach.gameObject.AddComponent<Button_Click>().LoadBeachScenes);
        loads = SceneLoads(beach.onClick.Invoke);
        Assert.Equal("Loading", loads[0]);
        Assert.Contains(loads[1], new[] { "InGameStadium_Beach", "InGameStadium_City" });
    }

    [Fact]
    public void TheContestButtonPlaysTimerModeInAStadium()
    {
        GameWorld.NewStart();
        // ReachTheMenu adds the popups and ScrollCheck that MainMenu's click handler looks for.
        MainMenu menu = GameWorld.ReachTheMenu();
        string[] loads = SceneLoads(() => menu.OnClick(new GameObject("spBtnChampionMode").AddComponent<Button>()));
        Assert.Equal(new[] { "Loading", "InGameStadiumA_DAY" }, loads.Take(2));
        GameManager game = GameManager.Instance;
        Assert.Equal(GameMode.TimerMode, game.GameMode);
        Assert.Equal(GameManager.GameState.InGame, game.gameState);
        // The contest starts with the full time limit still left.
        Assert.Equal(game.timerModeTimeLimit, game.timerModeCurrentTimeLimit);
        Assert.Equal(Nation.India, game.TeamA);
        Assert.Equal(Nation.Australia, game.TeamB);
    }

    [Fact]
    public void TheLoadingScreenShowsATipForTheMatchBeingLoaded()
    {
        GameWorld.NewStart();
        GameManager.Instance.GameMode = GameMode.Exibition;
        GameObject screen = new GameObject("LoadingTips");
        // Built inactive so LoadingTips starts only once its children and tip art exist; the tips
        // panel starts hidden and must be shown within thirty frames.
        screen.SetActive(false);
        GameObject panel = Child(screen, "TipsPanel");
        panel.SetActive(false);
        Text tip = Part<Text>(panel, "TipsTxt");
        Part<Image>(screen, "ItemImage");
        Part<Text>(screen, "ItemName");
        // Its store tips' art, ordered as EnableStoreItemTips reads it.
        screen.AddComponent<LoadingTips>().storeItemsForTips = Sprites(4).ToList();
        screen.SetActive(true);
        GameWorld.Frames(30);
        Assert.True(panel.activeSelf);
        // A null tip text counts as empty here.
        Assert.NotEqual(string.Empty, tip.text ?? string.Empty);
    }

    [Fact]
    public void APaidSpecialShotsPackShowsOwnedOnTheStoreAtOnce()
    {
        GameWorld.NewStart();
        // BuildStore gives the store its panels; the list children added next are the parts its
        // click handler looks up.
        Store store = EconomyTests.BuildStore();
        Child(store.transform.Find("TournamentItems_Panel").gameObject, "Tournaments_Items_list");
        Child(store.transform.Find("ReviveItems_Panel").gameObject, "RevivesPanel");
        GameObject shots = Child(store.transform.Find("SpecialShotItems_Panel").gameObject, "SpShots_Items_list");
        // Four special-shot tiles, each a Button with a PriceValue Text that shows its price or
        // its owned state.
        foreach (string name in new[] { "FrontFootShot", "DilscoopShot", "_360Shot", "SPComboPack" })
        {
            Part<Text>(Part<Button>(shots, name).gameObject, "PriceValue");
        }

        // Opening the special shots panel fills the prices, shown on the combo tile as "2.99 USD".
        store.OnClick(new GameObject("SpecialShots_Mode").AddComponent<Button>());
        Button combo = GlobalHelper.FindChildGameObject(shots.transform, "SPComboPack").GetComponent<Button>();
        Assert.Equal("2.99 USD", combo.GetComponentInChildren<Text>().text);

        string sku = SingleTon<StoreManager>.Instance.items[StoreManager.StoreItems.SpecialShotsCombo].androidSkuName;
        // Marking the SKU paid lets the purchase succeed at once; finally unmarks it even if
        // OnClick throws, so later tests start unpaid.
        UnityPurchasing.SetPaid(sku, true);
        try
        {
            store.OnClick(combo);
        }
        finally
        {
            UnityPurchasing.SetPaid(sku, false);
        }
        // Buying the combo also marks FrontFootShot owned: both tiles become non-interactable and
        // show the purchased label.
        foreach (Button tile in new[] { combo, GlobalHelper.FindChildGameObject(shots.transform, "FrontFootShot").GetComponent<Button>() })
        {
            Assert.False(tile.interactable);
            Assert.Equal(TextUtils.Get(Locale.PURCHASED), tile.GetComponentInChildren<Text>().text);
        }
    }
}
