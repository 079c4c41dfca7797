/*
 * Tests the coin economy in a simulated game world. Each test calls GameWorld.NewStart, builds by
 * name the Unity objects a screen looks up, drives them with button clicks, frames or direct
 * manager calls, and checks the wallet and unlock state. Most tests then call GameWorld.Restart
 * and check again, to show the result was saved rather than only held in memory. Real-money
 * purchases are faked with UnityPurchasing.SetPaid, and a finally block always clears the paid
 * flag so later tests start unpaid. The rewards tests import this class statically and reuse Child
 * and BuildStore.
 */
using System;
using System.Linq;
using GooglePlayGames;
using MeldeLia;
using Privador;
using Privador.GameConsts.Enums;
using Privador.UI;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class EconomyTests
{
    /// <summary>
    /// Builds a named child, adds each listed component and returns it, so calls can nest:
    /// Child(Child(info, "EquipBTN", typeof(Button)), "Label", typeof(Text)) gives an EquipBTN
    /// button with a Label text under it. With no types the child is a bare object that serves only
    /// as a named place to look up or toggle.
    /// </summary>
    internal static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        GameObject child = new GameObject(name);
        foreach (Type t in components)
        {
            child.AddComponent(t);
        }
        // Passing false keeps the child's local transform instead of recomputing it to hold a
        // world position.
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    /// <summary>
    /// The store screen as the Menu scene holds it: its windows, panels and lists by name, the bat and ball scrolls'
    /// tiles and the store art by sprite name.
    /// </summary>
    internal static Store BuildStore()
    {
        // One sprite is made per entry of the project's StoreItems data, in index order, with
        // entries looked up by their index as a string ("0", "1", ...). Only the sprite's name
        // matters: the store finds its art by ImageName.
        SimpleJSON.JSONNode data = SimpleJSON.JSON.Parse(Resources.Load<TextAsset>("GameData/StoreItems").text);
        new GameObject("Resources").AddComponent<ResourceItems>().StoreItems = Enumerable.Range(0, data.Count).Select(i =>
        {
            Sprite sprite = Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero);
            sprite.name = data[i.ToString()]["ImageName"];
            return sprite;
        }).ToArray();
        GameObject screen = new GameObject("StoreSrilanka");
        // The screen stays inactive while Store and its children are added, so Store's activation
        // callbacks run at the SetActive(true) below, only once every named child it looks up
        // exists.
        screen.SetActive(false);
        Store store = screen.AddComponent<Store>();
        // The tests use these windows by index: 1 holds the item's details and Buy Now, 2 opens
        // when coins are short, 3 asks to confirm a purchase, and 4 holds the success message.
        store.storeWindow = Enumerable.Range(0, 5).Select(i => Child(screen, "Window" + i)).ToArray();
        GameObject info = store.storeWindow[1];
        foreach (string name in new[] { "BatImage", "BallImage", "PackImage" }) Child(info, name, typeof(Image));
        Child(Child(info, "EquipBTN", typeof(Button)), "Label", typeof(Text));
        Child(Child(info, "PriceData", typeof(Text)), "Image", typeof(Image));
        Child(info, "BuyNowBTN", typeof(Button));
        foreach (string name in new[] { "ItemName", "SkillInfoTxt", "InfoPanelTxt" }) Child(info, name, typeof(Text));
        Child(store.storeWindow[4], "SuccesfulPurchaseMessage_Txt", typeof(Text));
        // Empty objects standing in the scene only by name, so that the store's lookups of these
        // panels and lists find something.
        foreach (string name in new[] { "MainStoreItems", "BatItems_panel", "BowlItems_Panel", "PacksItems_panel", "CoinsItems_Panel",
            "SpecialShotItems_Panel", "TournamentItems_Panel", "ReviveItems_Panel", "Coin_Items", "Bat_Items_list", "Ball_Items_list",
            "Packs_Items_list", "Coins_Items_list", "Cash_Items" })
        {
            Child(screen, name);
        }
        Child(screen, "DummyButton(DontDelete)", typeof(Button));
        store.Loading = Child(screen, "Loading");
        // The bat and ball scrolls hold one tile per item of their kind (23 bats, 9 balls in StoreItems.json).
        store.storeItemPrefab = new GameObject("StoreItem");
        // Scroll 0 gets no tiles; bat tiles go under scroll 1 and ball tiles under scroll 2.
        store.StoreObjects = Enumerable.Range(0, 3).Select(i => Child(screen, "Scroll" + i)).ToArray();
        for (int i = 0; i < 23 + 9; i++)
        {
            // The split is by loop index: i = 22 puts the 23rd tile under the bat scroll, and i =
            // 23 puts the first ball tile under scroll 2. Each tile carries the Lock, Equiped and
            // icon children the store toggles.
            GameObject tile = Child(store.StoreObjects[i < 23 ? 1 : 2], "Tile", typeof(Button), typeof(StoreItemID));
            Child(tile, "Lock");
            Child(tile, "Equiped");
            Child(tile, "Store_Item_Icon", typeof(Image));
        }
        screen.SetActive(true);
        return store;
    }

    static StoreItemID TileOf(Store store, StoreITemType type, int id)
    {
        // Reads the list the store fills when a mode is shown, so a test must click that mode
        // first; First throws if no tile of the type has the id.
        return store._storeItemsList[type].Select(g => g.GetComponent<StoreItemID>()).First(t => t.itemID == id);
    }

    // A coin tile as LoadStoreItems makes it from the coin prefab: named COINS, Init with the pack's id.
    static StoreItemID CoinTile(Store store, StoreManager.StoreItems pack)
    {
        GameObject tile = Child(store.gameObject, "COINS", typeof(Button));
        Child(tile, "Store_Item_Icon", typeof(Image));
        StoreItemID item = tile.AddComponent<StoreItemID>();
        // The pack's enum value, cast to int, is the id the tile carries.
        item.Init(StoreITemType.COINS, (int)pack, true);
        return item;
    }

    static void Click(Store store, string name)
    {
        // Store.OnClick picks its action from the button it is given, so a test names the button
        // for the action it wants.
        store.OnClick(Stadium.Btn(name));
    }

    [Fact]
    public void CoinsEarnedAndSpentAreKeptAcrossRuns()
    {
        GameWorld.NewStart();
        StoreManager wallet = SingleTon<StoreManager>.Instance;
        // A negative amount spends: 500 - 200 leaves 300, and HasEnoughCoins is true at exactly
        // 300 but not at 301.
        wallet.AddCoins(500);
        wallet.AddCoins(-200);
        Assert.True(wallet.HasEnoughCoins(300));
        Assert.False(wallet.HasEnoughCoins(301));

        GameWorld.Restart();
        // Fetched again after Restart so the check reads whatever instance the new start holds.
        wallet = SingleTon<StoreManager>.Instance;
        Assert.Equal(300, wallet.GetCoins());

        // Spending more than is held leaves the wallet empty, never negative.
        wallet.AddCoins(-1000);
        Assert.Equal(0, wallet.GetCoins());
    }

    [Fact]
    public void TheCoinCounterFollowsTheWalletAfterAScreenChangeHidesItMidCount()
    {
        GameWorld.NewStart();
        StoreManager wallet = SingleTon<StoreManager>.Instance;
        GameObject counter = new GameObject("Coins");
        Text shown = Child(counter, "Count", typeof(Text)).GetComponent<Text>();
        counter.AddComponent<CoinsDisplay>();
        wallet.AddCoins(1000);
        GameWorld.Frames(5);                       // counting up takes about a hundred frames
        // Hiding and showing the counter while it is still counting must not leave it stuck on a
        // partial value. After 500 more coins and enough frames it has to show the wallet's 1500.
        counter.SetActive(false);
        counter.SetActive(true);
        wallet.AddCoins(500);
        GameWorld.Frames(200);
        Assert.Equal("1500", shown.text);
    }

    [Fact]
    public void TheStoreSellsABatForCoinsRefusesItWithoutAndEquipsIt()
    {
        GameWorld.NewStart();
        Store store = BuildStore();
        Click(store, "BAT_Mode");
        StoreItemID bat = TileOf(store, StoreITemType.BAT, 1);
        int price = SingleTon<DataManager>.Instance.GetStoreData(1).CoinCost;
        // A positive price keeps price - 1 from going negative. The wallet then holds price - 1,
        // adding 101 makes price + 100, and paying leaves the 100 checked below.
        Assert.True(price > 0);
        Assert.True(GlobalHelper.FindChildGameObject(bat.transform, "Lock", true).activeSelf);

        // Too few coins: Buy Now opens the not-enough-coins window and nothing is bought.
        SingleTon<StoreManager>.Instance.AddCoins(price - 1);
        store.OnClick(bat.GetComponent<Button>());
        Click(store, "BuyNowBTN");
        // Short coins open window 2 and not the confirm window 3.
        Assert.True(store.storeWindow[2].activeSelf);
        Assert.False(store.storeWindow[3].activeSelf);
        Assert.False(SingleTon<StoreManager>.Instance.IsAlreadyPurchased(1));

        // With enough, Buy Now asks to confirm and the confirm pays and unlocks.
        SingleTon<StoreManager>.Instance.AddCoins(1 + 100);
        store.OnClick(bat.GetComponent<Button>());
        Click(store, "BuyNowBTN");
        Assert.True(store.storeWindow[3].activeSelf);
        Click(store, "BuyConfirm");
        Assert.Equal(100, SingleTon<StoreManager>.Instance.GetCoins());
        Assert.True(SingleTon<StoreManager>.Instance.IsAlreadyPurchased(1));
        Assert.False(GlobalHelper.FindChildGameObject(bat.transform, "Lock", true).activeSelf);

        Click(store, "EquipBTN");
        // Equipping records the bat id in StoreManager and turns on the tile's Equiped marker.
        Assert.Equal(1, SingleTon<StoreManager>.Instance.EquippedBatId);
        Assert.True(GlobalHelper.FindChildGameObject(bat.transform, "Equiped", true).activeSelf);

        GameWorld.Restart();
        Assert.True(SingleTon<StoreManager>.Instance.IsAlreadyPurchased(1));
        Assert.Equal(1, SingleTon<StoreManager>.Instance.EquippedBatId);
        Assert.Equal(100, SingleTon<StoreManager>.Instance.GetCoins());
    }

    [Fact]
    public void ACoinPackIsRefusedWhileUnpaidAndGrantedOncePaid()
    {
        GameWorld.NewStart();
        Store store = BuildStore();
        StoreItemID pack = CoinTile(store, StoreManager.StoreItems.AlphaPack);
        StoreManager wallet = SingleTon<StoreManager>.Instance;
        string sku = wallet.items[StoreManager.StoreItems.AlphaPack].androidSkuName;
        // Null means no result was reported. Assert.False and Assert.True on a bool? fail on null,
        // so a click that never raises OnPurchaseResult fails the test.
        bool? paid = null;
        wallet.OnPurchaseResult += (item, ok) => paid = ok;

        UnityPurchasing.SetPaid(sku, false);
        store.OnClick(pack.GetComponent<Button>());
        // An unpaid purchase must report failure and grant nothing.
        Assert.False(paid);
        Assert.Equal(0, wallet.GetCoins());

        UnityPurchasing.SetPaid(sku, true);
        try
        {
            store.OnClick(pack.GetComponent<Button>());
        }
        finally
        {
            UnityPurchasing.SetPaid(sku, false);
        }
        Assert.True(paid);
        // A paid AlphaPack grants 1000 coins, and Restart shows they were saved.
        Assert.Equal(1000, wallet.GetCoins());
        GameWorld.Restart();
        Assert.Equal(1000, SingleTon<StoreManager>.Instance.GetCoins());
    }

    static void ServerTime(string stamp)
    {
        // The timer data is a prefixed string; the tests pass day/month/year==time.
        ServerTimerInfo.Instance.SetServerTimer_Data("ServerTimeStamp#" + stamp);
    }

    /// <summary>A start of the game at the given server time, as far as the menu's daily reward check.</summary>
    static DailyRewardManager StartAt(string stamp)
    {
        GameWorld.Restart();
        Program.Run(300);
        // The server time is set before the store data loads and before Init, so the day's reward
        // check reads the new time.
        ServerTime(stamp);
        SingleTon<DataManager>.Instance.LoadStoreData();
        DailyRewardManager daily = SingleTon<DailyRewardManager>.Instance;
        daily.Init();
        return daily;
    }

    [Fact]
    public void TodaysDailyRewardIsClaimedOnceAndTheNextDayAdvancesTheStreak()
    {
        GameWorld.NewStart();
        DailyRewardManager daily = StartAt("05/3/2024==10:00:00");
        Assert.Equal(1, daily.GetTodayReward.day);
        Assert.Equal(DailyRewardManager.DailyRewardType.Coins, daily.GetTodayReward.rewardType);
        daily.ClaimDailyReward();
        // A day-1 coin reward puts exactly its rewardItem amount into an empty wallet.
        Assert.Equal(int.Parse(daily.GetTodayReward.rewardItem), SingleTon<StoreManager>.Instance.GetCoins());

        // Later the same day nothing is due.
        Assert.True(StartAt("05/3/2024==22:00:00").IsRewardsScreenDisplayed);

        // Three days on, the streak goes on at day 2: missed days do not reset it.
        Assert.Equal(2, StartAt("08/3/2024==11:00:00").GetTodayReward.day);

        // The day after day 28 is claimed, the calendar starts again at day 1.
        PlayerPrefs.SetInt("DailyR3ward", 28);
        Assert.Equal(1, StartAt("09/3/2024==11:00:00").GetTodayReward.day);
    }

    [Fact]
    public void RewardStagesCompleteFromThePlayersTotalsAndTheProSetFollowsAHundredWins()
    {
        GameWorld.NewStart();
        PlayerStats.TotalNoOfWins = 5;
        RewardSystem rewards = GameWorld.Add<RewardSystem>();
        GameWorld.Frames(1);
        Assert.True(rewards.IsInitialized);
        // Five wins complete the first stage of the wins reward, claimable for 100 coins, while
        // the second stage is not yet reached.
        RewardSystem.RewardItemTemplate wins = rewards.GetRewardsList.First(r => r.rewardType == RewardType.WinsCount);
        Assert.Equal(RewardSystem.RewardCompletionStatus.CompletedAndUnclaimed, wins.subTasks[0].status_Completion);
        Assert.Equal(RewardSystem.RewardCompletionStatus.NotCompleted, wins.subTasks[1].status_Completion);
        Assert.Equal(100, wins.subTasks[0].Reward_OnComplete);

        // PlayerStats totals are static and survive Restart, so the second run sees 101 wins.
        // There the first stage pays 500 instead of 100.
        PlayerStats.TotalNoOfWins = 101;
        GameWorld.Restart();
        rewards = GameWorld.Add<RewardSystem>();
        GameWorld.Frames(1);
        wins = rewards.GetRewardsList.First(r => r.rewardType == RewardType.WinsCount);
        Assert.Equal(500, wins.subTasks[0].Reward_OnComplete);
        // Cleared so later tests do not start with 101 wins.
        PlayerStats.TotalNoOfWins = 0;
    }

    [Fact]
    public void AchievementsAndLeaderboardScoresAreReportedOnlyForKnownIdsWhileSignedIn()
    {
        GameWorld.NewStart();
        PlayGamesPlatform platform = PlayGamesPlatform.Instance;
        PrivadorGPGS gpgs = GameWorld.Add<PrivadorGPGS>();
        AchievementTracker achievements = SingleTon<AchievementTracker>.Instance;
        LeaderboardTracker leaderboards = SingleTon<LeaderboardTracker>.Instance;
        string wins = leaderboards.leaderboards["Wins"];
        string conqueror = achievements.achievemnts["Conqueror"];
        // Counts are taken here so the checks below compare only what this test reports, through
        // Skip.
        int progress = platform.ReportedProgress.Count, scores = platform.ReportedScores.Count;

        // Signed out, nothing is posted.
        achievements.TrackAchievement(conqueror, false);
        leaderboards.TrackLeaderBoard(wins, 12);
        GameWorld.Frames(1);
        // With the player signed out, no achievement progress is posted.
        Assert.Equal(progress, platform.ReportedProgress.Count);

        PlayGamesPlatform.SignInSucceeds = true;
        try
        {
            gpgs.Activate();
            achievements.TrackAchievement(conqueror, false);
            // A raw name instead of the id from achievemnts, and a leaderboard id that is not in
            // leaderboards: neither may be reported. The assertions below expect exactly one
            // progress report (Conqueror at 100) and one score (Wins, 12).
            achievements.TrackAchievement("Conqueror", false);
            leaderboards.TrackLeaderBoard(wins, 12);
            leaderboards.TrackLeaderBoard("NOT_A_LEADERBOARD", 99);
            GameWorld.Frames(1);
        }
        finally
        {
            PlayGamesPlatform.SignInSucceeds = false;
            // Sign-in success is reset and the player signed out even if a call throws, so later
            // tests start signed out.
            gpgs.SignOut();
        }
        Assert.Equal(new[] { new System.Collections.Generic.KeyValuePair<string, double>(conqueror, 100) }, platform.ReportedProgress.Skip(progress));
        Assert.Equal(new[] { new System.Collections.Generic.KeyValuePair<string, long>(wins, 12) }, platform.ReportedScores.Skip(scores));
    }

    static PlayerProfile BuildProfile()
    {
        new GameObject("PlayerStats").AddComponent<PlayerStats>();
        GameWorld.Add<PrivadorGPGS>();
        GameObject screen = new GameObject("PlayerProfile");
        // Inactive while its texts and images are added, so PlayerProfile fills them only once
        // they all exist.
        screen.SetActive(false);
        PlayerProfile profile = screen.AddComponent<PlayerProfile>();
        foreach (string name in new[] { "TeamNameTxt", "Wins_Text", "FoursTxt", "WicketsTxt", "SixesTxt", "RunsScoredTxt" })
        {
            Child(screen, name, typeof(Text));
        }
        Child(screen, "GPS_LeaderBoards", typeof(Image));
        Child(screen, "GPS_Achievements", typeof(Image));
        screen.SetActive(true);
        return profile;
    }

    static string Shown(PlayerProfile profile, string name)
    {
        return GlobalHelper.FindChildGameObject(profile.transform, name, true).GetComponent<Text>().text;
    }

    [Fact]
    public void ThePlayersStatsAreSavedInTheProfileAndShownOnTheNextStart()
    {
        GameWorld.NewStart();
        PlayerStats stats = new GameObject("PlayerStats").AddComponent<PlayerStats>();
        PlayerStats.TotalNoOfWins = 7;
        PlayerStats.TotalNoOfRuns = 345;
        PlayerStats.TotalNoOfSixes = 9;
        stats.SaveUserDetails();

        GameWorld.Restart();
        // The statics are zeroed after Restart, so the profile can only show 7, 345 and 9 from
        // saved data. Fours was never set and shows 0.
        PlayerStats.TotalNoOfWins = PlayerStats.TotalNoOfRuns = PlayerStats.TotalNoOfSixes = 0;
        PlayerProfile profile = BuildProfile();
        Assert.Equal("7", Shown(profile, "Wins_Text"));
        Assert.Equal("345", Shown(profile, "RunsScoredTxt"));
        Assert.Equal("9", Shown(profile, "SixesTxt"));
        Assert.Equal("0", Shown(profile, "FoursTxt"));
        PlayerStats.TotalNoOfWins = PlayerStats.TotalNoOfRuns = PlayerStats.TotalNoOfSixes = 0;
    }

    static UnlockableItem LockedStadium(ItemsUnlockManager.StadiumPack.StadiumPackEnum stadium)
    {
        // Every item made here is named Galle, whatever stadium it holds. The name assertions are
        // made only on the Galle item: locked it is renamed DisplayPopup, and unlocked it keeps
        // Galle.
        GameObject item = new GameObject("Galle");
        item.SetActive(false);
        Child(item, "LockImage");
        item.AddComponent<Button>();
        UnlockableItem unlockable = item.AddComponent<UnlockableItem>();
        unlockable.stadiumItem = stadium;
        item.SetActive(true);
        return unlockable;
    }

    [Fact]
    public void ALockedStadiumUnlocksOnceItsStoreItemIsPaidFor()
    {
        GameWorld.NewStart();
        UnlockableItem galle = LockedStadium(ItemsUnlockManager.StadiumPack.StadiumPackEnum.Galle);
        Assert.True(GlobalHelper.FindChildGameObject(galle.transform, "LockImage", true).activeSelf);
        Assert.Equal("DisplayPopup", galle.gameObject.name);

        string sku = SingleTon<StoreManager>.Instance.items[StoreManager.StoreItems.Stadiums_Galle].androidSkuName;
        UnityPurchasing.SetPaid(sku, true);
        try
        {
            // Buys through StoreManager's real-money path. The stadium's unlock is checked only
            // after Restart, through a newly built item.
            SingleTon<StoreManager>.Instance.PurchaseItem(StoreManager.StoreItems.Stadiums_Galle);
        }
        finally
        {
            UnityPurchasing.SetPaid(sku, false);
        }

        GameWorld.Restart();
        galle = LockedStadium(ItemsUnlockManager.StadiumPack.StadiumPackEnum.Galle);
        Assert.False(GlobalHelper.FindChildGameObject(galle.transform, "LockImage", true).activeSelf);
        Assert.False(galle.enabled);
        Assert.Equal("Galle", galle.gameObject.name);
        // Colombo, not bought, stays locked.
        UnlockableItem colombo = LockedStadium(ItemsUnlockManager.StadiumPack.StadiumPackEnum.Colombo);
        Assert.True(GlobalHelper.FindChildGameObject(colombo.transform, "LockImage", true).activeSelf);
    }
}
