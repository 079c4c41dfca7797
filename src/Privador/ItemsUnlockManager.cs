/*
 * Tracks which items of each content pack the player has unlocked, saving each pack under its own
 * PlayerPrefs key as item indexes joined with '_'. Each pack class is a lazily created single
 * instance whose base reads the saved list afresh on every query or change. A pack may also count
 * an item as unlocked when its mapped real-money item is owned through StoreManager. The GetorSet
 * methods are the reward entry points: they unlock when asked to set, then answer by reading the
 * state back. Rewarded players are kept outside the packs, by the team maker when one is loaded,
 * else in their saved list directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Privador
{
    /// <summary>
    /// Game content unlocked with coins, rewards or a store purchase: overs, stadiums, tournaments
    /// and challenge-mode players, each pack saved as its list of unlocked item indexes.
    /// </summary>
    public class ItemsUnlockManager
    {
        private static ItemsUnlockManager _instance;

        public static ItemsUnlockManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ItemsUnlockManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Items of one pack. Index 0 (NONE) is always unlocked.
        /// </summary>
        public abstract class ItemsPack
        {
            /// <summary>
            /// Each subclass passes its own key, so packs keep separate saved lists.
            /// </summary>
            private readonly string _prefsKey;
            /// <summary>
            /// A working copy only: it is refilled from the saved string at the start of every
            /// public call and is not the source of truth.
            /// </summary>
            private readonly List<int> _unlockedItems = new List<int>();

            protected ItemsPack(string prefsKey)
            {
                _prefsKey = prefsKey;
            }

            // The pack object lives as long as the process, while the saved data can change under it (a start on
            // other saved data), so the list is read from the saved data on each use.
            private void LoadUnlockedItems()
            {
                // Cleared first because the same list object is reused; without it, entries
                // removed from the saved data would linger.
                _unlockedItems.Clear();
                // Empty or missing data gives an empty list. Example: "2_x_2_5" yields [2, 5], the
                // non-number skipped and the repeat dropped.
                foreach (string item in PlayerPrefs.GetString(_prefsKey, string.Empty).Split(new[] { '_' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int index;
                    if (int.TryParse(item, out index) && !_unlockedItems.Contains(index))
                    {
                        _unlockedItems.Add(index);
                    }
                }
            }

            /// <summary>
            /// An item also counts as unlocked when its store item has been bought.
            /// </summary>
            public bool ItemUnlockedStatus(int item)
            {
                LoadUnlockedItems();
                // Index 0 needs no saved entry, and a saved entry answers before any store lookup.
                if (item == 0 || _unlockedItems.Contains(item))
                {
                    return true;
                }
                // Fallback for items never saved: the pack's mapping gives a store item, and
                // ownership there, bundles and subscriptions included, counts. Example: Galle
                // absent from the stadium list but Stadiums_SubscribeAll owned gives true.
                StoreManager.StoreItems storeItem = StoreItemOf(item);
                return storeItem != StoreManager.StoreItems.None && SingleTon<StoreManager>.Instance.IsAlreadyPurchased(storeItem);
            }

            /// <summary>
            /// The default of None means the base never asks the store; only packs that override
            /// this look beyond their saved list.
            /// </summary>
            protected virtual StoreManager.StoreItems StoreItemOf(int item)
            {
                return StoreManager.StoreItems.None;
            }

            /// <summary>
            /// Locking an item only removes its saved entry; an item still owned through the store
            /// keeps answering true in ItemUnlockedStatus.
            /// </summary>
            public void SaveUnlockedItem(int item, bool unlocked)
            {
                LoadUnlockedItems();
                // Nothing is written when the saved state already matches, for example when
                // unlocking an index already in the list.
                if (unlocked == _unlockedItems.Contains(item))
                {
                    return;
                }
                if (unlocked)
                {
                    _unlockedItems.Add(item);
                }
                else
                {
                    _unlockedItems.Remove(item);
                }
                // Saved back in list order with new items at the end: [3, 5] plus 1 is stored as
                // "3_5_1"; Save flushes it to disk at once.
                PlayerPrefs.SetString(_prefsKey, string.Join("_", _unlockedItems));
                PlayerPrefs.Save();
            }
        }

        public class OversPack : ItemsPack
        {
            public enum OverPackEnum
            {
                NONE,
                /// <summary>
                /// Alias with the same value 0, so None and NONE name the same entry.
                /// </summary>
                None = NONE,
                TwoOvers,
                ThreeOvers,
                FiveOvers,
                TenOvers,
                TwentyOvers,
                ThirtyOvers,
                FiftyOvers,
            }

            private static OversPack _instance;

            public static OversPack Instance
            {
                get { return _instance ?? (_instance = new OversPack()); }
            }

            private OversPack() : base("OversPack@Unlocked")
            {
            }
        }

        public class StadiumPack : ItemsPack
        {
            public enum StadiumPackEnum
            {
                NONE,
                Colombo,
                Galle,
            }

            private static StadiumPack _instance;

            public static StadiumPack Instance
            {
                get { return _instance ?? (_instance = new StadiumPack()); }
            }

            private StadiumPack() : base("StadiumPack@Unlocked")
            {
            }

            /// <summary>
            /// Colombo and Galle map to their store items; any other index maps to None and depends
            /// on the saved list alone.
            /// </summary>
            protected override StoreManager.StoreItems StoreItemOf(int item)
            {
                switch ((StadiumPackEnum)item)
                {
                    case StadiumPackEnum.Colombo:
                        return StoreManager.StoreItems.Stadiums_Colombo;
                    case StadiumPackEnum.Galle:
                        return StoreManager.StoreItems.Stadiums_Galle;
                }
                return StoreManager.StoreItems.None;
            }
        }

        public class TournamentsPack : ItemsPack
        {
            public enum TournamentsPackenum
            {
                NONE,
                WorldCup,
                WorldT20,
                AsiaCup,
                IPL,
                BigBash,
            }

            private static TournamentsPack _instance;

            public static TournamentsPack Instance
            {
                get { return _instance ?? (_instance = new TournamentsPack()); }
            }

            private TournamentsPack() : base("TournamentsPack@Unlocked")
            {
            }

            /// <summary>
            /// Only WorldT20 and AsiaCup have store items; WorldCup, IPL and BigBash can be
            /// unlocked only through the saved list.
            /// </summary>
            protected override StoreManager.StoreItems StoreItemOf(int item)
            {
                switch ((TournamentsPackenum)item)
                {
                    case TournamentsPackenum.WorldT20:
                        return StoreManager.StoreItems.Tournaments_WorldT20;
                    case TournamentsPackenum.AsiaCup:
                        return StoreManager.StoreItems.Tournaments_AsiaCup;
                }
                return StoreManager.StoreItems.None;
            }
        }

        public class ChallengeModePlayersPack : ItemsPack
        {
            public enum ChallengeModePlayersPackenum
            {
                NONE,
                DanushkaGunathilaka,
                DineshChandimal,
                DushmanthaChameera,
                KumarSangakkara,
                KusalMendis,
                RanganaHerath,
                ThisaraPerera,
            }

            private static ChallengeModePlayersPack _instance;

            public static ChallengeModePlayersPack Instance
            {
                get { return _instance ?? (_instance = new ChallengeModePlayersPack()); }
            }

            /// <summary>
            /// No StoreItemOf override, so these players are unlocked only through this pack's
            /// saved list.
            /// </summary>
            private ChallengeModePlayersPack() : base("ChallengeModePlayersPack@Unlocked")
            {
            }
        }

        /// <summary>
        /// With isGet, tells whether the rewarded overs item is already unlocked; otherwise
        /// unlocks it.
        /// </summary>
        public bool GetorSet_RewardedOversPack(bool isGet, OversPack.OverPackEnum item)
        {
            // The set path saves first and still reads back, so the return value reflects what was
            // saved rather than the request.
            if (!isGet)
            {
                OversPack.Instance.SaveUnlockedItem((int)item, true);
            }
            return OversPack.Instance.ItemUnlockedStatus((int)item);
        }

        /// <summary>
        /// As GetorSet_RewardedOversPack, for a stadium named by its store item.
        /// </summary>
        public bool GetorSet_RewardedStadiumPack(bool isGet, StoreManager.StoreItems item)
        {
            StadiumPack.StadiumPackEnum stadium;
            // Store items are translated to stadium indexes; anything that is not a single
            // stadium, Stadiums_SubscribeAll included, is logged and returns false without saving,
            // for both get and set.
            switch (item)
            {
                case StoreManager.StoreItems.Stadiums_Colombo:
                    stadium = StadiumPack.StadiumPackEnum.Colombo;
                    break;
                case StoreManager.StoreItems.Stadiums_Galle:
                    stadium = StadiumPack.StadiumPackEnum.Galle;
                    break;
                default:
                    Debug.LogError("[ItemsUnlockManager] - not a stadium : " + item);
                    return false;
            }
            if (!isGet)
            {
                StadiumPack.Instance.SaveUnlockedItem((int)stadium, true);
            }
            return StadiumPack.Instance.ItemUnlockedStatus((int)stadium);
        }

        /// <summary>
        /// As GetorSet_RewardedOversPack, for a custom-team player; the team maker keeps the
        /// unlocked players.
        /// </summary>
        public bool GetorSet_RewardedPlayer(bool isGet, int playerId)
        {
            // When a TeamMaker object is loaded it both records and answers, and this method then
            // touches no saved data itself.
            TeamMaker maker = UnityEngine.Object.FindObjectOfType<TeamMaker>();
            if (maker != null)
            {
                if (!isGet)
                {
                    maker.OnPlayerUnlocked(playerId);
                }
                return maker.IsPlayerUnlocked(playerId);
            }

            // Same saved list the team maker reads: unlocked player ids joined with '_'.
            const string unlockedPlayersKey = "S@vedPl@yersL!$t";
            // Ids are compared as text: saved "3_12" with playerId 12 gives true, and unlocking 5
            // saves "3_12_5". A repeat unlock writes nothing.
            List<string> players = new List<string>(PlayerPrefs.GetString(unlockedPlayersKey, string.Empty).Split(new[] { '_' }, StringSplitOptions.RemoveEmptyEntries));
            string id = playerId.ToString();
            if (!isGet && !players.Contains(id))
            {
                players.Add(id);
                PlayerPrefs.SetString(unlockedPlayersKey, string.Join("_", players));
                PlayerPrefs.Save();
            }
            return players.Contains(id);
        }
    }
}
