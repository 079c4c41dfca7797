using System;
using System.Linq;
using Privador;
using Privador.UI;
using Privador.UI.UIEnums;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Privador.ItemsUnlockManager;
using static EconomyTests;

/// <summary>
/// Upgrades, reward claims and the packs bought with coins: the story-mode upgrade screen, the rewards screen, the
/// revive packs of the in-game revive panel, the over packs sold for coins through the popup prefab and the store's
/// Titan pack.
/// </summary>
public class EconomyRewardsTests : IDisposable
{
    // The popup prefab under Resources/Popups carries its panel, as the project's prefab does, with the texts and
    // buttons the panel fills and wires.
    public EconomyRewardsTests()
    {
        Resources.PrefabBuilder = (path, prefab) =>
        {
            if (path != "Popups/POP_UP") return;
            UIPopupPanel panel = prefab.AddComponent<UIPopupPanel>();
            panel.titleText = Child(prefab, "Title", typeof(Text)).GetComponent<Text>();
            panel.messageText = Child(prefab, "Message", typeof(Text)).GetComponent<Text>();
            panel.yesButton = Child(prefab, "Yes", typeof(Button)).GetComponent<Button>();
            panel.noButton = Child(prefab, "No", typeof(Button)).GetComponent<Button>();
            panel.closeButton = Child(prefab, "Close", typeof(Button)).GetComponent<Button>();
        };
    }

    public void Dispose()
    {
        Resources.PrefabBuilder = null;
        PlayerStats.TotalNoOfWins = 0;
    }

    static GameObject Find(Component root, string name)
    {
        return GlobalHelper.FindChildGameObject(root.transform, name, true);
    }

    static void Press(Component root, string name)
    {
        Find(root, name).GetComponent<Button>().onClick.Invoke();
    }

    // ---------- the player's upgrades ----------

    /// <summary>The story-mode upgrade screen: three stars, Upgrade and Later, and the hidden not-enough-coins box.</summary>
    static PlayerUpgradeUI BuildUpgradeScreen()
    {
        GameObject screen = new GameObject("StoryModeUpgrade");
        for (int i = 1; i <= 3; i++)
        {
            Child(Child(screen, "Star" + i), "On");
        }
        Child(screen, "Upgrade", typeof(Button));
        Child(Child(screen, "Later", typeof(Button)), "Label", typeof(Text));
        GameObject box = Child(screen, "InsufficentCoins");
        Child(box, "CurrentCoins", typeof(Text));
        Child(box, "UpgradeCost", typeof(Text));
        Child(box, "Ok", typeof(Button));
        box.SetActive(false);
        PlayerUpgradeUI upgrade = screen.AddComponent<PlayerUpgradeUI>();
        GameWorld.Frames(1);
        return upgrade;
    }

    static bool[] Stars(PlayerUpgradeUI screen)
    {
        return Enumerable.Range(1, 3).Select(i => Find(screen, "Star" + i).transform.GetChild(0).gameObject.activeSelf).ToArray();
    }

    // The upgrades belong to the builds configured as Ralvozo: StoryModeManager keeps them only there.
    static StoryModeManager.StoryPlayerUpgrade RalvozoUpgrades()
    {
        SingleTon<GameManager>.Instance.ProjectSettings.gameType = ProjectConfiguration.GameType.Ralvozo;
        return SingleTon<StoryModeManager>.Instance.playerUpgradeData;
    }

    [Fact]
    public void AnUpgradePaidWithCoinsIsKeptAndRefusedWhileCoinsAreShort()
    {
        GameWorld.NewStart();
        Assert.Equal(1, RalvozoUpgrades().CurrentUpgradedLevel);
        SingleTon<StoryModeManager>.Instance.StoryModeCurrentIndex = 5;
        SingleTon<StoreManager>.Instance.AddCoins(1000);
        PlayerUpgradeUI screen = BuildUpgradeScreen();
        Assert.Equal(new[] { true, false, false }, Stars(screen));

        // 1000 coins do not pay the 1500 of level 2: the box tells both and nothing is spent.
        Press(screen, "Upgrade");
        Assert.True(Find(screen, "InsufficentCoins").activeSelf);
        Assert.EndsWith(": 1000", Find(screen, "CurrentCoins").GetComponent<Text>().text);
        Assert.EndsWith(": 1500", Find(screen, "UpgradeCost").GetComponent<Text>().text);
        Assert.Equal(1000, SingleTon<StoreManager>.Instance.GetCoins());
        Press(screen, "Ok");
        Assert.False(Find(screen, "InsufficentCoins").activeSelf);

        SingleTon<StoreManager>.Instance.AddCoins(1000);
        Press(screen, "Upgrade");
        Assert.Equal(500, SingleTon<StoreManager>.Instance.GetCoins());
        Assert.Equal(new[] { true, true, false }, Stars(screen));
        // Level 2 is all that challenge 5 offers: Upgrade goes grey and Later reads NEXT.
        Assert.False(Find(screen, "Upgrade").GetComponent<Button>().interactable);
        Assert.Equal(Locale.NEXT, Find(screen, "Label").GetComponent<Text>().text);

        GameWorld.Restart();
        Assert.Equal(2, RalvozoUpgrades().CurrentUpgradedLevel);
        Assert.Equal(new[] { true, true, false }, Stars(BuildUpgradeScreen()));
        Assert.Equal(500, SingleTon<StoreManager>.Instance.GetCoins());
    }

