/*
 * Keeps the player's wallet and owned items and connects them to the Unity IAP billing store.
 * Coin, revive and power-shot counts are read from saved data on each call, ownership lists are
 * loaded once in Awake, and each change to counts or purchases is saved and flushed at once. Awake
 * derives each product's sku from its enum name, loads the saved purchase lists and starts billing
 * initialization; billing callbacks then fill in real prices and, on purchase, go through
 * OnConsumePurchaseSuccessEvent, which grants coins or revives or records the item before
 * OnPurchaseResult is raised. Ownership checks resolve bundles and subscriptions recursively.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using Privador.GameConsts;
using Privador.UI;

namespace Privador
{
    using Product = UnityEngine.Purchasing.Product;

    /// <summary>
    /// The player's wallet and belongings: coins, revives and power shots, store items bought with
    /// coins (by store id), items bought with real money (StoreItems, through the billing store),
    /// items unlocked for one match, and the equipped bat and ball.
    /// </summary>
    public class StoreManager : SingleTon<StoreManager>, IStoreListener
    {
        /// <summary>
        /// Real-money store items. Store tiles read the coin packs by value (9 to 13), so those keep
        /// their numbers.
        /// </summary>
        public enum StoreItems
        {
            /// <summary>
            /// Members are saved by name in the purchased list and also give each sku, so renaming
            /// one changes its billing product id and no longer matches purchases saved under the
            /// old name.
            /// </summary>
            None,
            RemoveAds,
            CoinsDoubler,
            OfflineMode,
            BuyEntireStore,
            NovicePack,
            MasterPack,
            LegendPack,
            SpecialShotsCombo,
            /// <summary>
            /// The members above count 1 to 8, so 9 is what the implicit number would be; writing
            /// it keeps the packs at 9 to 13 if an entry is added above, though not if one is
            /// inserted among them.
            /// </summary>
            AlphaPack = 9,
            JumboPack,
            MammothPack,
            ColossalPack,
            UmpteenPack,
            FrontFootShot,
            DilscoopShot,
            /// <summary>
            /// Identifiers cannot start with a digit; Awake strips the leading underscore, giving
            /// the sku "360shot".
            /// </summary>
            _360Shot,
            HelicopterShot,
            ReverseSweepShot,
            SpecialShots_SubscribeAll,
            Tournaments_WorldT20,
            Tournaments_AsiaCup,
            Tournaments_Combo,
            Tournaments_SubscribeAll,
            Stadiums_Colombo,
            Stadiums_Galle,
            Stadiums_SubscribeAll,
            Bats_Advanced_Bat_1,
            Bats_SubscribeAll,
            Balls_Brown,
            Balls_SubscribeAll,
        }

        /// <summary>
        /// One entry of the items table: display name, billing sku, price text and how the billing
        /// store treats the product.
        /// </summary>
        public class CoinStoreItem
        {
            public string name;
            /// <summary>
            /// Empty until Awake derives it from the item's enum name.
            /// </summary>
            public string androidSkuName;
            /// <summary>
            /// Starts as a USD default and is replaced by the store's localized price text once
            /// billing initializes.
            /// </summary>
            public string price;
            public string priceCurrencyCode;
            /// <summary>
            /// Consumable items are granted each time and never recorded as owned; other types are
            /// recorded once.
            /// </summary>
            public ProductType productType;
            /// <summary>Coins or revives the item grants on purchase; 0 for unlock items.</summary>
            public int amount;

            public CoinStoreItem(string name, string price, ProductType productType, int amount = 0)
            {
                this.name = name;
                this.price = price;
                this.productType = productType;
                this.amount = amount;
                priceCurrencyCode = "USD";
            }
        }

        /// <summary>
        /// The saved value is the owned item names joined with commas, e.g.
        /// "RemoveAds,CoinsDoubler".
        /// </summary>
        private const string PURCHASED_STORE_ITEMS_KEY = "PurchasedStoreItems";
        private const int COINS_REQUIRED_TO_REVIVE = 200;

        /// <summary>
        /// The only catalogue: Init registers exactly these products, GetItemBySku searches them,
        /// and PurchaseItem refuses items missing here.
        /// </summary>
        public Dictionary<StoreItems, CoinStoreItem> items = new Dictionary<StoreItems, CoinStoreItem>
        {
            { StoreItems.RemoveAds, new CoinStoreItem("Remove Ads", "1.99", ProductType.NonConsumable) },
            { StoreItems.CoinsDoubler, new CoinStoreItem("Coins Doubler", "2.99", ProductType.NonConsumable) },
            { StoreItems.OfflineMode, new CoinStoreItem("Offline Mode", "1.99", ProductType.NonConsumable) },
            { StoreItems.BuyEntireStore, new CoinStoreItem("Buy Entire Store", "9.99", ProductType.NonConsumable) },
            { StoreItems.NovicePack, new CoinStoreItem("Novice Revive Pack", "0.99", ProductType.Consumable, 3) },
            { StoreItems.MasterPack, new CoinStoreItem("Master Revive Pack", "1.99", ProductType.Consumable, 5) },
            { StoreItems.LegendPack, new CoinStoreItem("Legend Revive Pack", "2.99", ProductType.Consumable, 10) },
            { StoreItems.SpecialShotsCombo, new CoinStoreItem("Special Shots Combo", "2.99", ProductType.NonConsumable) },
            { StoreItems.AlphaPack, new CoinStoreItem("Alpha Pack", "0.99", ProductType.Consumable, 1000) },
            { StoreItems.JumboPack, new CoinStoreItem("Jumbo Pack", "2.99", ProductType.Consumable, 5000) },
            { StoreItems.MammothPack, new CoinStoreItem("Mammoth Pack", "4.99", ProductType.Consumable, 12000) },
            { StoreItems.ColossalPack, new CoinStoreItem("Colossal Pack", "9.99", ProductType.Consumable, 30000) },
            { StoreItems.UmpteenPack, new CoinStoreItem("Umpteen Pack", "19.99", ProductType.Consumable, 75000) },
            { StoreItems.FrontFootShot, new CoinStoreItem("Front Foot Shot", "0.99", ProductType.NonConsumable) },
            { StoreItems.DilscoopShot, new CoinStoreItem("Dilscoop Shot", "0.99", ProductType.NonConsumable) },
            { StoreItems._360Shot, new CoinStoreItem("360 Shot", "0.99", ProductType.NonConsumable) },
            { StoreItems.HelicopterShot, new CoinStoreItem("Helicopter Shot", "0.99", ProductType.NonConsumable) },
            { StoreItems.ReverseSweepShot, new CoinStoreItem("Reverse Sweep Shot", "0.99", ProductType.NonConsumable) },
            { StoreItems.SpecialShots_SubscribeAll, new CoinStoreItem("All Special Shots", "0.99", ProductType.Subscription) },
            { StoreItems.Tournaments_WorldT20, new CoinStoreItem("World T20", "0.99", ProductType.NonConsumable) },
            { StoreItems.Tournaments_AsiaCup, new CoinStoreItem("Asia Cup", "0.99", ProductType.NonConsumable) },
            { StoreItems.Tournaments_Combo, new CoinStoreItem("Tournaments Combo", "1.49", ProductType.NonConsumable) },
            { StoreItems.Tournaments_SubscribeAll, new CoinStoreItem("All Tournaments", "0.99", ProductType.Subscription) },
            { StoreItems.Stadiums_Colombo, new CoinStoreItem("Colombo Stadium", "0.99", ProductType.NonConsumable) },
            { StoreItems.Stadiums_Galle, new CoinStoreItem("Galle Stadium", "0.99", ProductType.NonConsumable) },
            { StoreItems.Stadiums_SubscribeAll, new CoinStoreItem("All Stadiums", "0.99", ProductType.Subscription) },
            { StoreItems.Bats_Advanced_Bat_1, new CoinStoreItem("Advanced Bat", "0.99", ProductType.NonConsumable) },
            { StoreItems.Bats_SubscribeAll, new CoinStoreItem("All Bats", "0.99", ProductType.Subscription) },
            { StoreItems.Balls_Brown, new CoinStoreItem("Brown Ball", "0.99", ProductType.NonConsumable) },
            { StoreItems.Balls_SubscribeAll, new CoinStoreItem("All Balls", "0.99", ProductType.Subscription) },
        };

        /// <summary>Store ids to show with a "New" label.</summary>
        public List<int> newItemsID = new List<int>();

        /// <summary>
        /// Set only in OnInitialized, after prices are copied in; it also makes later Init calls
        /// return at once.
        /// </summary>
        public bool isItemsInfoLoaded { get; private set; }

        /// <summary>Told of each real-money purchase: the item and whether it was paid.</summary>
        public event Action<StoreItems, bool> OnPurchaseResult;

        /// <summary>
        /// Created by LoadPurchases in Awake; the coin-store ownership methods use it directly, so
        /// they expect Awake to have run.
        /// </summary>
        private List<int> _purchasedIDs;
        /// <summary>
        /// Owned real-money items, also filled by LoadPurchases; it never holds consumables.
        /// </summary>
        private List<StoreItems> _purchasedStoreItems;
        /// <summary>
        /// Kept only in memory: never saved, and emptied by ResetAllItemsUnlockedPerMatch.
        /// </summary>
        private List<int> _itemsUnlockedForOnce = new List<int>();
        /// <summary>
        /// -1 means not yet read; the getter loads the saved id on first use.
        /// </summary>
        private int _equippedBatId = -1;
        private int _equippedBallId = -1;
        /// <summary>
        /// True while a billing initialization is in flight, so repeated Init calls do not start a
        /// second one.
        /// </summary>
        private bool _isInitializing;
        /// <summary>
        /// Null until billing initializes; PurchaseItem cannot start a purchase without it.
        /// </summary>
        private IStoreController _storeController;

        /// <summary>
        /// Setting it equips for this session only; callers save the id under "EquippedBatID"
        /// themselves when the item is really owned.
        /// </summary>
        public int EquippedBatId
        {
            get
            {
                // Read from saved data only on the first get; later gets return the session value,
                // even if the saved id changes meanwhile.
                if (_equippedBatId < 0)
                {
                    _equippedBatId = SaveManager.GetInt(Prefs.equippedBatID, 0);
                }
                return _equippedBatId;
            }
            set { _equippedBatId = value; }
        }

        public int EquippedBallId
        {
            get
            {
                if (_equippedBallId < 0)
                {
                    _equippedBallId = SaveManager.GetInt(Prefs.equippedBallID, 0);
                }
                return _equippedBallId;
            }
            set { _equippedBallId = value; }
        }

        /// <summary>
        /// Order matters: skus must be set before Init registers products with them, and purchases
        /// are loaded before anything asks about ownership.
        /// </summary>
        void Awake()
        {
            DoNotDestroyOnLoad = true;
            foreach (KeyValuePair<StoreItems, CoinStoreItem> item in items)
            {
                // Example: Tournaments_WorldT20 becomes "tournaments_worldt20", and _360Shot
                // becomes "360shot".
                item.Value.androidSkuName = item.Key.ToString().TrimStart('_').ToLowerInvariant();
            }
            LoadPurchases();
            Init();
        }

        /// <summary>
        /// Registers every real-money item with the billing store; prices are refreshed from it
        /// once it answers.
        /// </summary>
        public void Init()
        {
            // OnInitializeFailed clears the in-flight flag, so a later call, for instance from
            // PurchaseItem, tries again.
            if (isItemsInfoLoaded || _isInitializing)
            {
                return;
            }
            _isInitializing = true;
            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (KeyValuePair<StoreItems, CoinStoreItem> item in items)
            {
                builder.AddProduct(item.Value.androidSkuName, item.Value.productType);
            }
            // Returns before the store answers; the result arrives later at OnInitialized or
            // OnInitializeFailed.
            UnityPurchasing.Initialize(this, builder);
        }

        #region coins

        public int GetCoins()
        {
            // Read from saved data on every call; no balance is cached here.
            return SaveManager.GetInt(Prefs.totalCoins, 0);
        }

        public bool HasEnoughCoins(int coins)
        {
            return GetCoins() >= coins;
        }

        /// <summary>
        /// Saved at once, like every change to the wallet, so a killed app keeps it. A negative
        /// amount spends coins; the balance never goes below zero. Rewards passed with
        /// canDouble are doubled once the Coins Doubler is owned.
        /// </summary>
        public void AddCoins(int coins, bool canDouble = false)
        {
            // Only positive rewards are doubled: 50 with canDouble and Coins Doubler owned adds
            // 100, while spending is never doubled.
            if (canDouble && coins > 0 && IsAlreadyPurchased(StoreItems.CoinsDoubler))
            {
                coins *= 2;
            }
            // Clamped at zero: a balance of 30 with AddCoins(-50) saves 0 rather than -20.
            SaveManager.SetInt(Prefs.totalCoins, Mathf.Max(0, GetCoins() + coins));
            PlayerPrefs.Save();
        }

        #endregion

        #region revives and power shots

        public int GetRevivesCount()
        {
            return SaveManager.GetInt(Prefs.revives, 0);
        }

        public void AddRevives(int count)
        {
            // Same clamping as coins: 2 revives with count -3 saves 0.
            SaveManager.SetInt(Prefs.revives, Mathf.Max(0, GetRevivesCount() + count));
            PlayerPrefs.Save();
        }

        public int GetCoinsRequiredToRevive()
        {
            // A fixed price; it is not read from saved data or from the billing store.
            return COINS_REQUIRED_TO_REVIVE;
        }

        public int GetPowerShotsCount()
        {
            return SaveManager.GetInt(Prefs.powerShots, 0);
        }

        public bool IsPowerShotsAvailable()
        {
            return GetPowerShotsCount() > 0;
        }

        public void AddPowerShots(int count)
        {
            SaveManager.SetInt(Prefs.powerShots, Mathf.Max(0, GetPowerShotsCount() + count));
            PlayerPrefs.Save();
        }

        #endregion

        #region store items bought with coins

        public void AddToPurchasedIDsList(int id)
        {
            // Duplicates are ignored without writing; otherwise the list is saved as ids joined
            // with '_', e.g. [3, 7] as "3_7".
            if (_purchasedIDs.Contains(id))
            {
                return;
            }
            _purchasedIDs.Add(id);
            SaveManager.SetString(Prefs.purchasedIds, string.Join("_", _purchasedIDs));
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Owned through its own purchase or the Buy Entire Store item; includeUnlockedForOnce also
        /// counts items unlocked for this match.
        /// </summary>
        public bool IsAlreadyPurchased(int id, bool includeUnlockedForOnce = false)
        {
            // Owning Buy Entire Store makes every coin-store id count as owned, whatever its id.
            if (_purchasedIDs.Contains(id) || IsAlreadyPurchased(StoreItems.BuyEntireStore))
            {
                return true;
            }
            // One-match unlocks count only when the caller passes includeUnlockedForOnce.
            return includeUnlockedForOnce && IsItemUnlockedForcely(id);
        }

        public void UnlockItemForOnce(int id)
        {
            if (!_itemsUnlockedForOnce.Contains(id))
            {
                _itemsUnlockedForOnce.Add(id);
            }
        }

        public bool IsItemUnlockedForcely(int id)
        {
            return _itemsUnlockedForOnce.Contains(id);
        }

        /// <summary>
        /// Ends the one-match unlocks; an equipped item that was only unlocked for once goes back
        /// to the saved choice.
        /// </summary>
        public void ResetAllItemsUnlockedPerMatch()
        {
            // Checked before the list is cleared, since the check reads it. Example: bat 4
            // unlocked for once and equipped, with saved bat 1, reverts to 1.
            if (IsItemUnlockedForcely(EquippedBatId))
            {
                _equippedBatId = SaveManager.GetInt(Prefs.equippedBatID, 0);
            }
            if (IsItemUnlockedForcely(EquippedBallId))
            {
                _equippedBallId = SaveManager.GetInt(Prefs.equippedBallID, 0);
            }
            _itemsUnlockedForOnce.Clear();
        }

        /// <summary>
        /// The custom team pack: every locked player of the team maker becomes free.
        /// </summary>
        public void UnlockAllPlayers()
        {
            // Does nothing when no TeamMaker is loaded; no record of the unlock is kept here.
            TeamMaker maker = FindObjectOfType<TeamMaker>();
            if (maker != null)
            {
                maker.UnlockAllPlayers();
            }
        }

        #endregion

        #region real-money items

        /// <summary>
        /// Owned directly, or through a combo or subscription that includes it.
        /// </summary>
        public bool IsAlreadyPurchased(StoreItems item)
        {
            // None is never owned, so a caller passing an unmapped item gets false.
            if (item == StoreItems.None)
            {
                return false;
            }
            if (_purchasedStoreItems.Contains(item))
            {
                return true;
            }
            // Each case recurses toward a subscription item, which has no case and ends at false
            // unless owned directly, so the recursion always stops. Example: DilscoopShot is owned
            // through SpecialShotsCombo or SpecialShots_SubscribeAll; HelicopterShot and
            // ReverseSweepShot only through the subscription, not the combo. Among these items
            // BuyEntireStore covers only the bat and the ball.
            switch (item)
            {
                case StoreItems.FrontFootShot:
                case StoreItems.DilscoopShot:
                case StoreItems._360Shot:
                    return IsAlreadyPurchased(StoreItems.SpecialShotsCombo) || IsAlreadyPurchased(StoreItems.SpecialShots_SubscribeAll);
                case StoreItems.HelicopterShot:
                case StoreItems.ReverseSweepShot:
                case StoreItems.SpecialShotsCombo:
                    return IsAlreadyPurchased(StoreItems.SpecialShots_SubscribeAll);
                case StoreItems.Tournaments_WorldT20:
                case StoreItems.Tournaments_AsiaCup:
                    return IsAlreadyPurchased(StoreItems.Tournaments_Combo) || IsAlreadyPurchased(StoreItems.Tournaments_SubscribeAll);
                case StoreItems.Tournaments_Combo:
                    return IsAlreadyPurchased(StoreItems.Tournaments_SubscribeAll);
                case StoreItems.Stadiums_Colombo:
                case StoreItems.Stadiums_Galle:
                    return IsAlreadyPurchased(StoreItems.Stadiums_SubscribeAll);
                case StoreItems.Bats_Advanced_Bat_1:
                    return IsAlreadyPurchased(StoreItems.Bats_SubscribeAll) || IsAlreadyPurchased(StoreItems.BuyEntireStore);
                case StoreItems.Balls_Brown:
                    return IsAlreadyPurchased(StoreItems.Balls_SubscribeAll) || IsAlreadyPurchased(StoreItems.BuyEntireStore);
            }
            return false;
        }

        public bool IsRemoveAdsPurchased()
        {
            return IsAlreadyPurchased(StoreItems.RemoveAds);
        }

        /// <summary>
        /// Asks the billing store for the item; the item is granted only when the store reports
        /// it paid.
        /// </summary>
        public void PurchaseItem(StoreItems item)
        {
            // Only catalogue items can be bought; others are logged and produce no
            // OnPurchaseResult.
            if (!items.ContainsKey(item))
            {
                Debug.Log("StoreManager - not a store item : " + item);
                return;
            }
            // Billing not ready: initialization is started for a later attempt and failure is
            // reported at once, so a waiting caller is answered instead of left pending.
            if (_storeController == null)
            {
                Debug.Log("StoreManager - billing is not ready, cannot buy " + item);
                Init();
                if (OnPurchaseResult != null)
                {
                    OnPurchaseResult(item, false);
                }
                return;
            }
            // The outcome arrives later through ProcessPurchase or OnPurchaseFailed.
            _storeController.InitiatePurchase(items[item].androidSkuName);
        }

        /// <summary>
        /// Grants a paid item, found by its sku or, when the sku is empty, by item. showMessage
        /// tells the player about it.
        /// </summary>
        public void OnConsumePurchaseSuccessEvent(string productId, bool showMessage, StoreItems item = StoreItems.None)
        {
            // A non-empty productId takes precedence: the item argument is then overwritten by the
            // sku lookup, even if that finds nothing.
            if (!string.IsNullOrEmpty(productId))
            {
                item = GetItemBySku(productId);
            }
            // Unknown skus are logged and grant nothing.
            if (item == StoreItems.None || !items.ContainsKey(item))
            {
                Debug.Log("StoreManager - purchase of an unknown item : " + productId);
                return;
            }

            CoinStoreItem storeItem = items[item];
            switch (item)
            {
                case StoreItems.AlphaPack:
                case StoreItems.JumboPack:
                case StoreItems.MammothPack:
                case StoreItems.ColossalPack:
                case StoreItems.UmpteenPack:
                    // The pack amount is added with canDouble false, so Coins Doubler never
                    // doubles bought coins: JumboPack adds 5000.
                    AddCoins(storeItem.amount, false);
                    break;
                case StoreItems.NovicePack:
                case StoreItems.MasterPack:
                case StoreItems.LegendPack:
                    AddRevives(storeItem.amount);
                    break;
            }

            // Consumables are never recorded, so they can be bought and granted again; other types
            // are recorded once by name.
            if (storeItem.productType != ProductType.Consumable && !_purchasedStoreItems.Contains(item))
            {
                _purchasedStoreItems.Add(item);
                SaveManager.SetString(PURCHASED_STORE_ITEMS_KEY, string.Join(",", _purchasedStoreItems));
                PlayerPrefs.Save();
                // The store screen, where there is one, shows the item owned at once.
                if (Store.GetInstance() != null)
                {
                    Store.GetInstance().RefreshInappItemsAfterPurchase();
                }
            }

            // Skipped when no popup manager exists, though the purchase is still granted and
            // saved.
            if (showMessage && UIPopUpManager.Instance != null)
            {
                UIPopUpManager.Instance.ShowPopup(Locale.SUCCESS, storeItem.name.ToUpper() + " " + Locale.PURCHASED);
            }
        }

        #endregion

        #region billing store answers

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            // Stored first so PurchaseItem can start purchases from now on.
            _storeController = controller;
            _isInitializing = false;
            foreach (KeyValuePair<StoreItems, CoinStoreItem> item in items)
            {
                Product product = controller.products.WithID(item.Value.androidSkuName);
                // Products the store does not know keep their default price and USD code; empty
                // store values never overwrite them.
                if (product == null)
                {
                    continue;
                }
                if (!string.IsNullOrEmpty(product.metadata.localizedPriceString))
                {
                    item.Value.price = product.metadata.localizedPriceString;
                }
                if (!string.IsNullOrEmpty(product.metadata.isoCurrencyCode))
                {
                    item.Value.priceCurrencyCode = product.metadata.isoCurrencyCode;
                }
            }
            isItemsInfoLoaded = true;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // Clearing the flag lets a later Init retry; isItemsInfoLoaded stays false.
            _isInitializing = false;
            Debug.Log("StoreManager - billing init failed : " + error);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            // Granted before listeners hear of it, so a listener already sees updated balances and
            // ownership. Returning Complete tells Unity IAP the transaction is finished and need
            // not be delivered again.
            OnConsumePurchaseSuccessEvent(e.purchasedProduct.definition.id, true);
            if (OnPurchaseResult != null)
            {
                // An unknown sku reaches listeners as None with true.
                OnPurchaseResult(GetItemBySku(e.purchasedProduct.definition.id), true);
            }
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            Debug.Log("StoreManager - purchase failed : " + (product != null ? product.definition.id : string.Empty) + " " + reason);
            // A null product is only logged; listeners are told nothing.
            if (OnPurchaseResult != null && product != null)
            {
                OnPurchaseResult(GetItemBySku(product.definition.id), false);
            }
        }

        #endregion

        /// <summary>
        /// Linear search of the catalogue; returns None for an unknown or null sku.
        /// </summary>
        private StoreItems GetItemBySku(string sku)
        {
            foreach (KeyValuePair<StoreItems, CoinStoreItem> item in items)
            {
                if (item.Value.androidSkuName == sku)
                {
                    return item.Key;
                }
            }
            return StoreItems.None;
        }

        private void LoadPurchases()
        {
            _purchasedIDs = new List<int>();
            // Bad entries are skipped and duplicates dropped: "3_x_3_7" loads as [3, 7], and empty
            // data gives an empty list.
            foreach (string id in SaveManager.GetString(Prefs.purchasedIds, string.Empty).Split(new[] { '_' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int value;
                if (int.TryParse(id, out value) && !_purchasedIDs.Contains(value))
                {
                    _purchasedIDs.Add(value);
                }
            }

            _purchasedStoreItems = new List<StoreItems>();
            foreach (string name in SaveManager.GetString(PURCHASED_STORE_ITEMS_KEY, string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                StoreItems item;
                // Names matching no enum member are skipped rather than failing the load.
                if (Enum.TryParse(name, out item) && !_purchasedStoreItems.Contains(item))
                {
                    _purchasedStoreItems.Add(item);
                }
            }
        }
    }
}
