/*
 * Picks and grants one reward per day from a JSON day table in DailyRewardInfo, keeping progress
 * in PlayerPrefs. Init compares the server launch time with the stored stamp of the last claim. If
 * a day has passed, or nothing was ever claimed, LoadDailyRewardsData takes the entry for the next
 * day index, wrapped into a 28-day cycle. It copies the alternative fields instead when
 * IsCurrentRewardItemLocked returns true, and it lists the reward types before and after that day.
 * ClaimDailyReward stores the day index and the stamp, then hands the reward to StoreManager or
 * ItemsUnlockManager, so a load must have built todayReward first.
 */
using System;
using System.Collections.Generic;
using Privador;
using Privador.UI;
using Privador.UI.UIEnums;
using SimpleJSON;
using UnityEngine;

public class DailyRewardManager : SingleTon<DailyRewardManager> {

    /// <summary>
    /// PlayerPrefs key for the last claimed day count, which is never wrapped; GetCurrentDayIndex
    /// adds one to it.
    /// </summary>
    private string PlayerPref_lastDay = "DailyR3ward";
    /// <summary>
    /// PlayerPrefs key for the server launch time of the last claim, written and parsed in one
    /// fixed invariant-culture pattern.
    /// </summary>
    private string PlayerPref_lastTimeStamp = "DailyR3wardTimeSt@mp";

    public enum DailyRewardType
    {
        Null,
        Coins,
        OverPack,
        Stadium,
        Player
    }

    public List<DailyRewardType> MegaRewards = new List<DailyRewardType>{DailyRewardType.OverPack, DailyRewardType.Stadium, DailyRewardType.Player};

    public JSONNode DailyRewardInfo;
    /// <summary>
    /// Number of day entries per cycle; the upcoming-days loop reads entries up to index 27, so the
    /// JSON array needs at least 28 entries.
    /// </summary>
    private int cycleLength = 28;
    private DailyRewardItemTemplate todayReward;
    private Dictionary<string, string> currentCycleSummary;

    private List<DailyRewardType> previousDaysRewardType;
    private List<DailyRewardType> upcomingDaysRewardType;

    /// <summary>
    /// The two arrays line up position by position, so DailyRewardItemTemplate maps each main name
    /// and its alternative name to the same field.
    /// </summary>
    string[] rewardNodes      = new string[] {"Day", "RewardType", "RewardItem", "RewardDisplayName", "Desc"};
    string[] alternativeNodes = new string[] {"Day", "AlternativeType", "AlterRewardItem", "AlterDisplayName", "AlterDesc"};

    /// <summary>
    /// Set true by a completed load, or by Init when no reward is due; an empty JSON leaves it
    /// unchanged.
    /// </summary>
    public bool IsInitialized { get; private set; }
    /// <summary>
    /// Starts false in Awake; Init sets it true whenever it does not navigate to the DailyRewards
    /// screen.
    /// </summary>
    public bool IsRewardsScreenDisplayed { get; set; }
    public DailyRewardItemTemplate GetTodayReward
    {
        get { return todayReward; }
    }
    public Dictionary<string, string> GetCurrentCycleSummary
    {
        get { return currentCycleSummary; }
    }
    public List<DailyRewardType> GetPreviousDaysRewardTypes
    {
        get { return previousDaysRewardType; }
    }
    public List<DailyRewardType> GetUpcomingDaysRewardTypes
    {
        get { return upcomingDaysRewardType; }
    }

    void Awake()
    {
        // The singleton persists across scene loads, so claim state and loaded data survive scene
        // changes.
        SingleTon<DailyRewardManager>.DoNotDestroyOnLoad = true;
        IsRewardsScreenDisplayed = false;
    }