    // ---------- the rewards screen ----------

    /// <summary>
    /// The rewards screen as the menu holds it under its screen manager, current: the list with its row template
    /// (the parts a row shows) and the Facebook buttons.
    /// </summary>
    internal static RewardsUI BuildRewardsScreen()
    {
        GameWorld.Add<MeldeLia.PrivadorFb>();
        GameObject managerObject = new GameObject("UIScreenManager");
        managerObject.SetActive(false);
        UIScreenManager manager = managerObject.AddComponent<UIScreenManager>();
        manager.screenToStart = UIScreenID.RewardsScreen;
        GameObject screen = Child(managerObject, "Rewards");
        screen.SetActive(false);
        GameObject template = Child(Child(screen, "ItemsParent"), "ItemTemplate");
        foreach (string name in new[] { "ID", "Title", "SubTaskDesc", "Target", "Reward", "XP", "CurrentCount", "TaskStatus" })
        {
            Child(template, name, typeof(Text));
        }
        Child(template, "RewardsTxt");
        Child(template, "RewardImg");
        Child(template, "Completed");
        Child(template, "StatusBar", typeof(Slider));
        Child(template, "ClaimBtn", typeof(Button));
        foreach (string name in new[] { "FBLogin", "FBShare", "FBInvite" })
        {
            Child(screen, name, typeof(Button));
        }
        RewardsUI rewards = screen.AddComponent<RewardsUI>();
        rewards.screenID = UIScreenID.RewardsScreen;
        managerObject.SetActive(true);
        screen.SetActive(true);
        return rewards;
    }

    static GameObject Row(RewardsUI screen, int index)
    {
        return Find(screen, "ItemsParent").transform.Cast<Transform>().Select(t => t.gameObject).Single(g => g.name == "Item_" + index);
    }

    static bool Claimable(GameObject row)
    {
        return GlobalHelper.FindChildGameObject(row.transform, "ClaimBtn", true).activeSelf;
    }

    [Fact]
    public void ALevelRewardIsClaimedForItsCoinsOnceAndNotAgain()
    {
        GameWorld.NewStart();
        new GameObject("PlayerStats").AddComponent<PlayerStats>();
        PlayerStats.TotalNoOfWins = 5;
        SingleTon<PlayerStats>.Instance.SaveUserDetails();
        RewardsUI screen = BuildRewardsScreen();
        GameWorld.Frames(1);

        // The wins reward (the first of the list) has reached its first stage: 5 wins pay 100 coins.
        GameObject wins = Row(screen, 0);
        Assert.Equal("Win 5 wins", Find(wins.transform, "SubTaskDesc").GetComponent<Text>().text);
        Assert.True(Claimable(wins));
        Press(wins.transform, "ClaimBtn");
        GameWorld.Frames(1);
        Assert.Equal(100, SingleTon<StoreManager>.Instance.GetCoins());

        // The row now shows the next stage, not reached, with no claim button.
        wins = Row(screen, 0);
        Assert.Equal("Win 25 wins", Find(wins.transform, "SubTaskDesc").GetComponent<Text>().text);
        Assert.False(Claimable(wins));

        // On the next start the stage is still collected: nothing to claim, no coins paid twice.
        GameWorld.Restart();
        PlayerStats.TotalNoOfWins = 0;
        screen = BuildRewardsScreen();
        GameWorld.Frames(1);
        Assert.False(Claimable(Row(screen, 0)));
        Assert.Equal(0, SingleTon<RewardSystem>.Instance.GetUnClaimCount);
        Assert.Equal(100, SingleTon<StoreManager>.Instance.GetCoins());
    }

    // ---------- packs bought with coins ----------

