/*
 * Holds game-wide session state in one singleton that survives scene loads: the current teams,
 * mode, overs, target score, the scene to load, and the current and previous game state. It also
 * holds user settings such as vibration, batting controls, difficulty, languages and camera view,
 * which are written through to SaveManager when set and read back from it. Awake sets the match
 * defaults, loads loading-screen tips from a Resources JSON file and reads the project settings.
 * After that, other code reads and changes the public fields between scenes. Every scene change
 * made here loads the "Loading" scene, and the real target travels in SceneToLoad. The remaining
 * methods are lookups: team-name and enum conversions, random team and stadium picks, star ratings
 * from a score, and tournament team lists taken from DataManager.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using Privador.GameConsts;
using Privador.GameConsts.Enums;

namespace Privador
{
    /// <summary>
    /// There is one shared instance, reached through SingleTon&lt;GameManager&gt;.Instance. Awake
    /// marks it to survive scene loads, so the fields below keep their values through the Loading
    /// scene and into the next one.
    /// </summary>
    [SerializePrivateVariables]
    public class GameManager : SingleTon<GameManager>
    {
        /// <summary>
        /// PlayerUIDNameInfo data
        /// </summary>
        public SimpleJSON.JSONNode PlayerUIDNameInfo { get; set; }

        /// <summary>
        /// PlayerPropeties data
        /// </summary>
        public SimpleJSON.JSONNode PlayerProperties { get; set; }

        /// <summary>
        /// Team info data
        /// </summary>
        public SimpleJSON.JSONNode TeamInfo { get; set; }

        /// <summary>
        /// Store Info Data
        /// </summary>
        public SimpleJSON.JSONNode StoreInfo { get; set; }

        /// <summary>
        /// achievement info data
        /// </summary>
        public SimpleJSON.JSONNode AchivementInfo { get; set; }

        /// <summary>
        /// Leaderboard Info Data
        /// </summary>
        public SimpleJSON.JSONNode LeaderBoardInfo { get; set; }

        /// <summary>
        /// Team A of Current Match
        /// </summary>
        public Nation TeamA { get; set; }

        /// <summary>
        /// Team B of current Match
        /// </summary>
        public Nation TeamB { get; set; }
        
        public bool isGameEndInterstitial;

        /// <summary>
        /// To check if store screen should be show or not based on number of interstitial shown
        /// </summary>
        public bool isRequiredToShowStoreScreen;

        public string tutorialDisplayInfo { get; set; }

        /// <summary>
        /// To check whether game is in tutorial mode.
        /// </summary>
        public bool IsTutorialActive { get; set; }

        /// <summary>
        /// To check if first time menu is loaded
        /// </summary>
        public bool isFirstTimeMenuLoaded;

        /// <summary>
        /// To check if main menu is loaded
        /// </summary>
        public bool comingToMainmenu;

        /// <summary>
        /// Target Score per team for current match
        /// </summary>
        public int? TartgetScore { get; private set; }

        /// <summary>
        /// Number of overs per each team in current match
        /// </summary>
        public int numberOfOvers;

        /// <summary>
        /// Which Stadium to be loaded in the game
        /// </summary>
        public int stadiumType;

        /// <summary>
        /// current gamemode specific settings
        /// </summary>
        public GameSettings gameSettings;

        /// <summary>
        /// Mode in which we are playing the game.
        /// </summary>
        public EnumData.GameType Mode {get; set;}

        public bool isTimerRequired;

        /// <summary>
        /// To check if hit six retry button is clicked
        /// </summary>
        public bool hitSixerRetryClicked;

        /// <summary>
        /// Can be used to animate the crowd whenever required.
        /// </summary>
        public bool animateCrowd { get; set; }

        /// <summary>
        /// To check if bike mode assets are downloaded or not
        /// </summary>
        public bool IsBikeModeDownloaded { get; set; }

        /// <summary>
        /// To check if story comics assets are downloaded or not
        /// </summary>
        public bool IsStoryComicsDownloaded { get; set; }

        /// <summary>
        /// To check if challenge mode player images are downloaded or not
        /// </summary>
        public bool IsChallengeModePlayersDownloaded { get; set; }

        /// <summary>
        /// To check if dominator assets are downloaded or not
        /// </summary>
        public bool IsDominatorDownloaded { get; set; }

        /// <summary>
        /// Both test-match flags are reset to false in Awake on every launch, so they never carry
        /// over from a previous session.
        /// </summary>
        public bool IsTestMatchContinue { get; set; }
        public bool IsTestModePro { get; set; }
        /// <summary>
        /// Set in Awake from ProjectSettings.specificPlayerId, so it only holds a real value once
        /// Awake has run.
        /// </summary>
        public int dhoniPlayerID;
        /// <summary>
        /// To check which beach mode should be enabled or disabled
        /// </summary>
        public bool IsBeachMode;

        private MMMode mainMenuMode;

        public ClimateType climateType;

        /// <summary>
        /// Main Menu Mode 
        /// </summary>
        public MMMode MainMenuMode
        {
            get
            {
                return mainMenuMode;
            }
            set
            {
                mainMenuMode = value;
            }
        }

        public int PreviousStateParamaeter { get; set; }

        /// <summary>
        /// Is device vibration on or off.
        /// </summary>
        public bool DeviceVibration
        {
            get
            {
                return _deviceVibration;
            }
            // Every assignment is saved under "deviceVibration". This includes the one in Awake
            // that reloads the stored value, so the key is rewritten on each launch.
            set
            {
                _deviceVibration = value;
                SaveManager.SetBool("deviceVibration", value);
            }
        }

        /// <summary>
        /// Mode in which we are playing the game.
        /// </summary>
        public GameMode GameMode
        {
            // A plain wrapper over the serialized _gameMode. GameDifficulty, IsSpecialMode,
            // GetTeamDisplayName, ConvertTeamName and GetAvailableStadiums all branch on it, so
            // changing the mode changes their results at once.
            get
            {
                return _gameMode;
            }
            set
            {
                _gameMode = value;
            }
        }

        public MultiplayerChallengeType multiPlayerChallengeType { get; set; }



        /// <summary>
        /// User has selected control type for batting
        /// </summary>
        public BattingControlsType BattingControlType
        {
            // On the first read with no saved key, the current backing value (Swipe unless changed
            // in the Inspector) is written first. The GetInt below then reads that stored value
            // rather than its 0 fallback, and later reads return whatever was last stored.
            get
            {
                if (!SaveManager.HasKey("InputControl"))
                {
                    SaveManager.SetInt("InputControl", (int)_battingControlType);
                }

                return (BattingControlsType)SaveManager.GetInt("InputControl", 0);
            }
            set
            {
                // The field and storage are updated together; once the key exists, the getter
                // reads only storage.
                _battingControlType = value;
                SaveManager.SetInt("InputControl", (int)value);
            }
        }

        public GameDiffulty GameDifficulty
        {
            // TimerMode and Dominator always report Easy, whatever the stored choice. Other modes
            // read the saved value, falling back to 0 when nothing is stored. Example: with a
            // harder level saved, TimerMode still reads Easy, and switching back to Exibition
            // returns the saved level.
            get
            {


                if (SingleTon<GameManager>.Instance.GameMode == GameMode.TimerMode
                  || SingleTon<GameManager>.Instance.GameMode == GameMode.Dominator
                  || SingleTon<GameManager>.Instance.GameMode == GameMode.Dominator)
                {
                    return GameDiffulty.Easy;
                }

                return (GameDiffulty)SaveManager.GetInt("GameDifficulty", 0);
            }
            // Setting always stores the value, even while a forced-Easy mode is active, so the
            // user's choice comes back once the mode changes.
            set
            {
                _gamediffuculty = value;
                SaveManager.SetInt("GameDifficulty", (int)value);
            }
        }



        /// <summary>
        /// Is User is allowed to disable the Replay
        /// </summary>
        public bool IsUserSelected_DisableReplay
        {
            // There is no backing field: every read and write goes straight to SaveManager under
            // "userDisabledReplay".
            get
            {
                return SaveManager.GetBool("userDisabledReplay", 0);
            }
            set
            {
                SaveManager.SetBool("userDisabledReplay", value);
            }
        }

        /// <summary>
        /// These are the thresholds for GetStarsByRating. A rating below MaxRating_OneStar earns
        /// one star, a rating from it up to but not including MaxRating_TwoStar earns two, and
        /// anything higher earns three.
        /// </summary>
        public float MaxRating_OneStar = 75f;
        public float MaxRating_TwoStar = 85;


        /// <summary>
        /// What game language user is playing the game in
        /// </summary>
        public Language GameLanguage
        {
            // Loads lazily, with Language.None meaning not read yet. The first read pulls the
            // saved value (fallback 0) into the field, and later reads use the cached field. If
            // the stored value is itself None, storage is read again on every access.
            get
            {
                if (_gameLanguage == Language.None)
                {
                    _gameLanguage = (Language)SaveManager.GetInt("GameLanguage", 0);
                }
                return _gameLanguage;
            }
            // Updates the cache and storage together, so later reads return the new value without
            // touching storage.
            set
            {
                _gameLanguage = value;
                SaveManager.SetInt("GameLanguage", (int)value);
            }
        }


        /// <summary>
        /// What language text user wants to see in the game
        /// </summary>
        public Language GameTextLanguage
        {
            // Uses the same lazy-load pattern as GameLanguage but its own key, so the text
            // language is stored separately from the game language.
            get
            {
                if (_gameTextLanguage == Language.None)
                {
                    _gameTextLanguage = (Language)SaveManager.GetInt("GameTextLanguage", 0);
                }
                return _gameTextLanguage;
            }
            set
            {
                _gameTextLanguage = value;
                SaveManager.SetInt("GameTextLanguage", (int)value);
            }
        }

        public string whatToShowOnStoreScreen = string.Empty;

        public string whatToShowOnTournamentScreen = string.Empty;

        /// <summary>
        /// Camera Option that user has selected for the game
        /// </summary>
        public GameConsts.Enums.CameraView CameraView
        {
            // Reads storage on every access (fallback 0), so the saved value, not _cameraView,
            // decides what callers see.
            get
            {
                return (GameConsts.Enums.CameraView)SaveManager.GetInt("CameraView", 0);
            }
            set
            {
                _cameraView = value;
                SaveManager.SetInt("CameraView", (int)value);
            }
        }

        /// <summary>
        /// The starting ground; GetRandomStadium overwrites it with a random GroundType each time
        /// it picks a stadium.
        /// </summary>
        public GroundType groundType = GroundType.Dusty;

        /// <summary>
        /// Coarse lifecycle states. SetGameState keeps the previous one so that Pause can return to
        /// it.
        /// </summary>
        public enum GameState
        {
            NullState,
            Intro,
            Menu,
            Loading,
            InGame,
            Paused,
            EndGame,
            Quitting,
        }

        [SerializeField]
        private bool _deviceVibration = true;

        /// <summary>
        /// Serialized so the starting mode can be chosen in the Inspector; it stays Exibition until
        /// code assigns GameMode.
        /// </summary>
        [SerializeField]
        private GameMode _gameMode = GameMode.Exibition;

        [SerializeField]
        private BattingControlsType _battingControlType = BattingControlsType.Swipe;

        /// <summary>
        /// Language.None here means the saved language has not been read yet; see the GameLanguage
        /// getter.
        /// </summary>
        private Language _gameLanguage = Language.None;

        private Language _gameTextLanguage = Language.None;

        /// <summary>
        /// The private setter means state changes from outside go through SetGameState, which also
        /// records _previousState.
        /// </summary>
        public GameState gameState
        {
            get
            {
                return _currentState;
            }
            private set
            {
                _currentState = value;
            }
        }

        public bool DisplayAds
        {
            // Reading this has a side effect. It refreshes AdManager.StopShowingAds from whether
            // RemoveAds has been purchased, then returns the opposite. So the first read after a
            // purchase both returns false and tells AdManager to stop ads.
            get
            {
               
                PluginManager.AdManager.Instance.StopShowingAds = SingleTon<StoreManager>.Instance.IsAlreadyPurchased(StoreManager.StoreItems.RemoveAds);
                return !PluginManager.AdManager.Instance.StopShowingAds;
            }
        }

        /// <summary>
        /// Scene to load. 
        /// </summary>
        public Scenes SceneToLoad
        {
            // The target scene handed across the Loading scene. Scenes.NONE means nothing is
            // queued: LoadLevel() then does nothing, while LoadNextLevel falls back to MainMenu.
            get;
            set;
        }

        /// <summary>
        /// Difficulty level selected by the user.
        /// </summary>
        public Difficulty Difficulty
        {
            get;
            set;
        }

        /// <summary>
        /// Game difficulty set by user in Settings.
        /// </summary>
        private GameDiffulty _gamediffuculty;


        private CameraView _cameraView;

        /// <summary>
        /// Written only by SetGameState; Pause(false) restores it.
        /// </summary>
        private GameManager.GameState _previousState;

        /// <summary>
        /// Cache for GetPlayer, filled the first time the tagged player is found.
        /// </summary>
        private GameObject _player;

        /// <summary>
        /// Serialized so the live state can be seen in the Inspector; it is read and written
        /// through gameState.
        /// </summary>
        [SerializeField]
        private GameState _currentState;


        public string prefContest = "isInContest";
        public bool isInContest;

        public int inGameHitSixesIndex = 96;
        public int inGameIntroIndex;

        /// <summary>
        /// Loaded from Resources in Awake. Awake reads specificPlayerId from it straight away, so
        /// the asset has to be in a Resources folder under that name.
        /// </summary>
        public ProjectConfiguration ProjectSettings;

        /// <summary>
        /// Loading Screen Tips
        /// </summary>
        public Dictionary<LoadingTipType, List<string>> loadingTips;

        /// <summary>
        /// LOading Screen HindiTips
        /// </summary>
        public Dictionary<LoadingTipType, List<string>> hindiLoadingTips;


        /// <summary>
        /// Bools related to commentry download status
        /// </summary>
        public bool[] isCommentaryDownloaded = new bool[Enum.GetNames(typeof(Language)).Length];

        /// <summary>
        /// Sets the match defaults (India vs Australia, 5 overs, a new GameSettings) before any
        /// other code reads them, then loads tips, saved settings and project settings. Because
        /// this object persists, these defaults apply only once per launch, not on each scene load.
        /// </summary>
        void Awake()
        {
            
            SingleTon<GameManager>.DoNotDestroyOnLoad = true;   // Don't destroy this object on scene reloads
            SceneToLoad = Scenes.NONE;                          // Let game handles what to do next
            // The default fixture until a menu assigns TeamA and TeamB.
            TeamA = GameConsts.Enums.Nation.India;
            TeamB = GameConsts.Enums.Nation.Australia;
            numberOfOvers = 5;
            gameSettings = new GameSettings();
            LoadLoadingTips();

            // Replaces the serialized default with the saved vibration flag (fallback 1), going
            // through the property.
            DeviceVibration = SaveManager.GetBool("deviceVibration", 1);

            // Copies the configured timer-mode limit into the running value at startup.
            ResetTimerModeTime();

            IsTestMatchContinue = false;
            IsTestModePro = false;
            ProjectSettings = Resources.Load<ProjectConfiguration>("ProjectSettings");
            dhoniPlayerID = ProjectSettings.specificPlayerId;
        }



        /// <summary>
        /// Unity calls this before the app exits. From here on gameState reads Quitting, and the
        /// state before it stays in _previousState.
        /// </summary>
        void OnApplicationQuit()
        {
            SetGameState(GameState.Quitting);
        }

        /// <summary>
        /// Saves the current state before replacing it, so only one earlier state is kept. Two
        /// calls in a row with the same state would lose the real earlier state, which is why Pause
        /// checks the current state first.
        /// </summary>
        public void SetGameState(GameManager.GameState state)
        {
            _previousState = gameState;
            gameState = state;
        }

        /// <summary>
        /// Pauses or resumes by changing the state and Time.timeScale together. Pausing while
        /// already paused, or resuming while not paused, does nothing. Example: from InGame,
        /// Pause(true) gives Paused, timeScale 0 and _previousState InGame; Pause(false) then gives
        /// InGame and timeScale 1.
        /// </summary>
        public void Pause(bool pause)
        {
            if (pause && _currentState != GameState.Paused)
            {
                SetGameState(GameState.Paused);
                // A timeScale of 0 stops scaled time, so anything driven by Time.deltaTime halts,
                // while unscaled time keeps running.
                Time.timeScale = 0;
            }
            else if (!pause && _currentState == GameState.Paused)
            {
                // Resume always sets timeScale to 1 rather than to any value it had before the
                // pause.
                SetGameState(_previousState);
                Time.timeScale = 1;
            }

        }

        /// <summary>
        /// Switches to the Loading scene only when a target is queued; with SceneToLoad at NONE the
        /// call does nothing.
        /// </summary>
        public void LoadLevel()
        {
            if (SceneToLoad != Scenes.NONE)
            {
                SceneManager.LoadScene("Loading");
            }
        }

        /// <summary>
        /// Queues the scene and always switches to Loading. For the main menu it also raises
        /// comingToMainmenu, which this method never clears.
        /// </summary>
        public void LoadLevel(Scenes scene)
        {
            SceneToLoad = scene;
            if (scene == Scenes.MainMenu)
            {
                comingToMainmenu = true;
            }
            SceneManager.LoadScene("Loading");
        }

        /// <summary>
        /// Chooses the team list for WorldCup.currentTournament from DataManager. isCustomTeam is
        /// passed only to the WorldT20Cup and WorldCup lookups. Any other tournament type returns
        /// null, so callers must handle null.
        /// </summary>
        public List<Nation> GetCurrentTournamentTeams(bool isCustomTeam = false)
        {
            List<Nation> currentTeams = null;
            switch (WorldCup.currentTournament)
            {
                case WorldCup.TournamentType.AsiaCup:
                    currentTeams = DataManager.Instance.GetAsiaCupTeams();
                    break;
                case WorldCup.TournamentType.WorldT20Cup:
                    currentTeams = DataManager.Instance.GetWorldT20Teams(isCustomTeam);
                    break;
                case WorldCup.TournamentType.WorldCup:
                    currentTeams = DataManager.Instance.GetWorldCupTeams(isCustomTeam);
                    break;
                case WorldCup.TournamentType.IPL:
                    currentTeams = DataManager.Instance.GetIPLTeams();
                    break;
                case WorldCup.TournamentType.BigBash:
                    currentTeams = DataManager.Instance.GetBigBashTeams();
                    break;
                default:
                    break;
            }

            return currentTeams;
        }

        /// <summary>
        /// Example with the default thresholds 75 and 85: a rating of 74.9 gives OneStar, 75 gives
        /// TwoStar, and 85 or more gives ThreeStar.
        /// </summary>
        public StarType GetStarsByRating(float rating)
        {
            if(rating < MaxRating_OneStar)
            {
                return StarType.OneStar;
            }
            else if(rating >= MaxRating_OneStar && rating < MaxRating_TwoStar)
            {
                return StarType.TwoStar;
            }
            return StarType.ThreeStar;
        }

        /// <summary>
        /// With a scene queued, moves on to the next Scenes value. If that value is NONE, or
        /// nothing was queued, it falls back to MainMenu. Either way it then loads the Loading
        /// scene.
        /// </summary>
        public void LoadNextLevel()
        {
            if (SceneToLoad != Scenes.NONE)
            {
                Scenes nextLevel = GetNextLevel();
                if (nextLevel != Scenes.NONE)
                {
                    SceneToLoad = nextLevel;
                }
                else
                {
                    Debug.Log("[LOAD NEXT LEVEL] - Next Level is NONE, hence loading MainMenu...");
                    SceneToLoad = Scenes.MainMenu;
                }
            }
            else
            {
                Debug.Log("[LOAD NEXT LEVEL] - SceneToLoad is null hence loading mainmenu");
                SceneToLoad = Scenes.MainMenu;
            }

            SceneManager.LoadScene("Loading");
        }

        /// <summary>
        /// Depends on the order of the Scenes enum: the next level is the member whose integer
        /// value is one higher. Example: a SceneToLoad with value 4 gives the member with value 5.
        /// </summary>
        private Scenes GetNextLevel()
        {
            int index = (int)SceneToLoad;
            index = index + 1;

            return (Scenes)index;
        }

        /// <summary>
        /// Starts the download coroutine on this object, so it keeps running across scene loads for
        /// as long as the object lives. Progress is reported to OnDownloading when that callback is
        /// given.
        /// </summary>
        public void DownloadAssetBundle(string link, int version, string callBackKey, Action<string, string, float> OnDownloading = null)
        {
            StartCoroutine(AssetBundleManager.downloadAssetBundle(link, version, callBackKey, OnDownloading));
        }

        /// <summary>
        /// Queues the current SceneToLoad again through LoadLevel(scene). If SceneToLoad is NONE,
        /// it still loads the Loading scene, with nothing queued.
        /// </summary>
        public void RestartLevel()
        {
            LoadLevel(SceneToLoad);
        }

        /// <summary>
        /// Caches the object tagged "Player". Unity's overloaded == reports a destroyed object as
        /// null, so after a scene change the cache is refilled by a new search. If no tagged object
        /// exists, it returns null and searches again on the next call.
        /// </summary>
        public GameObject GetPlayer()
        {
            if (_player != null)
            {
                return _player;
            }
            else
            {
                _player = GameObject.FindGameObjectWithTag("Player");
                return _player;
            }
        }

        /// <summary>
        /// Only the scene names "Menu" and "Loading" are mapped; any other scene, stadiums
        /// included, reports NONE. The name comes from the legacy Application.loadedLevelName.
        /// </summary>
        public Scenes GetCurrentScene()
        {
            switch (Application.loadedLevelName)
            {
                case "Menu":
                    {
                        return Scenes.MainMenu;
                    }
                case "Loading":
                    {
                        return Scenes.Loading;
                    }
                default:
                    {
                        return Scenes.NONE;
                    }
            }
        }

        /// <summary>
        /// Converts a story-mode side to the matching Nation. State and city sides map to their
        /// franchise, and sides with no Nation of their own take a fallback.
        /// </summary>
        public Nation ConvertToNationEnums(StoryModeNations storyNation)
        {
            // Values up to 10 are cast straight across. This assumes both enums number their first
            // eleven members the same way; only higher values go through the name switch below.
            if ((int)storyNation <= 10)
            {
                return (Nation)storyNation;
            }
            else
            {
                switch (storyNation)
                {
                    case StoryModeNations.Rajasthan:
                        return Nation.RoyalRajasthan;
                    case StoryModeNations.Mumbai:
                        return Nation.MumbaiBlasters;
                    case StoryModeNations.Chennai:
                        return Nation.ChennaiKings;
                    case StoryModeNations.Hyderabad:
                        return Nation.HyderabadSunrisers;
                    case StoryModeNations.Punjab:
                        return Nation.PunjabXIKings;
                    case StoryModeNations.KolkataRiders:
                    // Both the franchise entry and the state entry map to the same Nation. The
                    // mapping is many-to-one, so ConvertToStoryNationEnums cannot tell which entry
                    // was used.
                    case StoryModeNations.Bengal:
                        return Nation.KolkataRiders;
                    case StoryModeNations.BangaloreChallengers:
                    case StoryModeNations.Bangaluru:
                        return Nation.BangaloreChallengers;
                    case StoryModeNations.Pune:
                        return Nation.PuneSupergiant;
                    case StoryModeNations.Zimbabwe:
                        return Nation.Zimbabwe;
                    case StoryModeNations.DelhiLions:
                        return Nation.DelhiLions;
                    case StoryModeNations.GujaratTigers:
                        return Nation.GujaratTigers;
                    // These story-only sides have no Nation of their own and take whatever
                    // GetAustraliaTeam returns; in the code here that is Nation.Australia.
                    case StoryModeNations.Ranchi:
                    case StoryModeNations.Baroda:
                    case StoryModeNations.Assam:
                    case StoryModeNations.Bihar:
                    case StoryModeNations.EastZone:
                        return SingleTon<GameManager>.Instance.GetAustraliaTeam(Nation.India);
                    default:
                        return Nation.None;
                }
            }
        }

        /// <summary>
        /// Reverses ConvertToNationEnums where it can. KolkataRiders gives Bengal and
        /// BangaloreChallengers gives Bangaluru. Nations with no story counterpart, such as
        /// DelhiLions or the Big Bash sides, give StoryModeNations.None.
        /// </summary>
        public StoryModeNations ConvertToStoryNationEnums(Nation nation)
        {
            if ((int)nation <= 10)
            {
                return (StoryModeNations)nation;
            }
            else
            {
                switch (nation)
                {
                    case Nation.RoyalRajasthan:
                        return StoryModeNations.Rajasthan;
                    case Nation.MumbaiBlasters:
                        return StoryModeNations.Mumbai;
                    case Nation.ChennaiKings:
                        return StoryModeNations.Chennai;
                    case Nation.HyderabadSunrisers:
                        return StoryModeNations.Hyderabad;
                    case Nation.PunjabXIKings:
                        return StoryModeNations.Punjab;
                    case Nation.KolkataRiders:
                        return StoryModeNations.Bengal;
                    case Nation.BangaloreChallengers:
                        return StoryModeNations.Bangaluru;
                    case Nation.PuneSupergiant:
                        return StoryModeNations.Pune;
                    case Nation.Zimbabwe:
                        return StoryModeNations.Zimbabwe;
                    default:
                        return StoryModeNations.None;
                }
            }
        }

        /// <summary>
        /// Returns localized names from Locale for the fixed teams. The special sides are worked
        /// out at call time, and any Nation not listed returns an empty string.
        /// </summary>
        public string GetTeamDisplayName(Nation nation)
        {
            switch (nation)
            {
                case Nation.Afghanisthan:
                    return Locale.Afghanisthan;
                case Nation.India:
                    return Locale.India;
                case Nation.Pakistan:
                    return Locale.PAKISTAN;
                case Nation.SouthAfrica:
                    return Locale.SouthAfrica;
                case Nation.Australia:
                    return Locale.Australia;
                case Nation.NewZealand:
                    return Locale.NewZealand;
                case Nation.WestIndies:
                    return Locale.WestIndies;
                case Nation.England:
                    return Locale.England;
                case Nation.Bangladesh:
                    return Locale.Bangladesh;
                case Nation.SriLanka:
                    return Locale.SriLanka;
                case Nation.BangaloreChallengers:
                    return Locale.BangaloreChallengers;
                case Nation.KolkataRiders:
                    return Locale.KolkataRiders;
                case Nation.MumbaiBlasters:
                    return Locale.MumbaiBlasters;
                case Nation.RoyalRajasthan:
                    return Locale.RoyalRajasthan;
                case Nation.ChennaiKings:
                    return Locale.ChennaiKings;
                case Nation.PuneSupergiant:
                    return Locale.PuneSupergiant;
                case Nation.PunjabXIKings:
                    return Locale.PunjabXIKings;
                case Nation.HyderabadSunrisers:
                    return Locale.HyderabadSunrisers;
                case Nation.DelhiLions:
                    return Locale.DelhiLions;
                case Nation.GujaratTigers:
                    return Locale.GujaratTigers;
                case Nation.SydneySixes:
                    return Locale.SydneySixes;
                case Nation.BrisbaneChampion:
                    return Locale.BrisbaneChampion;
                case Nation.MelbourneRiders:
                    return Locale.MelbourneRiders;
                case Nation.PerthBlasters:
                    return Locale.PerthBlasters;
                case Nation.SydneyFighter:
                    return Locale.SydneyFighter;
                case Nation.MelbourneChampions:
                    return Locale.MelbourneChampions;
                case Nation.AdelaideChallengers:
                    return Locale.AdelaideChallengers;
                case Nation.HobartRiders:
                    return Locale.HobartRiders;
                case Nation.EightyAllStars:
                    return Locale.EightyAllStars;
                // In multiplayer this slot shows the opponent's team name from NetworkEventManager
                // instead of the fixed label.
                case Nation.Dhoni11:
                    if (SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer)
                        return SingleTon<NetworkEventManager>.Instance.OtherTeamName;
                    return "DHONI XI";
                case Nation.Sachin11:
                    return "SACHIN XI";
                case Nation.Custom:
                    // Uses the player's saved team name, and falls back to "Custom" when none is
                    // stored or it is empty.
                    string customTeamName = SaveManager.GetString("TeamNamePanel",string.Empty);

                    if (customTeamName == null || customTeamName.Equals(string.Empty))
                    {
                        return "Custom";
                    }

                    return customTeamName;
                case Nation.Oman:
                    return Locale.Oman;
                case Nation.HongKong:
                    return Locale.HongKong;
                case Nation.UnitedArabEmirates:
                    return Locale.UnitedArabEmirates;
                case Nation.Zimbabwe:
                    return Locale.Zimbabwe;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Turns a team name into a short code by substring tests run from top to bottom, and the
        /// first match wins, so order matters. Example: "HyderabadSunrisers" contains "Hyderabad"
        /// and gets SHORT_Hyderabad from that earlier check. A null TeamName is not handled before
        /// the first Contains call.
        /// </summary>
        public string ConvertTeamName(string TeamName)
        {
            if (TeamName.Contains("India"))
            {
                return Locale.SHORT_India;
            }
            else if (TeamName.Contains("Pakistan"))
            {
                return Locale.SHORT_Pakistan;
            }
            else if (TeamName.Contains("WestIndies"))
            {
                return Locale.SHORT_WestIndies;
            }
            else if (TeamName.Contains("England"))
            {
                return Locale.SHORT_England;
            }
            else if (TeamName.Contains("Bangladesh"))
            {
                return Locale.SHORT_Bangladesh;
            }
            else if (TeamName.Contains("SriLanka"))
            {
                return Locale.SHORT_SriLanka;
            }
            else if (TeamName.Contains("Afghanisthan"))
            {
                return Locale.SHORT_Afghanisthan;
            }
            else if (TeamName.Contains("SouthAfrica"))
            {
                return Locale.SHORT_SouthAfrica;
            }
            else if (TeamName.Contains("Australia"))
            {
                return Locale.SHORT_Australia;
            }
            else if (TeamName.Contains("NewZealand"))
            {
                return Locale.SHORT_NewZealand;
            }
            else if (TeamName.Contains("Zimbabwe"))
            {
                return Locale.SHORT_Zimbabwe;
            }
            else if (TeamName.Contains("Assam"))
            {
                return Locale.SHORT_Assam;
            }
            else if (TeamName.Contains("Pune"))
            {
                return Locale.SHORT_Pune;
            }
            else if (TeamName.Contains("Chennai") || TeamName.Contains("ChennaiKings"))
            {
                return Locale.SHORT_Chennai;
            }
            else if (TeamName.Contains("Bangaluru"))
            {
                return Locale.SHORT_Bangaluru;
            }
            else if (TeamName.Contains("Punjab"))
            {
                return Locale.SHORT_Punjab;
            }
            else if (TeamName.Contains("Bihar"))
            {
                return Locale.SHORT_Bihar;
            }
            else if (TeamName.Contains("Ranchi"))
            {
                return Locale.SHORT_Ranchi;
            }
            else if (TeamName.Contains("Baroda"))
            {
                return Locale.SHORT_Baroda;
            }
            else if (TeamName.Contains("Hyderabad"))
            {
                return Locale.SHORT_Hyderabad;
            }
            else if (TeamName.Contains("Rajasthan"))
            {
                return Locale.SHORT_Rajasthan;
            }
            else if (TeamName.Contains("BangaloreChallengers"))
            {
                return Locale.SHORT_BangaloreChallengers;
            }
            else if (TeamName.Contains("KolkataRiders"))
            {
                return Locale.SHORT_KolkataRiders;
            }
            else if (TeamName.Contains("MumbaiBlasters") || TeamName.Contains("Mumbai"))
            {
                return Locale.SHORT_Mumbai;

            }
            else if (TeamName.Contains("PuneSupergiant"))
            {
                return Locale.SHORT_PuneSupergiant;
            }
            else if (TeamName.Contains("PunjabXIKings"))
            {
                return Locale.SHORT_PunjabXIKings;
            }
            else if (TeamName.Contains("HyderabadSunrisers"))
            {
                return Locale.SHORT_HyderabadSunrisers;
            }
            else if (TeamName.Contains("DelhiLions"))
            {
                return Locale.SHORT_DelhiLions;
            }
            else if (TeamName.Contains("GujaratTigers"))
            {
                return Locale.SHORT_GujaratTigers;
            }
            else if (TeamName.Contains("SydneySixes"))
            {
                return Locale.SHORT_SydneySixes;
            }
            else if (TeamName.Contains("BrisbaneChampion"))
            {
                return Locale.SHORT_BrisbaneChampion;
            }
            else if (TeamName.Contains("MelbourneRiders"))
            {
                return Locale.SHORT_MelbourneRiders;
            }
            else if (TeamName.Contains("PerthBlasters"))
            {
                return Locale.SHORT_PerthBlasters;
            }
            else if (TeamName.Contains("SydneyFighter"))
            {
                return Locale.SHORT_SydneyFighter;
            }
            else if (TeamName.Contains("MelbourneChampions"))
            {
                return Locale.SHORT_MelbourneChampions;
            }
            else if (TeamName.Contains("AdelaideChallengers"))
            {
                return Locale.SHORT_AdelaideChallengers;
            }
            else if (TeamName.Contains("HobartRiders"))
            {
                return Locale.SHORT_HobartRiders;
            }
            else if (TeamName.Contains("EightyAllStars"))
            {
                return Locale.SHORT_EightyAllStars;
            }
            else if (TeamName.Contains("Dhoni11"))
            {
                // In multiplayer the opponent's name is cut to its first three characters, and
                // "OPP" is returned when it is empty; names of up to two characters come back
                // whole.
                if (SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer)
                {
                    string otherTeamName = SingleTon<NetworkEventManager>.Instance.OtherTeamName;

                    if (otherTeamName == null || otherTeamName.Equals(string.Empty))
                    {
                        return "OPP";
                    }

                    if (otherTeamName.Length > 2)
                    {
                        return otherTeamName.Substring(0, 3);
                    }
                    else
                    {
                        return otherTeamName;
                    }
                }
                else
                {
                    return "DXI";
                }
            }
            else if (TeamName.Contains("Sachin11"))
            {
                return "SXI";
            }
            else if (TeamName.Contains("Custom"))
            {
                // The saved custom name is shortened the same way, with "CUS" when nothing is
                // stored.
                string customTeamName = SaveManager.GetString("TeamNamePanel",string.Empty);

                if (customTeamName == null || customTeamName.Equals(string.Empty))
                {
                    return "CUS";
                }

                if (customTeamName.Length > 2)
                {
                    return customTeamName.Substring(0, 3);
                }
                else
                {
                    return customTeamName;
                }
            }
            else if (TeamName.Contains("Oman"))
            {
                return Locale.SHORT_Oman;
            }
            else if (TeamName.Contains("HongKong"))
            {
                return Locale.SHORT_HongKong;
            }
            else if (TeamName.Contains("UnitedArabEmirates"))
            {
                return Locale.SHORT_UnitedArabEmirates;
            }
            else if (TeamName.Length > 2)
            {
                // A name that matches nothing is cut to its first three characters, so "Nepal"
                // gives "Nep"; names of one or two characters come back unchanged.
                return TeamName.Substring(0, 3);
            }

            return TeamName;
        }

        /// <summary>
        /// The target is the match's numberOfOvers field times a random per-over rate from 15 to
        /// 34, since Range excludes its upper int bound. Example: 5 overs and a roll of 20 give a
        /// target of 100.
        /// </summary>
        public void RefreshTargetScore()
        {
            int numberofOvers = UnityEngine.Random.Range(15, 35);
            TartgetScore = numberOfOvers * numberofOvers;
        }

        /// <summary>
        /// Passing null clears the target, leaving TartgetScore with no value.
        /// </summary>
        public void SetTargetScore(int? score)
        {
            TartgetScore = score;
        }

        /// <summary>
        /// Picks uniformly from DataManager's available teams and returns India when the list is
        /// empty. Range's upper bound is exclusive, so the index always falls inside the list.
        /// </summary>
        public Nation GetRandomTeam(bool includeCustom = true)
        {
            // Verify the values
            List<Nation> listAvailableTeams = SingleTon<DataManager>.Instance.GetAvailableTeams(true);

            if (listAvailableTeams.Count == 0)
            {
                Debug.Log("There are no teams in the list to give random team so returning INDIA.");
                return Nation.India;
            }

            // Select random team from the list.
            int index = UnityEngine.Random.Range(0, listAvailableTeams.Count);
            return listAvailableTeams[index];
        }



        /// <summary>
        /// Fetches the available teams and draws from them with the excluded side removed. Every
        /// branch then returns Nation.Australia, including when no teams are available.
        /// </summary>
        public Nation GetAustraliaTeam(Nation nationToExclude)
        {
            // Verify the values
            List<Nation> listAvailableTeams = SingleTon<DataManager>.Instance.GetAvailableTeams(true);

            if (listAvailableTeams.Count == 0)
            {
                Debug.Log("There are no teams in the list to give random team so returning INDIA.");
                return Nation.Australia;
            }

            if (listAvailableTeams.Contains(nationToExclude))
            {
                listAvailableTeams.Remove(nationToExclude);
            }

            // Select random team from the list.
            int index = UnityEngine.Random.Range(0, listAvailableTeams.Count);
            var selectedNation = listAvailableTeams[index];
            if (selectedNation == Nation.Custom)
            {
                return Nation.Australia;
            }
            return Nation.Australia;
        }

        /// <summary>
        /// Picks uniformly from the available teams minus the excluded one. Drawing Custom, or
        /// having no teams at all, gives Australia instead. The removal only happens when the side
        /// is in the list, so excluding an absent side leaves the pool as it is.
        /// </summary>
        public Nation GetRandomTeamExcept(Nation nationToExclude)
        {
            // Verify the values
            List<Nation> listAvailableTeams = SingleTon<DataManager>.Instance.GetAvailableTeams(true);

            if (listAvailableTeams.Count == 0)
            {
                Debug.Log("There are no teams in the list to give random team so returning INDIA.");
                return Nation.Australia;
            }

            if (listAvailableTeams.Contains(nationToExclude))
            {
                listAvailableTeams.Remove(nationToExclude);
            }

            // Select random team from the list.
            int index = UnityEngine.Random.Range(0, listAvailableTeams.Count);
            var selectedNation = listAvailableTeams[index];
            if (selectedNation == Nation.Custom)
            {
                return Nation.Australia;
            }
            return selectedNation;
        }

        /// <summary>
        /// Test matches use only the open Privador stadium. Other modes get four base stadiums,
        /// plus Colombo and Galle when StadiumPack items 1 and 2 are unlocked. Both branches add at
        /// least one stadium, so the list is never empty.
        /// </summary>
        public List<Scenes> GetAvailableStadiums()
        {
            List<Scenes> listAvailableStadiums = new List<Scenes>();

            if(SingleTon<GameManager>.Instance.GameMode == GameMode.TestMatch)
            {
                listAvailableStadiums.Add(Scenes.InGameStadium_Privador_Open);
            }
            else
            {
                listAvailableStadiums.Add(Scenes.InGameStadium_Privador_Open);
                listAvailableStadiums.Add(Scenes.InGameStadium_Privador_Closed);
                listAvailableStadiums.Add(Scenes.InGameStadium_3);
                listAvailableStadiums.Add(Scenes.InGameStadium_Wankhede);

                if (ItemsUnlockManager.StadiumPack.Instance.ItemUnlockedStatus(1))
                {
                    listAvailableStadiums.Add(Scenes.InGameStadium_Colombo);
                }

                if (ItemsUnlockManager.StadiumPack.Instance.ItemUnlockedStatus(2))
                {
                    listAvailableStadiums.Add(Scenes.InGameStadium_Galle);
                }
            }

            return listAvailableStadiums;
        }

        /// <summary>
        /// As a side effect, it first sets a random groundType, then picks a stadium. The roll is 0
        /// to 99 taken modulo the number of GroundType names; for example, with three names a roll
        /// of 47 gives 47 % 3 = 2. The cast assumes GroundType values run upward from 0.
        /// </summary>
        public Scenes GetRandomStadium()
        {
            int count = Enum.GetNames(typeof(GroundType)).Length;
            int rand = UnityEngine.Random.Range(0, 100) % count;
            SingleTon<GameManager>.Instance.groundType = (GroundType)rand;
            List<Scenes> listAvailableStadiums = GetAvailableStadiums();

            // Select random stadium from the list.
            int index = UnityEngine.Random.Range(0, listAvailableStadiums.Count);
            return listAvailableStadiums[index];
        }

        /// <summary>
        /// Used to check whether the game mode is TimerMode/Dominator/Hit SixMode
        /// </summary>
        /// <returns></returns>
        public bool IsSpecialMode()
        {
            // True for TimerMode, Dominator and HitSixer, and false for every other mode.
            return GameMode == GameMode.TimerMode || SingleTon<GameManager>.Instance.GameMode == GameMode.Dominator
                || GameMode == GameMode.HitSixer;
        }


        /// <summary>
        /// The configured timer-mode limit. timerModeCurrentTimeLimit is the running value, and
        /// ResetTimerModeTime copies this limit into it, starting with the call in Awake.
        /// </summary>
        public float timerModeTimeLimit = 90;

        public float timerModeCurrentTimeLimit = 90;
        public void ResetTimerModeTime()
        {
            timerModeCurrentTimeLimit = timerModeTimeLimit;
        }
        public void QuitApplication()
        {
            Application.Quit();
        }

        /// <summary>
        /// Parses Resources/JSONData/LoadingTips as a JSON array whose entries have Type, Tip and
        /// TipHindi, and groups the tips by type. It returns early, leaving both dictionaries null,
        /// when the asset is missing, empty or parses to no entries. It is called only from Awake.
        /// </summary>
        void LoadLoadingTips()
        {
            TextAsset loadingTipsXMLFile = Resources.Load("JSONData/LoadingTips") as TextAsset;
            if(loadingTipsXMLFile == null || string.IsNullOrEmpty(loadingTipsXMLFile.text))
            {
                return;
            }

            SimpleJSON.JSONNode node = SimpleJSON.JSON.Parse(loadingTipsXMLFile.text);
            if (node.Count <= 0)
            {
                return;
            }

            if(loadingTips == null)
            {
                loadingTips = new Dictionary<LoadingTipType, List<string>>();
            }

            if(hindiLoadingTips == null)
            {
                hindiLoadingTips = new Dictionary<LoadingTipType, List<string>>();
            }

            for (int i = 0; i < node.Count; i++)
            {
                var tipType = GetLoadingTipType((string)node[i]["Type"]);
                var tipKey = (string)node[i]["Tip"];
                var tipKeyHindi = (string)node[i]["TipHindi"];
                // The English and Hindi lists are created and extended together, so index i in one
                // matches index i in the other for the same type. Repeated types add to the
                // existing lists rather than replace them.
                if (loadingTips.ContainsKey(tipType))
                {
                    loadingTips[tipType].Add(tipKey);
                    hindiLoadingTips[tipType].Add(tipKeyHindi);
                }
                else
                {
                    loadingTips.Add(tipType, new List<string>() { tipKey });
                    hindiLoadingTips.Add(tipType, new List<string>() { tipKeyHindi });
                }
            }
        }

        /// <summary>
        /// Maps the type text by substring checks in a fixed order. Any text that matches none of
        /// them, including unexpected type names, becomes Common.
        /// </summary>
        private LoadingTipType GetLoadingTipType(string txt)
        {
            if (txt.Contains("Exhibition"))
                return LoadingTipType.Exhibition;
            else if (txt.Contains("Tournament"))
                return LoadingTipType.Tournament;
            else if (txt.Contains("Multiplayer"))
                return LoadingTipType.Multiplayer;
            else if (txt.Contains("BattingChallenge"))
                return LoadingTipType.BattingChallenge;
            else if (txt.Contains("BowlingChallenge"))
                return LoadingTipType.BowlingChallenge;
            else if (txt.Contains("Bike"))
                return LoadingTipType.Bike;
            else if (txt.Contains("Keeper"))
                return LoadingTipType.Keeper;
            else
                return LoadingTipType.Common;
        }

        private GameObject resourceOsbj;
    }
}