    /// <summary>
    /// Fills todayReward and both type lists for the current wrapped day; with an empty
    /// DailyRewardInfo it logs, returns and leaves IsInitialized as it was.
    /// </summary>
    void LoadDailyRewardsData()
    {
        JSONNode json = DailyRewardInfo;
        if (json.Count == 0)
        {
            Debug.LogError("[DailyRewardManager] - Data is Empty for Loading");
            return;
        }
        // The index is the stored count plus one, for example 30 after 29 claims, and is wrapped
        // below.
        int currentDayIndex = GetCurrentDayIndex();

        string cycleSummary = string.Empty;
        // Example: day 29 gives 28 / 28 = 1 set; day 28 still gives 0. Day 29 then reads day 1.
        int noOfSets        = (currentDayIndex - 1) / cycleLength;
        // Example: day 57 gives (57 - 1) / 28 = 2 sets, so 57 - 56 = index 1.
        currentDayIndex    -= noOfSets * cycleLength;

        Dictionary<string, string> _todayReward = new Dictionary<string, string>();

        string[] nodes;
        string noValuesFoundNodes = string.Empty;

        // JSON arrays are zero-based, so day index 1 reads entry 0.
        JSONNode j = json[currentDayIndex - 1];
        // The main type and item decide which field set gets copied, even when the alternative set
        // is then used.
        bool _isCurrentRewardItemLocked = IsCurrentRewardItemLocked(GetRewardType(j["RewardType"]), j["RewardItem"]);
        if (_isCurrentRewardItemLocked)
        {
            nodes = alternativeNodes;
        }
        else
        {
            nodes = rewardNodes;
        }

        for (int i = 0; i < nodes.Length; i++)
        {
            if (!string.IsNullOrEmpty(nodes[i]))
            {
                // Each name is read as a string from the day entry; Add would throw on a repeated
                // key, and the names in each array are distinct.
                _todayReward.Add(nodes[i], j[nodes[i]]);
            }
            else
            {
                noValuesFoundNodes = nodes[i] + ",";
            }
        }

        if (!string.IsNullOrEmpty(noValuesFoundNodes))
        {
            noValuesFoundNodes = noValuesFoundNodes.TrimEnd(',');
            Debug.LogError("[DailyRewardManager] - Empty nodes found : " + noValuesFoundNodes);
        }
        else
        {
            // When empty names are reported, todayReward keeps whatever value it held before.
            todayReward = new DailyRewardItemTemplate(_todayReward);
        }

        // Entries before today in the wrapped cycle; for index 5 these are entries 0 to 3.
        previousDaysRewardType = new List<DailyRewardType>();
        for (int i = 0; i < currentDayIndex - 1; i++)
        {
            JSONNode jn = json[i];
            string typeOfRewardItem = jn["RewardType"];
            previousDaysRewardType.Add(GetRewardType(typeOfRewardItem));
        }

        upcomingDaysRewardType = new List<DailyRewardType>();
        // Starts with the entry after today; for index 5 it reads entries 5 to 27, which is 23
        // types, and for index 28 the list stays empty.
        for (int i = (currentDayIndex - 1) + 1; i < cycleLength; i++)
        {
            JSONNode jn = json[i];
            string typeOfRewardItem = jn["RewardType"];
            upcomingDaysRewardType.Add(GetRewardType(typeOfRewardItem));
        }

        IsInitialized = true;
    }

    /// <summary>
    /// Must run after ServerTimerInfo holds the launch time. It opens the DailyRewards screen only
    /// when a reward loaded and the main menu is current; otherwise it flags the screen as
    /// displayed.
    /// </summary>
    public void Init()
    {
        // The null check guards the Value read in IsOneDayCompleted; without a server time, no
        // reward is offered on this launch.
        if(ServerTimerInfo.Instance.ServerDateTimeAtLaunch != null && IsOneDayCompleted())
        {
            LoadDailyRewardsData();

            if (IsInitialized && UIScreenManager.Instance.currentScreen == UIScreenID.MainMenu)
            {
                UIScreenManager.Instance.GoToScreen(UIScreenID.DailyRewards, true);
            }
            else
            {
                IsRewardsScreenDisplayed = true;
            }

        }
        else
        {
            // No reward is due, so both flags are set as if the screen was already handled.
            IsInitialized = true;
            IsRewardsScreenDisplayed = true;
        }
    }