    /// <summary>
    /// The in-game overlay under the screen manager: DefaultUI and the not-enough-coins popup it opens, and the
    /// revive panel with its buy panel of three packs.
    /// </summary>
    static SaveWicket BuildRevivePanel(out InsufficentCoinsPopUp insufficient)
    {
        GameObject managerObject = new GameObject("UIScreenManager");
        managerObject.AddComponent<UIScreenManager>();
        GameObject popup = Child(managerObject, "InsufficentCoinsPopUp");
        popup.SetActive(false);
        Child(popup, "StoreItemPanel");
        Child(popup, "Ok", typeof(Button));
        insufficient = popup.AddComponent<InsufficentCoinsPopUp>();
        popup.SetActive(true);
        Child(managerObject, "DefaultUI").AddComponent<DefaultUI>();

        GameObject panel = new GameObject("SaveWicket");
        panel.SetActive(false);
        Child(panel, "UseRevive", typeof(Button));
        Child(panel, "revcnt", typeof(Text));
        Child(Child(panel, "RevivieByVideo", typeof(Button)), "Label", typeof(Text));
        GameObject buy = Child(panel, "ReviveBuyPanel");
        foreach (string name in new[] { "ThreeReviveBuy", "FiveReviveBuy", "TenReviveBuy" })
        {
            Child(Child(buy, name, typeof(Button)), "Cost", typeof(Text));
        }
        SaveWicket saveWicket = panel.AddComponent<SaveWicket>();
        panel.SetActive(true);
        GameWorld.Frames(1);
        return saveWicket;
    }

    [Fact]
    public void ARevivePackIsBoughtWithCoinsAndShortCoinsOpenTheInsufficientCoinsPopup()
    {
        GameWorld.NewStart();
        SingleTon<StoreManager>.Instance.AddCoins(700);
        InsufficentCoinsPopUp insufficient;
        SaveWicket panel = BuildRevivePanel(out insufficient);
        Assert.False(insufficient.gameObject.activeSelf);
        Assert.True(Find(panel, "ReviveBuyPanel").activeSelf);

        // 700 coins do not buy the 1000-coin pack: the popup opens, nothing is spent, and its Ok closes it.
        Press(panel, "FiveReviveBuy");
        Assert.True(insufficient.gameObject.activeSelf);
        Assert.Equal(700, SingleTon<StoreManager>.Instance.GetCoins());
        Assert.Equal(0, SingleTon<StoreManager>.Instance.GetRevivesCount());
        Press(insufficient, "Ok");
        Assert.False(insufficient.gameObject.activeSelf);

        Press(panel, "ThreeReviveBuy");
        Assert.Equal(200, SingleTon<StoreManager>.Instance.GetCoins());
        Assert.Equal(3, SingleTon<StoreManager>.Instance.GetRevivesCount());
        Assert.Equal("3", Find(panel, "revcnt").GetComponent<Text>().text);
        Assert.True(Find(panel, "UseRevive").GetComponent<Button>().interactable);
        Assert.False(Find(panel, "ReviveBuyPanel").activeSelf);

        GameWorld.Restart();
        Assert.Equal(3, SingleTon<StoreManager>.Instance.GetRevivesCount());
        Assert.Equal(200, SingleTon<StoreManager>.Instance.GetCoins());
    }

    /// <summary>An over-pack item of the menu, locked and sold for coins, with its lock and its price label.</summary>
    static UnlockableItem LockedOvers(OversPack.OverPackEnum overs)
    {
        GameObject item = new GameObject(overs.ToString());
        item.SetActive(false);
        item.AddComponent<Button>();
        Child(item, "LockImage");
        Child(Child(item, "IngameCoinsDisplay"), "Value", typeof(Text));
        UnlockableItem unlockable = item.AddComponent<UnlockableItem>();
        unlockable.overItem = overs;
        unlockable.isIngameCoinsPurchase = true;
        item.SetActive(true);
        return unlockable;
    }

    static UIPopupPanel OpenPopup(UIPopUpManager popups)
    {
        return popups.GetComponentsInChildren<UIPopupPanel>().Last();
    }

