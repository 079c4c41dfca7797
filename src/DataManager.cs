/*
 * Loads the game's JSON data and player records at startup, then answers lookups for players,
 * teams, tournament team lists and store items. Awake runs InitializeData, which reads each data
 * file from the persistent data folder or falls back to Resources, and hands each parsed root to
 * GameManager, DailyRewardManager, DailyTaskManager or this class's own fields. Player lookups
 * read GameManager.PlayerProperties for the WorldCup and Srilanka game types, and the
 * scriptable-object dictionary otherwise. Team lookups combine GameManager.TeamInfo with two
 * PlayerPrefs-backed stores: the per-nation squad order and the 15-slot custom team. Those stores
 * must be loaded before they are read, and saved explicitly after they are changed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using SimpleJSON;
using UnityEngine;
using Privador;
using Privador.GameConsts.Enums;
using static WorldCup;

public class DataManager : SingleTon<DataManager>
{
    #region Challenges

    /// <summary>
    /// Set only at the end of InitializeData, after every fetch has run, whether or not each file
    /// actually had data.
    /// </summary>
    private bool _isLoadingDataCompleted;
    /// <summary>
    /// These public JSON roots are written by FetchData through the singleton instance; each stays
    /// null until its data type is fetched with a non-empty root.
    /// </summary>
    public JSONNode _challengeModePlayers_Data;
    public JSONNode dominatorModeCategory;
    public JSONNode dominatorModeChallenges;
    public JSONNode iplChallenges;
    public JSONNode superSixesChallenges;


    /// <summary>
    /// Derived from the leading text of a player's Condition column by SetPlayerCondition.
    /// </summary>
    public enum PlayerCondition
    {
        FREE = 0,
        VIDEO = 1,
        CHALLENGE = 2,
        BUY = 3
    }

    #endregion Challenges

    #region Properties

    public bool IsLoadingDataCompleted { get { return _isLoadingDataCompleted; } }

    #endregion Properties

    #region MemberVariables

    /// <summary>
    /// Used only when the game type is neither WorldCup nor Srilanka; filled from the scriptable
    /// object by FetchData(string, DataType) and null before that.
    /// </summary>
    private Dictionary<int, PlayerData> playerDataRecords;

    /// <summary>
    /// Serves both as a Resources path and as a suffix under the persistent data folder, which is
    /// what lets FetchData strip the persistent prefix and retry from Resources.
    /// </summary>
    private string _resourceFolderPath = "GameData/";
    /// <summary>
    /// Empty until InitializeData sets it once to persistentDataPath plus a slash; FetchData's
    /// fallback removes exactly this prefix.
    /// </summary>
    private string _applicationPath = string.Empty;

    public class StoreData
    {
        public string name = string.Empty;
        public string Imagename = string.Empty;
        public string Description = string.Empty;
        public string ShortDescription = string.Empty;
        public StoreITemType ItemType;
        public BatSkillType BatSkillType;
        public BallSkillType BallSkillType;
        public int EffectVal = 0;
        public int CoinCost = 0;
        public bool Purchasable = false;
        public string ProductId = string.Empty;

        /// <summary>
        /// Builds a new StoreData from the StoreInfo entry keyed by the id's text, returning null
        /// when StoreInfo is not loaded or the entry's text is empty.
        /// </summary>
        public static StoreData StoreDataParse(int id)
        {
            if (SingleTon<GameManager>.Instance.StoreInfo == null)
                return null;

            JSONNode data = SingleTon<GameManager>.Instance.StoreInfo[id.ToString()];
            if (string.IsNullOrEmpty(data.ToString()))
                return null;
            StoreData value = new StoreData();
            value.name = (string)data["ItemName"];
            value.Imagename = (string)data["ImageName"];
            value.Description = (string)data["Description"];
            value.ShortDescription = (string)data["ShortDescription"];
            // Only the text before the first underscore of ItemType decides the type; see
            // GetStoreItemType.
            value.ItemType = SingleTon<DataManager>.Instance.GetStoreItemType((string)data["ItemType"]);
            // SubType is read only for BAT and BALL items; every other type leaves both skill
            // fields at their enum defaults.
            if (value.ItemType == StoreITemType.BAT)
                value.BatSkillType = data["SubType"] != null ? SingleTon<DataManager>.Instance.GetBatSkill((string)data["SubType"]) : BatSkillType.None;
            else if (value.ItemType == StoreITemType.BALL)
                value.BallSkillType = data["SubType"] != null ? SingleTon<DataManager>.Instance.GetBallSkill((string)data["SubType"]) : BallSkillType.None;
            value.EffectVal = data["EffectVal"].AsInt;
            value.CoinCost = data["CoinCost"].AsInt;
            // True only when the text contains "YES", so "YES" gives true and "NO" or an empty
            // value gives false.
            value.Purchasable = SingleTon<DataManager>.Instance.buybuttonState((string)data["Purchasable"]);
            // Without a ProductID entry, ProductId keeps its empty default.
            if (data["ProductID"] != null)
                value.ProductId = (string)data["ProductID"];
            return value;
        }
    }

    /// <summary>
    /// Serializable so that Unity can store instances in the scriptable object's playerData_Array,
    /// which FetchData(string, DataType) copies into playerDataRecords.
    /// </summary>
    [Serializable]
    public class PlayerData
    {
        public string name = string.Empty;
        public string hindiName = string.Empty;
        public int ID;
        public global::Privador.GameConsts.Enums.Nation nation;
        public PlayerType playerType;
        public BattingStyle battingStyle;
        public BowlingStyle bowlingStyle;
        public float battingParam1;
        public float battingParam2;
        public float battingParam3;
        public float bowlingParam1;
        public float bowlingParam2;
        public float bowlingParam3;
        public int jersyNo;
        public int amount;
        public PlayerCondition condition;

        /// <summary>
        /// For WorldCup and Srilanka, parses a fresh record from the PlayerProperties JSON on every
        /// call, so edits to the returned object are not kept. Other game types return the shared
        /// record from playerDataRecords.
        /// </summary>
        public static PlayerData GetPlayerData(int id)
        {
            if (SingleTon<GameManager>.Instance.ProjectSettings.gameType == ProjectConfiguration.GameType.WorldCup || SingleTon<GameManager>.Instance.ProjectSettings.gameType == ProjectConfiguration.GameType.Srilanka)
            {
                if (SingleTon<GameManager>.Instance.PlayerProperties == null)
                    return null;

                JSONNode data = SingleTon<GameManager>.Instance.PlayerProperties[id.ToString()];
                if (string.IsNullOrEmpty(data.ToString()))
                    return null;
                return ReadPlayerPropertyRecord(data, id);
            }
            PlayerData record;
            // TryGetValue leaves record null for an unknown id; playerDataRecords must already be
            // filled by FetchData, or this line throws.
            SingleTon<DataManager>.Instance.playerDataRecords.TryGetValue(id, out record);
            return record;
        }

        /// <summary>
        /// Fills every field from one JSON player entry; the condition must be set before the VIDEO
        /// check below, which overrides the amount ExtractAmount found.
        /// </summary>
        public static PlayerData ReadPlayerPropertyRecord(JSONNode data, int playerID)
        {
            PlayerData playerData = new PlayerData();
            playerData.ID = playerID;
            playerData.name = (string)data["Name"];
            playerData.nation = SingleTon<DataManager>.Instance.GetNation((string)data["Nation"]);
            playerData.SetPlayerType((string)data["PlayerType"]);
            playerData.SetBattingStyle((string)data["Batting Style"]);
            playerData.SetBowlingStyle((string)data["BowlingStyle"]);
            playerData.battingParam1 = data["Actual_BattingRating"].AsFloat;
            playerData.battingParam2 = data["Actual_BattingRating"].AsFloat;
            playerData.battingParam3 = data["BattingParam3"].AsFloat;
            playerData.bowlingParam1 = data["Actual_BowlingRating"].AsFloat;
            playerData.bowlingParam2 = data["Actual_BowlingRating"].AsFloat;
            playerData.bowlingParam3 = data["BowlingParam3"].AsFloat;
            playerData.jersyNo = data["Jersy No"].AsInt;
            playerData.SetPlayerCondition((string)data["Condition"]);
            // The amount comes from the digits in the same Condition text, for example "BUY 500"
            // gives 500.
            playerData.ExtractAmount((string)data["Condition"]);
            playerData.hindiName = (string)data["Name_Hindi"];

            // A VIDEO player always costs 750 whatever digits the text held; for example "VIDEO"
            // first yields 0 from ExtractAmount, then 750 here.
            if (playerData.condition == PlayerCondition.VIDEO)
                playerData.amount = 750;

            return playerData;
        }

        /// <summary>
        /// Strips every character except digits and dots, then parses as int. For example "BUY
        /// 1200" becomes "1200", giving 1200, while "C" becomes "" and "1.5" fails int parsing, and
        /// both give 0.
        /// </summary>
        private void ExtractAmount(string str)
        {
            str = Regex.Replace(str, @"[^0-9.]", string.Empty);
            int tmpAmount = 0;
            if (!int.TryParse(str, out tmpAmount))
                tmpAmount = 0;

            amount = tmpAmount;
        }

        /// <summary>
        /// Sets 10 for CHALLENGE or BUY and 0 otherwise, based on the current condition; the string
        /// argument is not read.
        /// </summary>
        private void SetAmount(string str)
        {
            if (condition == PlayerCondition.CHALLENGE)
                amount = 10;
            else if (condition == PlayerCondition.BUY)
                amount = 10;
            else
                amount = 0;
        }

        /// <summary>
        /// Prefix checks are case-sensitive and run in order, so "BUY..." is tested before the
        /// broad "C" prefix. Any text starting with C, such as "CHALLENGE", is a challenge player,
        /// and anything unmatched, including an empty string, is FREE.
        /// </summary>
        private void SetPlayerCondition(string str)
        {
            if (str.StartsWith("BUY"))
                condition = PlayerCondition.BUY;
            else if (str.StartsWith("C"))
                condition = PlayerCondition.CHALLENGE;
            else if (str.StartsWith("VIDEO"))
                condition = PlayerCondition.VIDEO;
            else
                condition = PlayerCondition.FREE;
        }

        /// <summary>
        /// Matches by substring, first hit wins; an unrecognized value is logged and leaves
        /// playerType at its default.
        /// </summary>
        private void SetPlayerType(string playerType)
        {
            if (playerType.Contains("Batsman"))
                this.playerType = PlayerType.BatsMan;
            else if (playerType.Contains("Bowler"))
                this.playerType = PlayerType.Bowler;
            else if (playerType.Contains("AllRounder"))
                this.playerType = PlayerType.AllRounder;
            else if (playerType.Contains("Keeper"))
                this.playerType = PlayerType.WicketKeeper;
            else
                Debug.LogError("Could not recognize playerType : " + playerType + " please check");
        }

        /// <summary>
        /// An unrecognized style is only logged, leaving battingStyle at its default value.
        /// </summary>
        private void SetBattingStyle(string style)
        {
            if (style.Contains("RightHand"))
                battingStyle = BattingStyle.RightHand;
            else if (style.Contains("LeftHand"))
                battingStyle = BattingStyle.LeftHand;
            else
                Debug.Log("Could not recognize player batting style : " + style + " please check..");
        }

        /// <summary>
        /// The first substring that matches wins, so a value is checked against pace, then spin,
        /// then medium styles in this order.
        /// </summary>
        private void SetBowlingStyle(string style)
        {
            if (style.Contains("RightArmPace"))
                bowlingStyle = BowlingStyle.RightArmPace;
            else if (style.Contains("LeftArmPace"))
                bowlingStyle = BowlingStyle.LeftArmPace;
            else if (style.Contains("RightArmOffSpin"))
                bowlingStyle = BowlingStyle.RightArmOffSpin;
            else if (style.Contains("RightArmLegSpin"))
                bowlingStyle = BowlingStyle.RightArmLegSpin;
            else if (style.Contains("LeftArmOffSpin"))
                bowlingStyle = BowlingStyle.LeftArmOffSpin;
            else if (style.Contains("LeftArmLegSpin"))
                bowlingStyle = BowlingStyle.LeftArmLegSpin;
            else if (style.Contains("RightArmMedium"))
                bowlingStyle = BowlingStyle.RightArmMediumPace;
            else if (style.Contains("LeftArmMedium"))
                bowlingStyle = BowlingStyle.LeftArmMediumPace;
            else if (style.Contains("None"))
            {
                // A bowler listed as "None" still gets a usable style, right-arm medium pace, so
                // match code always has one.
                bowlingStyle = BowlingStyle.RightArmMediumPace;
                Debug.Log("%%%%%%%%%%%%%%%%%%%%%%%%%%%%% Bowling Style NONE " + name + " is : " + style);
            }
            else
                Debug.LogError("Could not recognize player bowling style : " + style + " please check..");
        }

        /// <summary>
        /// Hindi returns hindiName; English and every other language fall back to the English name.
        /// </summary>
        public string GetName()
        {
            switch (SingleTon<GameManager>.Instance.GameTextLanguage)
            {
                case Language.Hindi:
                    return hindiName;

                case Language.English:
                    return name;

                default:
                    return name;
            }
        }

        /// <summary>
        /// All-rounders count as bowlers here, so GetPlayersData with onlyBowlers keeps them.
        /// </summary>
        public bool IsBowler()
        {
            return (playerType == PlayerType.Bowler || playerType == PlayerType.AllRounder);
        }
    }

    /// <summary>
    /// Length of customMembers and the exact number of '_'-separated values LoadCustomTeam accepts.
    /// </summary>
    private const int CUSTOM_TEAM_COUNT = 15;

    /// <summary>
    /// Holds player IDs with -1 marking an empty slot; the team list methods offer the Custom side
    /// only when slot 0 is not -1.
    /// </summary>
    private int[] customMembers;

    public int[] CustomMembers
    {
        get
        {
            return customMembers;
        }
        set
        {
            customMembers = value;
        }
    }

    /// <summary>
    /// Each default array holds 15 IDs and is copied slot by slot by SetDefaultCustomTeam; for the
    /// Custom side, the first eleven become the playing side unless a saved order exists.
    /// </summary>
    private int[] defaultTeam = { 46, 2, 99, 63, 121, 42, 18, 78, 113, 147, 45, 52, 100, 14, 44 };

    private int[] ipldefaultTeam = { 63, 2, 33, 46, 42, 18, 14, 78, 113, 147, 69, 52, 100, 16, 44 };

    private int[] bashdefaultTeam = { 31, 33, 136, 137, 40, 47, 64, 66, 147, 71, 44, 52, 100, 14, 144 };

    /// <summary>
    /// Eleven IDs used for India in TestMatch mode, replacing the TeamInfo lookup in
    /// GetPlayerIDsInTeam.
    /// </summary>
    private int[] testIndiaPlayers = { 1, 2, 3, 4, 5, 6, 8, 9, 10, 11, 12 };
    private int[] asiadefaultTeam = { 15, 2, 99, 30, 121, 42, 18, 78, 113, 147, 45, 52, 60, 14, 44 };

    #endregion MemberVariables

    #region MethodsDataManager

    public DataManager()
    {
    }

    /// <summary>
    /// The indexer adds or replaces the nation's '@'-separated ID string; nothing is persisted
    /// until SaveTeamSquad runs.
    /// </summary>
    public void AddPlayersinTeamSwaud(Nation nation, string data)
    {
        TeamSquadOrder[nation] = data;
    }

    //triggers method to convert dictionary to string, then to save string
    public void SaveTeamSquad()
    {
        string returnString = StringDictToString(TeamSquadOrder);
        PlayerPrefs.SetString("TeamSquadOrder", returnString);
        // Writes the preferences to disk immediately rather than waiting for Unity's normal save
        // on quit.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// With no saved key, the parse returns null and the current dictionary is kept unchanged.
    /// </summary>
    public void LoadTeamSquad()
    {
        string team_squad_orderstring = PlayerPrefs.GetString("TeamSquadOrder", string.Empty);
        if (StringToStringDict(team_squad_orderstring) != null)
        {
            TeamSquadOrder = StringToStringDict(team_squad_orderstring);
        }
    }

    //call this method from manage team panel script to just update the players in a country
    public void SetTeamSquad(Nation key, string value)
    {
        // A null value is ignored, so this method cannot clear a nation's entry.
        if (TeamSquadOrder != null)
        {
            if (value != null)
            {
                if (TeamSquadOrder.ContainsKey(key))
                {
                    TeamSquadOrder[key] = value;
                }
                else
                {
                    TeamSquadOrder.Add(key, value);
                }
            }
        }
    }

    /// <summary>
    /// Joins entries as Nation_value and separates them with '*'. For example, {India:"1@2",
    /// England:"3"} becomes "India_1@2*England_3".
    /// </summary>
    string StringDictToString(Dictionary<Nation, string> d)
    {
        if (d != null)
        {
            string result = string.Empty;
            foreach (KeyValuePair<Nation, string> pair in d)
            {
                result += pair.Key + "_" + pair.Value + "*";
            }
            result = result.TrimEnd('*');
            return result;
        }
        else
            return null;
    }

    /// <summary>
    /// Reverses StringDictToString, returning null for an empty string so callers can keep their
    /// current dictionary.
    /// </summary>
    Dictionary<Nation, string> StringToStringDict(string SavedString)
    {
        if (string.IsNullOrEmpty(SavedString))
        {
            return null;
        }

        Dictionary<Nation, string> result = new Dictionary<Nation, string>();
        if (SavedString == null)
        {
            Debug.LogWarning("Could not create dictionary, because string is null!");
            return result;
        }
        // Splitting on both separators yields alternating names and values, for example
        // "India_1@2*England_3" gives India, 1@2, England, 3. A value containing '_' or '*' would
        // shift every later pair.
        string[] split = SavedString.TrimEnd('*').Split(new[] { '_', '*' }, StringSplitOptions.None);

        for (int i = 0; i < split.Length; i += 2)
        {
            // Enum.Parse throws for a saved name that is not a Nation member, so a corrupted
            // preference stops the whole load.
            Nation key = (Nation)Enum.Parse(typeof(Nation), split[i]);
            string value = split[i + 1];

            // If a nation appears twice, the later value wins.
            if (result.ContainsKey(key))
            {
                result[key] = value;
            }
            else
            {
                result.Add(key, value);
            }
        }
        return result;
    }

    /// <summary>
    /// Maps each nation to its saved batting order as player IDs joined by '@'.
    /// </summary>
    private Dictionary<Nation, string> TeamSquadOrder = new Dictionary<Nation, string>();

    /// <summary>
    /// Loads all data first, then the saved squads, then fills the custom team with -1 and
    /// overwrites it from the saved WorldCup team or, failing that, the WorldCup default.
    /// </summary>
    private void Awake()
    {
        InitializeData();
        LoadTeamSquad();
        if (TeamSquadOrder != null)
        {
            // The field starts non-null and LoadTeamSquad only ever replaces it with a non-null
            // dictionary, so this flag is set on every Awake.
            SingleTon<DataManager>.DoNotDestroyOnLoad = true;
        }
        // Custom team
        customMembers = new int[CUSTOM_TEAM_COUNT];
        for (int i = 0; i < customMembers.Length; i++)
        {
            customMembers[i] = -1;
        }

        // Loading saved team
        if (!LoadCustomTeam(TournamentType.WorldCup))
        {
            // At startup only the WorldCup custom team is read; other tournaments must call
            // LoadCustomTeam or SetDefaultCustomTeam themselves.
            SetDefaultCustomTeam(TournamentType.WorldCup);
        }
    }

    /// <summary>
    /// Copies a default array into CustomMembers by index; each default array has 15 entries, so
    /// every slot is overwritten, and a -1 entry would only be logged while its slot keeps its old
    /// value.
    /// </summary>
    public void SetDefaultCustomTeam(TournamentType tournamentType)
    {
        switch (tournamentType)
        {
            case TournamentType.BigBash:
                for (int i = 0; i < bashdefaultTeam.Length; i++)
                {
                    if (bashdefaultTeam[i] != -1)
                    {
                        CustomMembers[i] = bashdefaultTeam[i];
                    }
                    else
                    {
                        Debug.Log("Improper default Team");
                    }
                }

                break;

            case TournamentType.IPL:
                for (int i = 0; i < ipldefaultTeam.Length; i++)
                {
                    if (ipldefaultTeam[i] != -1)
                    {
                        CustomMembers[i] = ipldefaultTeam[i];
                    }
                    else
                    {
                        Debug.Log("Improper default Team");
                    }
                }

                break;

            case TournamentType.AsiaCup:
                for (int i = 0; i < asiadefaultTeam.Length; i++)
                {
                    if (asiadefaultTeam[i] != -1)
                    {
                        CustomMembers[i] = asiadefaultTeam[i];
                    }
                    else
                    {
                        Debug.Log("Improper default Team");
                    }
                }

                break;

            // WorldCup and any tournament not listed above share defaultTeam.
            case TournamentType.WorldCup:
            default:
                for (int i = 0; i < defaultTeam.Length; i++)
                {
                    if (defaultTeam[i] != -1)
                    {
                        CustomMembers[i] = defaultTeam[i];
                    }
                    else
                    {
                        Debug.Log("Improper default Team");
                    }
                }

                break;
        }
    }

    static Converter<string, int> stringToInt;

    /// <summary>
    /// Key for the WorldCup custom team; other tournaments prefix their enum name, for example
    /// "IPL_Team_maker_vals".
    /// </summary>
    private const string prefKey = "Team_maker_vals";

    /// <summary>
    /// Joins all 15 slots with '_', for example "46_2_99_..._44", including -1 for empty slots. It
    /// does not call PlayerPrefs.Save itself.
    /// </summary>
    public void SaveCustomTeam(TournamentType tournamentType)
    {
        string str2 = string.Empty;
        str2 += customMembers[0].ToString();
        for (int i = 1; i < customMembers.Length; i++)
        {
            str2 += "_" + customMembers[i].ToString();
        }
        if (tournamentType == TournamentType.WorldCup)
            PlayerPrefs.SetString(prefKey, str2);
        else
            PlayerPrefs.SetString(tournamentType + "_Team_maker_vals", str2);
    }

    // To Call Data manager from Elsewhere to refresh data.
    public void LoadStoreData()
    {
        // Reruns the full load, so every data root, not only store data, is refetched and replaced
        // wherever the new file has entries.
        InitializeData();
    }

    /// <summary>
    /// Returns false and leaves customMembers unchanged when nothing is saved or the count is not
    /// exactly 15; int.Parse throws on a non-numeric part.
    /// </summary>
    public bool LoadCustomTeam(TournamentType tournamentType)
    {
        string str = PlayerPrefs.GetString(prefKey, string.Empty);
        if (tournamentType == TournamentType.WorldCup)
            str = PlayerPrefs.GetString(prefKey, string.Empty);
        else
            str = PlayerPrefs.GetString(tournamentType + "_Team_maker_vals", string.Empty);

        if (str.Equals(string.Empty))
        {
            return false;
        }

        // For example, "46_2_..._44" splits into 15 parts, which pass the count check and are
        // parsed in order.
        string[] strArray = str.Split(new char[] { '_' });

        if (strArray.Length != CUSTOM_TEAM_COUNT)
        {
            return false;
        }
        for (int i = 0; i < customMembers.Length; i++)
        {
            customMembers[i] = int.Parse(strArray[i]);
        }

        return true;
    }

    /// <summary>
    /// Returns a fixed placeholder text instead of null when no record exists, so UI code can show
    /// it directly.
    /// </summary>
    public string GetPlayerName(int id)
    {
        PlayerData playerData = GetPlayerData(id);
        if (playerData != null)
        {
            return playerData.GetName();
        }
        else
            return "[Player Name Not Found!]";
    }

    public PlayerData GetPlayerData(int id)
    {
        return PlayerData.GetPlayerData(id);
    }

    /// <summary>
    /// Returns -1 when TeamInfo is not loaded, which distinguishes that case from a loaded but
    /// empty team table.
    /// </summary>
    public int GetAvailableTeamsCount()
    {
        if (SingleTon<GameManager>.Instance.TeamInfo != null)
        {
            return SingleTon<GameManager>.Instance.TeamInfo.Count;
        }
        else
            return -1;
    }

    /// <summary>
    /// Returns null before TeamInfo loads; otherwise Custom comes first when the custom team is
    /// filled, then each TeamInfo key's nation below Custom.
    /// </summary>
    public List<Nation> GetWorldCupTeams(bool includeCustomTeam = true)
    {
        List<Nation> nations = null;
        if (SingleTon<GameManager>.Instance.TeamInfo != null)
        {
            nations = new List<Nation>();
            if ((CustomMembers.Length == CUSTOM_TEAM_COUNT) && (CustomMembers[0] != -1) && includeCustomTeam)
            {
                nations.Add(Nation.Custom);
            }
            foreach (string key in SingleTon<GameManager>.Instance.TeamInfo.Keys)
            {
                Nation nation = GetNation(key);
                // This relies on enum order: every value below Custom except None counts
                // as a regular international side.
                if ((nation < Nation.Custom) && (nation != Nation.None))
                {
                    nations.Add(nation);
                }
            }
        }
        return nations;
    }

    /// <summary>
    /// Uses the same filter as GetWorldCupTeams, so both return the same list for the same data.
    /// </summary>
    public List<Nation> GetWorldT20Teams(bool includeCustomTeam = true)
    {
        List<Nation> nations = null;
        if (SingleTon<GameManager>.Instance.TeamInfo != null)
        {
            nations = new List<Nation>();
            if ((CustomMembers.Length == CUSTOM_TEAM_COUNT) && (CustomMembers[0] != -1) && includeCustomTeam)
            {
                nations.Add(Nation.Custom);
            }
            foreach (string key in SingleTon<GameManager>.Instance.TeamInfo.Keys)
            {
                Nation nation = GetNation(key);
                if ((nation < Nation.Custom) && (nation != Nation.None))
                {
                    nations.Add(nation);
                }
            }
        }
        return nations;
    }

    /// <summary>
    /// Custom is never included here, and TeamInfo keys outside the enum range are skipped.
    /// </summary>
    public List<Nation> GetBigBashTeams()
    {
        List<Nation> nations = null;
        if (SingleTon<GameManager>.Instance.TeamInfo != null)
        {
            nations = new List<Nation>();
            foreach (string key in SingleTon<GameManager>.Instance.TeamInfo.Keys)
            {
                Nation nation = GetNation(key);
                // The Big Bash range depends on enum order: it runs from just after GujaratTigers
                // up to and including HobartRiders.
                if ((nation > Nation.GujaratTigers) && (nation <= Nation.HobartRiders))
                {
                    nations.Add(nation);
                }
            }
        }
        return nations;
    }

    /// <summary>
    /// A fixed list; TeamInfo only gates whether null or the list is returned, and its keys are not
    /// consulted.
    /// </summary>
    public List<Nation> GetIPLTeams()
    {
        List<Nation> nations = null;
        if (SingleTon<GameManager>.Instance.TeamInfo != null)
        {
            nations = new List<Nation>();
            nations.Add(Nation.BangaloreChallengers);
            nations.Add(Nation.KolkataRiders);
            nations.Add(Nation.MumbaiBlasters);
            nations.Add(Nation.PunjabXIKings);
            nations.Add(Nation.HyderabadSunrisers);
            nations.Add(Nation.DelhiLions);
            nations.Add(Nation.RoyalRajasthan);
            nations.Add(Nation.ChennaiKings);
        }
        return nations;
    }

    public List<Nation> GetAsiaCupTeams()
    {
        List<Nation> nations = null;
        if (SingleTon<GameManager>.Instance.TeamInfo != null)
        {
            nations = new List<Nation>();
            nations.Add(Nation.India);
            nations.Add(Nation.Bangladesh);
            nations.Add(Nation.SriLanka);
            nations.Add(Nation.Pakistan);
            nations.Add(Nation.Afghanisthan);
            nations.Add(Nation.Oman);
            nations.Add(Nation.HongKong);
            nations.Add(Nation.UnitedArabEmirates);
        }
        return nations;
    }

    /// <summary>
    /// Unlike the other list methods, Custom is added whenever TeamInfo is loaded, without checking
    /// whether the custom team is filled.
    /// </summary>
    public List<Nation> GetBeachNations()
    {
        List<Nation> nations = null;
        if (SingleTon<GameManager>.Instance.TeamInfo != null)
        {
            nations = new List<Nation>();
            foreach (string key in SingleTon<GameManager>.Instance.TeamInfo.Keys)
            {
                Nation nation = GetNation(key);
                // The beach range runs from just after GujaratTigers up to and including
                // SydneyFighter. Custom is always appended at the end.
                if ((nation > Nation.GujaratTigers) && (nation <= Nation.SydneyFighter))
                {
                    nations.Add(nation);
                }
            }
            nations.Add(Nation.Custom);
        }
        return nations;
    }

    /// <summary>
    /// Uses the same filter as GetWorldCupTeams.
    /// </summary>
    public List<Nation> GetAvailableTeams(bool includeCustomTeam = true)
    {
        List<Nation> nations = null;
        if (SingleTon<GameManager>.Instance.TeamInfo != null)
        {
            nations = new List<Nation>();
            if ((CustomMembers.Length == CUSTOM_TEAM_COUNT) && (CustomMembers[0] != -1) && includeCustomTeam)
            {
                nations.Add(Nation.Custom);
            }
            foreach (string key in SingleTon<GameManager>.Instance.TeamInfo.Keys)
            {
                Nation nation = GetNation(key);
                if ((nation < Nation.Custom) && (nation != Nation.None))
                {
                    nations.Add(nation);
                }
            }
        }
        return nations;
    }

    /// <summary>
    /// Adds a nation for every TeamInfo key without filtering, so an unrecognized key appears as
    /// None.
    /// </summary>
    public List<Nation> GetAvailableStoreItems(bool includeCustomTeam = true)
    {
        List<Nation> nations = null;
        if (SingleTon<GameManager>.Instance.TeamInfo != null)
        {
            nations = new List<Nation>();
            foreach (string key in SingleTon<GameManager>.Instance.TeamInfo.Keys)
            {
                nations.Add(GetNation(key));
            }
        }
        return nations;
    }

    /// <summary>
    /// Returns the saved order for a nation as IDs, or null when the nation has no entry or its
    /// string is empty.
    /// </summary>
    public List<int> GetSavedTeamByNation(Nation nation)
    {
        List<int> intlist = null;
        if (TeamSquadOrder.ContainsKey(nation))
        {
            string playerIDs = TeamSquadOrder[nation];
            if (string.IsNullOrEmpty(playerIDs))
            {
                return null;
            }

            if (playerIDs != null)
            {
                // Entries are separated by '@', for example "46@2@99" gives [46, 2, 99]; int.Parse
                // throws on a non-numeric entry.
                string[] array = playerIDs.Split('@');
                if (array != null)
                {
                    intlist = new List<int>();
                    for (int i = 0; i < array.Length; i++)
                    {
                        intlist.Add(int.Parse(array[i]));
                    }
                    return intlist;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Collects the full configured roster, then trims it to a playing eleven unless elevenOnly is
    /// false.
    /// </summary>
    public List<int> GetPlayerIDsInTeam(Nation nation, bool elevenOnly = true)
    {
        List<int> list = null;
        List<int> list2 = new List<int>();
        if (SingleTon<GameManager>.Instance.GameMode == GameMode.TestMatch && nation == Nation.India)
        {
            list = new List<int>();
            for (int i = 0; i < this.testIndiaPlayers.Length; i++)
            {
                list.Add(this.testIndiaPlayers[i]);
            }
        }
        else
        {
            if (nation == Nation.Custom)
            {
                list = new List<int>();
                // The Custom roster includes any -1 empty slots as they are.
                list.AddRange(CustomMembers);
            }
            else if (SingleTon<GameManager>.Instance.TeamInfo != null)
            {
                // Prefers a mode-specific key such as the mode name followed by the nation name,
                // falling back to the plain nation key. Because GetNation matches substrings, a
                // prefixed key resolves to the same nation in the list methods.
                string key = SingleTon<GameManager>.Instance.GameMode.ToString() + nation.ToString();
                if (!SingleTon<GameManager>.Instance.TeamInfo.IsKeyExists(key))
                {
                    key = nation.ToString();
                }
                string teamValue = SingleTon<GameManager>.Instance.TeamInfo[key].Value;
                if (!string.IsNullOrEmpty(teamValue))
                {
                    // Team values hold IDs separated by '-', for example "46-2-99".
                    string[] array2 = teamValue.Split(new char[]
                    {
                        '-'
                    });
                    // With fewer than 11 IDs, list stays null, so elevenOnly returns an empty list
                    // and the full-roster call returns null.
                    if (array2.Length < 11)
                    {
                        Debug.Log("In-correct number of players configured for country :" + nation.ToString() + " Please check in TeamProperties JSON file. Only 11 IDs should be there....");
                    }
                    else
                    {
                        list = new List<int>(Array.ConvertAll<string, int>(array2, delegate (string item)
                        {
                            return int.Parse(item);
                        }));
                    }
                }
            }
        }
        if (elevenOnly)
        {
            // A saved order is used only when it has exactly 11 IDs; otherwise the first 11
            // configured IDs are taken.
            List<int> list3 = GetSavedTeamByNation(nation);
            if (list3 != null && list3.Count == 11)
            {
                for (int j = 0; j < list3.Count; j++)
                {
                    list2.Add(list3[j]);
                }
            }
            else if (list != null)
            {
                for (int k = 0; k < 11; k++)
                {
                    list2.Add(list[k]);
                }
            }
        }
        else
        {
            // The full roster is returned as is, possibly null, and the saved order is not
            // applied.
            list2 = list;
        }
        return list2;
    }


    /// <summary>
    /// Missing IDs are logged; without onlyBowlers they are stored as null values, and a repeated
    /// ID is kept once.
    /// </summary>
    public Dictionary<int, PlayerData> GetPlayersData(List<int> ids, bool onlyBowlers = false)
    {
        Dictionary<int, PlayerData> dictionary = new Dictionary<int, PlayerData>();
        for (int i = 0; i < ids.Count; i++)
        {
            int id = ids[i];
            PlayerData playerData = PlayerData.GetPlayerData(id);
            if (playerData == null)
            {
                Debug.Log("There is no player data for ID : " + id.ToString());
            }

            if (onlyBowlers)
            {
                if (playerData != null && playerData.IsBowler())
                {
                    dictionary.Add(id, playerData);
                }
            }
            else if (!dictionary.ContainsKey(id))
            {
                dictionary.Add(id, playerData);
            }
        }
        return dictionary;
    }

    /// <summary>
    /// Matches by substring and the first hit wins, so the order of checks decides keys that
    /// contain more than one name. Unmatched names return None.
    /// </summary>
    public Nation GetNation(string nationName)
    {
		if(nationName.Contains("MumbaiBlasters"))
        {
			return Nation.MumbaiBlasters;
        }
		else if (nationName.Contains("India"))
        {
			return Nation.India;
        }
		else if (nationName.Contains("Pakistan"))
        {
			return Nation.Pakistan;
        }
		else if (nationName.Contains("WestIndies"))
        {
			return Nation.WestIndies;
        }
		else if (nationName.Contains("England"))
        {
			return Nation.England;
        }
		else if (nationName.Contains("Bangladesh"))
        {
			return Nation.Bangladesh;
        }
		else if (nationName.Contains("SriLanka"))
        {
			return Nation.SriLanka;
        }
		else if (nationName.Contains("Afghanisthan"))
        {
			return Nation.Afghanisthan;
        }
		else if (nationName.Contains("SouthAfrica"))
        {
			return Nation.SouthAfrica;
        }
		else if (nationName.Contains("Australia"))
        {
			return Nation.Australia;
        }
		else if (nationName.Contains("NewZealand"))
        {
			return Nation.NewZealand;
        }
		else if (nationName.Contains("Custom"))
        {
			return Nation.Custom;
        }
		else if (nationName.Contains("BangaloreChallengers"))
        {
			return Nation.BangaloreChallengers;
        }
		else if (nationName.Contains("KolkataRiders"))
        {
			return Nation.KolkataRiders;
        }
		else if (nationName.Contains("PuneSupergiant"))
        {
			return Nation.PuneSupergiant;
        }
		else if (nationName.Contains("PunjabXIKings"))
        {
			return Nation.PunjabXIKings;
        }
		else if (nationName.Contains("HyderabadSunrisers"))
        {
			return Nation.HyderabadSunrisers;
        }
		else if (nationName.Contains("DelhiLions"))
        {
			return Nation.DelhiLions;
        }
		else if (nationName.Contains("GujaratTigers"))
        {
			return Nation.GujaratTigers;
        }
		else if (nationName.Contains("SydneySixes"))
        {
			return Nation.SydneySixes;
        }
		else if (nationName.Contains("BrisbaneChampion"))
        {
			return Nation.BrisbaneChampion;
        }
		else if (nationName.Contains("MelbourneRiders"))
        {
			return Nation.MelbourneRiders;
        }
		else if (nationName.Contains("PerthBlasters"))
        {
			return Nation.PerthBlasters;
        }
		else if (nationName.Contains("SydneyFighter"))
        {
			return Nation.SydneyFighter;
        }
		else if (nationName.Contains("MelbourneChampions"))
        {
			return Nation.MelbourneChampions;
        }
		else if (nationName.Contains("AdelaideChallengers"))
        {
			return Nation.AdelaideChallengers;
        }
		else if (nationName.Contains("HobartRiders"))
        {
			return Nation.HobartRiders;
        }
		else if (nationName.Contains("EightyAllStars"))
        {
			return Nation.EightyAllStars;
        }
		else if (nationName.Contains("Sachin11"))
        {
			return Nation.Sachin11;
        }
		else if (nationName.Contains("Dhoni11"))
        {
			return Nation.Dhoni11;
        }
		else if (nationName.Contains("Oman"))
        {
			return Nation.Oman;
        }
		else if (nationName.Contains("HongKong"))
        {
			return Nation.HongKong;
        }
		else if (nationName.Contains("UnitedArabEmirates"))
        {
			return Nation.UnitedArabEmirates;
        }
		else if (nationName.Contains("RoyalRajasthan"))
        {
			return Nation.RoyalRajasthan;
        }
		else if (nationName.Contains("ChennaiKings"))
        {
			return Nation.ChennaiKings;
        }
		else if (nationName.Contains("Zimbabwe"))
        {
			return Nation.Zimbabwe;
        }
		// The list methods filter out None, except GetAvailableStoreItems.
		Debug.Log("Could not recognze the nation " + nationName + " Please check...");
        return global::Privador.GameConsts.Enums.Nation.None;
    }

    /// <summary>
    /// Chooses the player data source by game type, then loads each JSON file into its owner.
    /// </summary>
    private void InitializeData()
    {
        if (_applicationPath.Length == 0)
        {
            _applicationPath = Application.persistentDataPath + "/";
        }

        if (SingleTon<GameManager>.Instance.ProjectSettings.gameType == ProjectConfiguration.GameType.WorldCup || SingleTon<GameManager>.Instance.ProjectSettings.gameType == ProjectConfiguration.GameType.Srilanka)
        {
            FetchData(false, _applicationPath + _resourceFolderPath + "PlayerProps", DataType.PlayerProperties);
        }
        else
        {
            // This overload loads a scriptable object rather than JSON and fills
            // playerDataRecords.
            FetchData(_resourceFolderPath + "PlayerDataScripObj", DataType.PlayerProperties);
        }

        // The files the version check downloads carry the persistent data prefix, so a file on the
        // device overrides the bundled one. DominatorModeCategory and StoreItems load from the bundle.
        FetchData(false, _applicationPath + _resourceFolderPath + "TeamProps", DataType.TeamInfo);
        FetchData(false, _applicationPath + _resourceFolderPath + "DailyRewards", DataType.DailyRewardsData);
        FetchData(false, _applicationPath + _resourceFolderPath + "ChallengeModePlayers", DataType.PlayersChallengeMode);
        FetchData(false, _resourceFolderPath + "DominatorModeCategory", DataType.DominatorModeCategory);
        FetchData(true, _resourceFolderPath + "StoreItems", DataType.StoreInfo);

        // Set even if some files were missing or empty, so it only means the load pass has run.
        _isLoadingDataCompleted = true;
    }

    /// <summary>
    /// Reads a file from disk or a TextAsset from Resources, parses it as JSON and stores the root
    /// by data type. An empty root is logged and leaves any earlier value in place.
    /// </summary>
    private void FetchData(bool isResourceFolder, string path, DataType dataType)
    {
        TextAsset _csv;
        if (isResourceFolder)
        {
            _csv = Resources.Load(path) as TextAsset;
            if ((_csv == null) || string.IsNullOrEmpty(_csv.text))
            {
                Debug.Log("No data available for Data Type : " + dataType);
                return;
            }
        }
        else
        {
            if (!File.Exists(path))
            {
                Debug.Log("DATA MANAGER : " + path + " File not found, going offline");
                // Removing the persistent prefix leaves the Resources-relative path, for example
                // "GameData/TeamProps"; the retry passes true, so it cannot recurse again.
                path = path.Replace(_applicationPath, string.Empty);
                FetchData(true, path, dataType);
                return;
            }
            string data = File.ReadAllText(path);
            if (string.IsNullOrEmpty(data))
            {
                Debug.Log("No data available for Data Type : " + dataType);
                return;
            }
            // The disk text is wrapped as a TextAsset so both branches share the parse below.
            _csv = new TextAsset(data);
        }


        JSONNode azRoot = JSONNode.Parse(_csv.text);

        // A root with no children assigns nothing, so a previously loaded root survives an empty
        // file.
        if (azRoot.Count > 0)
        {
            switch (dataType)
            {
                case DataType.PlayerProperties:
                    Debug.Log(azRoot);
                    SingleTon<GameManager>.Instance.PlayerProperties = azRoot;
                    break;

                case DataType.TeamInfo:
                    SingleTon<GameManager>.Instance.TeamInfo = azRoot;
                    break;

                case DataType.StoreInfo:
                    SingleTon<GameManager>.Instance.StoreInfo = azRoot;
                    break;

                case DataType.DailyRewardsData:
                    SingleTon<DailyRewardManager>.Instance.DailyRewardInfo = azRoot;
                    break;

                case DataType.PlayersChallengeMode:
                    SingleTon<DailyTaskManager>.Instance.challengesInfo_JSON = azRoot;
                    break;
                // Of these, InitializeData requests only DominatorModeCategory. The others are only
                // stored if FetchData is called with them.
                case DataType.PlayersChallengeMode_Countries:
                    SingleTon<DataManager>.Instance._challengeModePlayers_Data = azRoot;
                    break;
                case DataType.DominatorModeCategory:
                    SingleTon<DataManager>.Instance.dominatorModeCategory = azRoot;
                    break;
                case DataType.DominatorModeChallenges:
                    SingleTon<DataManager>.Instance.dominatorModeChallenges = azRoot;
                    break;
                case DataType.IPLChallenges:
                    SingleTon<DataManager>.Instance.iplChallenges = azRoot;
                    break;
                case DataType.SuperSixesChallenges:
                    SingleTon<DataManager>.Instance.superSixesChallenges = azRoot;
                    break;
                default:
                    break;
            }
        }
        else
        {
            Debug.Log("There is no data available in the file Path : " + path);
        }
    }

    /// <summary>
    /// Loads a Resources asset; only PlayerProperties is handled, and every other data type is a
    /// no-op.
    /// </summary>
    private void FetchData(string path, DataType dataType)
    {
		UnityEngine.Object o = Resources.Load(path);
        if (o == null)
        {
            Debug.LogError("DATA MANAGER : " + path + " File not found");
            return;
        }
        switch (dataType)
        {
            case DataType.PlayerProperties:

                PlayerDataScripObj playerDataObj = o as PlayerDataScripObj;
                playerDataRecords = new Dictionary<int, PlayerData>();

                for (int i = 0; i < playerDataObj.playerData_Array.Length; i++)
                {
                    // Dictionary.Add throws on a duplicate player ID, stopping the fill at that
                    // entry.
                    playerDataRecords.Add(playerDataObj.playerData_Array[i].ID, playerDataObj.playerData_Array[i]);
                }

                break;

            case DataType.TeamInfo:

                break;

            case DataType.StoreInfo:

                break;

            case DataType.DailyRewardsData:

                break;

            case DataType.PlayersChallengeMode:

                break;
        }
    }

    #region Store

    /// <summary>
    /// Tests only the text before the first underscore, case-sensitively; for example "COINS_1000"
    /// gives COINS and "Mode_X" gives MODE.
    /// </summary>
    public StoreITemType GetStoreItemType(string nationName)
    {
        string itemTypeStr = nationName.Split('_')[0];

        if (itemTypeStr.Contains("BAT"))
            return StoreITemType.BAT;
        else if (itemTypeStr.Contains("BALL"))
            return StoreITemType.BALL;
        else if (itemTypeStr.Contains("COINS"))
            return StoreITemType.COINS;
        else if (itemTypeStr.Contains("PACKS"))
            return StoreITemType.PACKS;
        else if (itemTypeStr.Contains("Mode"))
            return StoreITemType.MODE;
        else if (itemTypeStr.Contains("Others"))
            return StoreITemType.OTHERS;

        return StoreITemType.None;
    }

    /// <summary>
    /// Checks run in order, so a value containing both "Skill" and "Power" maps to Skill.
    /// </summary>
    public BatSkillType GetBatSkill(string batSkillType)
    {
        if (batSkillType.Contains("Skill"))
            return BatSkillType.Skill;
        else if (batSkillType.Contains("Power"))
            return BatSkillType.Power;
        else if (batSkillType.Contains("Both"))
            return BatSkillType.Both;

        return global::Privador.GameConsts.Enums.BatSkillType.None;
    }

    public BallSkillType GetBallSkill(string ballSkillType)
    {
        if (ballSkillType.Contains("Speed"))
            return global::Privador.GameConsts.Enums.BallSkillType.Speed;
        else if (ballSkillType.Contains("Swing"))
            return BallSkillType.Swing;
        else if (ballSkillType.Contains("Both"))
            return BallSkillType.Both;

        return global::Privador.GameConsts.Enums.BallSkillType.None;
    }

    /// <summary>
    /// Case-sensitive: "YES" gives true, while "yes" gives false.
    /// </summary>
    public bool buybuttonState(string nationName)
    {
        if (nationName.Contains("YES"))
            return true;
        else
            return false;
    }

    /// <summary>
    /// Parses StoreInfo on each call, returning a new object or null.
    /// </summary>
    public StoreData GetStoreData(int id)
    {
        return StoreData.StoreDataParse(id);
    }

    #endregion Store

    #endregion MethodsDataManager
}