    /// <summary>
    /// Progress is stored before the grant, so if a grant throws (int.Parse or Enum.Parse on a bad
    /// item) the day still counts as claimed. todayReward must be non-null.
    /// </summary>
    public void ClaimDailyReward()
    {
        PlayerPrefs.SetInt(PlayerPref_lastDay, GetCurrentDayIndex());
        // The stamp is the server launch time, not the moment of the claim, so the next day is
        // counted from launch.
        PlayerPrefs.SetString(PlayerPref_lastTimeStamp, ServerTimerInfo.Instance.ServerDateTimeAtLaunch.Value.ToString("M/d/yyyy H:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture));

        if (todayReward.rewardType == DailyRewardType.Coins)
        {
            StoreManager.Instance.AddCoins(int.Parse(todayReward.rewardItem), false);
        }
        else if (todayReward.rewardType == DailyRewardType.OverPack)
        {
            ItemsUnlockManager.Instance.GetorSet_RewardedOversPack(false, (ItemsUnlockManager.OversPack.OverPackEnum)Enum.Parse(typeof(ItemsUnlockManager.OversPack.OverPackEnum), todayReward.rewardItem));

        }
        else if (todayReward.rewardType == DailyRewardType.Stadium)
        {
            ItemsUnlockManager.Instance.GetorSet_RewardedStadiumPack(false, (StoreManager.StoreItems)Enum.Parse(typeof(StoreManager.StoreItems), todayReward.rewardItem));
        }
        else if (todayReward.rewardType == DailyRewardType.Player)
        {
            int playerId = -1;
            if (int.TryParse(todayReward.rewardItem, out playerId))
            {
                ItemsUnlockManager.Instance.GetorSet_RewardedPlayer(false, playerId);
            }
            else
            {
                Debug.LogError("[DailyRewardManager] - Rewarded PlayerId, " + todayReward.rewardItem + " is failed to convert into integer");
            }
        }
    }

    /// <summary>
    /// Matching is by case-sensitive substring, tested in this fixed order, so a string containing
    /// both COINS and PLAYER maps to Coins; when nothing matches, it logs and returns Null.
    /// </summary>
    public DailyRewardType GetRewardType(string str)
    {
        if (str.Contains("COINS"))
        {
            return DailyRewardType.Coins;
        }
        else if (str.Contains("OVERPACK"))
        {
            return DailyRewardType.OverPack;
        }
        else if (str.Contains("STADIUM"))
        {
            return DailyRewardType.Stadium;
        }
        else if (str.Contains("PLAYER"))
        {
            return DailyRewardType.Player;
        }
        else
        {
            Debug.LogError("[DailyRewardManager] - Unknown Reward Type found, " + str);
            return DailyRewardType.Null;
        }
    }

    /// <summary>
    /// Returns 1 when nothing has been stored yet.
    /// </summary>
    int GetCurrentDayIndex()
    {
        int x = -1;
        x = PlayerPrefs.GetInt(PlayerPref_lastDay, 0);
        return x + 1;
    }

    /// <summary>
    /// Coins always give false. Packs, stadiums and players ask ItemsUnlockManager, with true as
    /// the first argument. A player id that does not parse gives false, and Null logs and gives
    /// false. Enum.Parse throws on an unknown item name.
    /// </summary>
    bool IsCurrentRewardItemLocked(DailyRewardType rewardType, string rewardItm)
    {
        bool _isLocked = false;
        switch (rewardType)
        {
            case DailyRewardType.Coins:
                _isLocked = false;
                break;

            case DailyRewardType.OverPack:
                _isLocked = ItemsUnlockManager.Instance.GetorSet_RewardedOversPack(true, (ItemsUnlockManager.OversPack.OverPackEnum)Enum.Parse(typeof(ItemsUnlockManager.OversPack.OverPackEnum), rewardItm));
                break;

            case DailyRewardType.Stadium:
                _isLocked = ItemsUnlockManager.Instance.GetorSet_RewardedStadiumPack(true, (StoreManager.StoreItems)Enum.Parse(typeof(StoreManager.StoreItems), rewardItm));
                break;

            case DailyRewardType.Player:
                int playerId = -1;
                if (int.TryParse(rewardItm, out playerId))
                {
                    _isLocked = ItemsUnlockManager.Instance.GetorSet_RewardedPlayer(true, playerId);
                }
                else
                {
                    Debug.LogError("[DailyRewardManager] - (*) Rewarded PlayerId, " + rewardItm + " is failed to convert into integer");
                    _isLocked = false;
                }
                break;

            default:
                Debug.LogError("[DailyRewardManager] - CurrentRewardType item is not found");
                break;
        }
        return _isLocked;
    }

    /// <summary>
    /// True when no stamp is stored, or when the stored stamp is at least one whole day older than
    /// the current launch time.
    /// </summary>
    bool IsOneDayCompleted()
    {
        bool isOneDayComplted = false;

        string _prevTimeStamp = PlayerPrefs.GetString(PlayerPref_lastTimeStamp, "FirstTime");
        string _currTimeStamp = ServerTimerInfo.Instance.ServerDateTimeAtLaunch.Value.ToString("M/d/yyyy H:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture);

        if (_prevTimeStamp.Contains("FirstTime"))
        {
            isOneDayComplted = true;
        }
        else
        {
            // Both stamps are written and read in this one pattern with the invariant culture, so
            // they parse on any device culture; a stamp in another pattern makes ParseExact throw.
            DateTime previousTimeStamp = DateTime.ParseExact(_prevTimeStamp, "M/d/yyyy H:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture);
            DateTime currentTimeStamp = DateTime.ParseExact(_currTimeStamp, "M/d/yyyy H:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture);

            TimeSpan spanTime = (currentTimeStamp.Subtract(previousTimeStamp));
            // TimeSpan.Days truncates, so 23h59m gives 0 and stays false; a stored stamp later
            // than the current one gives a negative span and also stays false.
            if (spanTime.Days > 0)
            {
                isOneDayComplted = true;
            }
        }
        return isOneDayComplted;
    }

    /// <summary>
    /// Parses "key#value" pairs separated by ';', for example "a#1;b#2" into {a:1, b:2}. The
    /// dictionary is reset even for empty input. A segment without '#', including one left by a
    /// trailing ';', makes temp[1] throw, and a repeated key makes Add throw.
    /// </summary>
    void SetCurrentCycleSummary(string summary)
    {
        currentCycleSummary = new Dictionary<string, string>();
        if (string.IsNullOrEmpty(summary))
        {
            Debug.LogError("[DailyRewardManager] - current cycle summary data is empty");
            return;
        }

        string[] tempStr = summary.Split(';');
        for (int i = 0; i < tempStr.Length; i++)
        {
            string[] temp = tempStr[i].Split('#');
            currentCycleSummary.Add(temp[0], temp[1]);
        }
    }

    /// <summary>
    /// Holds one day's reward. Either the main or the alternative key names fill the same fields;
    /// missing keys leave defaults, a non-numeric Day makes int.Parse throw, and GetRewardType
    /// needs the manager singleton to exist.
    /// </summary>
    public class DailyRewardItemTemplate
    {
        public int day;
        public DailyRewardType rewardType;
        public string rewardItem;
        public string rewardDisplayName;
        public string rewardDesc;

        public DailyRewardItemTemplate(Dictionary<string, string> rewardData)
        {
            foreach (string key in rewardData.Keys)
            {
                switch (key)
                {
                    case "Day":
                        day = int.Parse(rewardData[key]);
                        break;

                    case "RewardType":
                    case "AlternativeType":
                        rewardType = SingleTon<DailyRewardManager>.Instance.GetRewardType(rewardData[key]);
                        break;

                    case "RewardItem":
                    case "AlterRewardItem":
                        rewardItem = rewardData[key];
                        break;

                    case "RewardDisplayName":
                    case "AlterDisplayName":
                        rewardDisplayName = rewardData[key];
                        break;

                    case "Desc":
                    case "AlterDesc":
                        rewardDesc = rewardData[key];
                        break;

                    default:
                        Debug.LogError("[DailyRewardManager] - Unknown variable passed, " + key);
                        break;
                }
            }
        }
    }
}