    [Fact]
    public void AnOverPackIsBoughtWithCoinsThroughThePopupAndRefusedWhenCoinsAreShort()
    {
        GameWorld.NewStart();
        GameWorld.Add<ResourceItems>();
        UIPopUpManager popups = GameWorld.Add<UIPopUpManager>();
        UnlockableItem fiveOvers = LockedOvers(OversPack.OverPackEnum.FiveOvers);
        GameWorld.Frames(1);
        Assert.Equal("1350", Find(fiveOvers, "Value").GetComponent<Text>().text);
        Assert.True(Find(fiveOvers, "LockImage").activeSelf);

        // Too few coins: the confirm popup asks, Yes is answered by the not-enough-coins popup, nothing unlocks.
        SingleTon<StoreManager>.Instance.AddCoins(1000);
        fiveOvers.GetComponent<Button>().onClick.Invoke();
        UIPopupPanel confirm = OpenPopup(popups);
        Assert.Equal("Item Cost : 1350 coins", confirm.messageText.text);
        confirm.yesButton.onClick.Invoke();
        Assert.StartsWith("INSUFFICIENT COINS!", OpenPopup(popups).messageText.text);
        Assert.Equal(1000, SingleTon<StoreManager>.Instance.GetCoins());
        Assert.False(OversPack.Instance.ItemUnlockedStatus((int)OversPack.OverPackEnum.FiveOvers));

        SingleTon<StoreManager>.Instance.AddCoins(500);
        fiveOvers.GetComponent<Button>().onClick.Invoke();
        OpenPopup(popups).yesButton.onClick.Invoke();
        Assert.Equal(150, SingleTon<StoreManager>.Instance.GetCoins());
        Assert.False(Find(fiveOvers, "LockImage").activeSelf);
        Assert.False(fiveOvers.enabled);

        // On the next start the pack is still unlocked; the other packs are not.
        GameWorld.Restart();
        fiveOvers = LockedOvers(OversPack.OverPackEnum.FiveOvers);
        Assert.False(Find(fiveOvers, "LockImage").activeSelf);
        Assert.True(Find(LockedOvers(OversPack.OverPackEnum.TenOvers), "LockImage").activeSelf);
    }

    // ---------- the store's pack ----------

    /// <summary>
    /// The store screen as the Menu scene holds it, with the Titan pack's tile in the packs list as the store makes it
    /// from its pack prefab.
    /// </summary>
    static Store BuildStore(out StoreItemID titan)
    {
        Store store = EconomyTests.BuildStore();
        GameObject pack = Child(Find(store, "Packs_Items_list"), "PACKS", typeof(Button));
        Child(pack, "Store_Item_Icon", typeof(Image));
        Child(pack, "Price_Data", typeof(Text));
        Child(pack, "purchased").SetActive(false);
        titan = pack.AddComponent<StoreItemID>();
        store._storeItemsList[Privador.GameConsts.Enums.StoreITemType.PACKS].Add(pack);
        titan.Init(Privador.GameConsts.Enums.StoreITemType.PACKS, 32, true);
        return store;
    }

    [Fact]
    public void TheTitanPackBoughtWithCoinsUnlocksEveryBatAtItsDiscountedPrice()
    {
        GameWorld.NewStart();
        StoreItemID titan;
        Store store = BuildStore(out titan);
        store.OnClick(new GameObject("BAT_Mode").AddComponent<Button>());
        int[] bats = store._storeItemsList[Privador.GameConsts.Enums.StoreITemType.BAT].Select(g => g.GetComponent<StoreItemID>().itemID).Distinct().ToArray();
        int batsPrice = bats.Sum(id => SingleTon<DataManager>.Instance.GetStoreData(id).CoinCost);
        Assert.Equal(23, bats.Length);

        // The pack costs the bats still locked, less 15%.
        store.OnClick(new GameObject("Pack_Mode").AddComponent<Button>());
        store.OnClick(titan.GetComponent<Button>());
        int price = batsPrice - (int)(batsPrice * 0.15f);
        Assert.Equal(price.ToString(), Find(store, "PriceData").GetComponent<Text>().text);
        Assert.Equal(price.ToString(), Find(titan, "Price_Data").GetComponent<Text>().text);

        SingleTon<StoreManager>.Instance.AddCoins(price + 10);
        store.OnClick(new GameObject("BuyNowBTN").AddComponent<Button>());
        Assert.True(store.storeWindow[3].activeSelf);
        store.OnClick(new GameObject("BuyConfirm").AddComponent<Button>());
        Assert.Equal(10, SingleTon<StoreManager>.Instance.GetCoins());
        Assert.True(Find(titan, "purchased").activeSelf);
        Assert.All(bats, id => Assert.True(SingleTon<StoreManager>.Instance.IsAlreadyPurchased(id)));
        Assert.All(store._storeItemsList[Privador.GameConsts.Enums.StoreITemType.BAT], tile => Assert.False(Find(tile.transform, "Lock").activeSelf));

        GameWorld.Restart();
        Assert.True(SingleTon<StoreManager>.Instance.IsAlreadyPurchased(32));
        Assert.All(bats, id => Assert.True(SingleTon<StoreManager>.Instance.IsAlreadyPurchased(id)));
        Assert.Equal(10, SingleTon<StoreManager>.Instance.GetCoins());
    }
}
