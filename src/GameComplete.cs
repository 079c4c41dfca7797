/*
 * Runs the end-of-match results screen. On its first enable it reads the completion type from
 * InGameManager and works out win, loss or draw for the current game mode. It then sets the title,
 * the info text, the reward amount and which child objects are visible. SetRequiredElements is the
 * hub: it stores the coin amount in _rewardsToAdd and may offer a store item through
 * CheckStoreDisplay, which records its pick in gameEndStoreItemType for EnableStoreScreen to
 * display. Button presses arrive in OnClick, which claims the reward, retries, advances or returns
 * to the main menu through the mode managers, and rewarded-video callbacks either double the
 * pending coins or equip the offered bat or ball. Update keeps polling InGameManager and rebuilds
 * the layout if the completion type changes while the screen is open.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using Privador;
using Privador.GameConsts;
using Privador.GameConsts.Enums;
using Privador.UI;
using Privador.UI.UIEnums;
#pragma warning disable 168
#pragma warning disable 219

using PluginManager;
using MeldeLia;

/// <summary>
/// Each override here calls its UIScreen base version before doing its own work, so the base
/// class's screen handling runs first.
/// </summary>
public class GameComplete : UIScreen
{
    /// <summary>
    /// Awake fills _titleTxt, _infoTxt, _coinsTxt and _totalCoinsTxt from named children. The
    /// setter helpers near the end of the class write to a field only when it is non-null, so a
    /// text that was never found is simply skipped.
    /// </summary>
    Text _titleTxt;
    Text _infoTxt;
    Text _rewardTxt;
    Text _coinsTxt;
    Text _challengeTxt;
    Text _totalCoinsTxt;
    Text _claimRewardTxt;
    /// <summary>
    /// Receives a team sprite in SetTeamFlag, which picks it from ResourceItems.TeamImages_Edge
    /// using the player's team.
    /// </summary>
    Image _flagImg;

    /// <summary>
    /// Found with FindObjectOfType, so it is null when no ResourceItems exists in the loaded
    /// scenes. SetTeamFlag checks for that before indexing the image array.
    /// </summary>
    ResourceItems _resourceItems;

    /// <summary>
    /// Also found by type and possibly null. Exhibition, test and multiplayer results call
    /// SaveUserDetails on it only when it is present.
    /// </summary>
    PlayerStats _playerStats;

    /// <summary>
    /// The pending coin amount for this result. The Set*Reward helpers set it, DoubleRewardCoins
    /// may double it, the claim button shows it, and ClaimReward pays it. A value of 0 hides the
    /// number on the claim button.
    /// </summary>
    int _rewardsToAdd;

    /// <summary>
    /// Holds the three star toggles from Awake. UpdateStars turns on as many, from the left, as the
    /// current challenge earned.
    /// </summary>
    Toggle[] _stars;

    /// <summary>
    /// Serialized so it has an inspector value, but OnEnable and Update overwrite it from
    /// InGameManager whenever InGameManager.Instance exists.
    /// </summary>
    [SerializeField]
    GameCompleteType _gameCompleteType;

    /// <summary>
    /// Filled together by SetMatchResult. When both are false the result branches treat the match
    /// as a draw or tie, or show nothing extra where no draw branch exists.
    /// </summary>
    bool _isuserWon;
    bool _isUserLost;
    /// <summary>
    /// Set to true at the end of the first OnEnable. Every later enable then returns at once, so
    /// ads, power shots and analytics fire only once for this instance.
    /// </summary>
    bool isFirstTime;

    /// <summary>
    /// The store offer panel and the contest points pop-up. OnClick and the escape handler toggle
    /// the pop-up, while SetRequiredElements hides the store panel before any offer is chosen.
    /// </summary>
    GameObject storePanel;
    GameObject contestPointSummary;


    /// <summary>
    /// The toggleable children that EnableElements, EnableButton and IsElementEnabled look up by
    /// GameObject name. The initializer is replaced by the full list in Awake.
    /// </summary>
    List<GameObject> elements = new List<GameObject>();

    /// <summary>
    /// None means a plain coin reward. SetGameEndRewardType changes it when a story or series
    /// challenge names a reward type, and ClaimReward branches on it.
    /// </summary>
    GameEndRewardType gameEndRewardType = GameEndRewardType.None;
    /// <summary>
    /// Written by CheckStoreDisplay and read later by EnableStoreScreen. CheckStoreDisplay must
    /// therefore run first to decide which item the store panel shows.
    /// </summary>
    GameEndStoreItemType gameEndStoreItemType;
    /// <summary>
    /// Stays -1 until EnableStoreScreen offers the watch-and-equip button; it is then set to 6 for
    /// the bat offer or 15 for the ball offer. UnlockBatorBallOnce acts only on those two values.
    /// </summary>
    int curentProposedItem = -1;

    /// <summary>
    /// Caches every child reference the screen needs. Unity runs Awake before the first OnEnable,
    /// so these fields are ready when OnEnable builds the layout.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        // Registers this screen under the GameOver id so UIScreenManager can route to it.
        screenID = UIScreenID.GameOver;

        // Each holder is found by name and its first child Text is taken. A missing holder name
        // makes the chained GetComponentInChildren call fail.
        _titleTxt = GlobalHelper.FindChildGameObject(transform, "TitleBG", true).GetComponentInChildren<Text>();
        _infoTxt = GlobalHelper.FindChildGameObject(transform, "InfoTextBG", true).GetComponentInChildren<Text>();
        _coinsTxt = GlobalHelper.FindChildGameObject(transform, "CoinsHolder", true).GetComponentInChildren<Text>();
        _totalCoinsTxt = GlobalHelper.FindChildGameObject(transform, "Coins_Txt", true).GetComponent<Text>();

        _claimRewardTxt = GlobalHelper.FindChildGameObject(transform, "RewardTXT", true).GetComponent<Text>();
        _flagImg = GlobalHelper.FindChildGameObject(transform, "Flag", true).GetComponent<Image>();

        // The array length is fixed at three here. UpdateStars loops over exactly these entries.
        _stars = new Toggle[3];
        _stars[0] = GlobalHelper.FindChildGameObject(transform, "Star1", true).GetComponent<Toggle>();
        _stars[1] = GlobalHelper.FindChildGameObject(transform, "Star2", true).GetComponent<Toggle>();
        _stars[2] = GlobalHelper.FindChildGameObject(transform, "Star3", true).GetComponent<Toggle>();

        // Unity's FindObjectOfType returns null when no active object of that type exists. The
        // code that uses these two fields checks for null first.
        _resourceItems = FindObjectOfType<ResourceItems>();
        _playerStats = FindObjectOfType<PlayerStats>();

        // The store panel is looked up once and later hidden or filled in by SetRequiredElements
        // and EnableStoreScreen.
        storePanel = GlobalHelper.FindChildGameObject(transform, "StorePanel", true);
        contestPointSummary = GlobalHelper.FindChildGameObject(transform, "ContestPointsSummary", true);

        // The order of this list does not matter to the lookups, because every lookup matches by
        // name. A name missing from this list can never be shown or hidden by EnableElements or
        // EnableButton.
        elements = new List<GameObject>()
        {
            GlobalHelper.FindChildGameObject(transform, "Flag", true),
            GlobalHelper.FindChildGameObject(transform, "CoinsHolder", true),
            GlobalHelper.FindChildGameObject(transform, "Stars", true),
            GlobalHelper.FindChildGameObject(transform, "InfoTextBG", true),

            GlobalHelper.FindChildGameObject(transform, "Retry", true),
            GlobalHelper.FindChildGameObject(transform, "ClaimReward", true),
            GlobalHelper.FindChildGameObject(transform, "Menu", true),
            GlobalHelper.FindChildGameObject(transform, "SpecialButtons", true),
            GlobalHelper.FindChildGameObject(transform, "Next", true),
            GlobalHelper.FindChildGameObject(transform, "WorldCupImg", true),
            GlobalHelper.FindChildGameObject(transform, "ReMatch", true),
            GlobalHelper.FindChildGameObject(transform, "HighScores", true),
            GlobalHelper.FindChildGameObject(transform, "GalrotroCoins", true),
        };
    }

    /// <summary>
    /// Builds the whole result screen when it first becomes active: it resets the per-match store
    /// unlocks, reads the completion type and result, lays out the elements, wires the escape key,
    /// shows an ad, sets the flag and grants a power shot.
    /// </summary>
    void OnEnable()
    {
        // Once set, this guard makes later enables of the same instance skip the whole setup.
        if (isFirstTime)
            return;

        // Clears items unlocked for this match before the result is shown, so an unlock from the
        // finished match does not carry over.
        SingleTon<StoreManager>.Instance.ResetAllItemsUnlockedPerMatch();

        // Without InGameManager, the serialized _gameCompleteType is used as is.
        if (InGameManager.Instance)
            _gameCompleteType = InGameManager.Instance.GameCompleteType;

        // Must run before SetRequiredElements, because the layout branches read _isuserWon and
        // _isUserLost.
        SetMatchResult(out _isuserWon, out _isUserLost);
        // Builds the title, info text, reward and visible buttons for the current completion type.
        SetRequiredElements();



        // Escape first closes the contest points summary if it is showing. Only when it is closed
        // does escape toggle the exit pop-up, flipping its current state.
        onEscape = () =>
        {
            if (contestPointSummary != null && contestPointSummary.activeInHierarchy)
            {
                contestPointSummary.SetActive(false);
                return;
            }

            DefaultUI.Instance.EnableExitPopUp(!DefaultUI.Instance.isExitPopupActive());
        };

        // Picks the interstitial policy by completion type. Multiplayer and unlisted types show no
        // ad here.
        switch (_gameCompleteType)
        {
            case GameCompleteType.ExhibitionMatchComplete:
            case GameCompleteType.TournamentMatchComplete:
            case GameCompleteType.TournamentComplete:
            case GameCompleteType.StoryModeChallengeCompleted:
            case GameCompleteType.StoryModeCompleted:
            case GameCompleteType.TestMatchComplete:
            case GameCompleteType.DailyChallengeCompleted:
            case GameCompleteType.SeriesModeChallengeCompleted:
            case GameCompleteType.SuperSixesChallengeCompleted:
            case GameCompleteType.SuperSixesCompleted:
                // An interstitial is skipped when the session was completed through a rewarded
                // video.
                if (!SingleTon<SessionManager>.Instance.IsSessionCompletedByWatchingVideo)
                    AdManager.Instance.ShowInterstitial();
                break;
            case GameCompleteType.TournamentKnockOut:
            case GameCompleteType.TimerModeComplete:
            case GameCompleteType.ChallengeCompleted:
                if (!SingleTon<SessionManager>.Instance.IsSessionCompletedByWatchingVideo)
                {
                    AdManager.Instance.ShowInterstitial();

                }
                // For knockout, timer and challenge results the share button is hidden as well as
                // applying the ad rule.
                GlobalHelper.FindChildGameObject(transform, "BtnShare", true).SetActive(false);
                break;
            case GameCompleteType.MultiplayerModeCompleted:
                break;
            default:
                break;
        }

        // SetRequiredElements also calls SetTeamFlag on some win paths. This call sets the flag
        // for every type, including loss layouts where the flag object may be hidden.
        SetTeamFlag();
        // Set after the setup so that any later OnEnable returns early.
        isFirstTime = true;
        // Grants one power shot each time this first-enable setup runs.
        SingleTon<StoreManager>.Instance.AddPowerShots(1);

        if (PrivadorAnalytics.GetInstance())
            PrivadorAnalytics.GetInstance().LogEvent("PRIVADOR CONTEST: GameOver Screen");
    }

    /// <summary>
    /// Clears the target score when the screen is hidden, so the next match starts without the
    /// previous target.
    /// </summary>
    void OnDisable()
    {
        SingleTon<GameManager>.Instance.SetTargetScore(null);
    }

    /// <summary>
    /// Polls every frame while InGameManager exists. It re-enables the multiplayer menu once the
    /// network reaches GAMEOVER, and rebuilds the layout if the completion type changed.
    /// </summary>
    public override void Update()
    {
        base.Update();
        if (InGameManager.Instance == null)
            return;

        // In multiplayer, the batting side's menu is disabled in SetRequiredElements; this
        // re-enables it as soon as the network event becomes GAMEOVER, without waiting for the
        // five-second ResetMenu timer.
        if (_gameCompleteType == GameCompleteType.MultiplayerModeCompleted && SingleTon<NetworkEventManager>.Instance.CurentEvent == NetworkEventManager.NetEvent.GAMEOVER)
            EnableMenu(true);

        // If InGameManager reports a different completion type after the screen opened,
        // SetRequiredElements runs again. It uses the won and lost flags computed in OnEnable,
        // which are not recomputed here.
        if (_gameCompleteType != InGameManager.Instance.GameCompleteType)
        {
            _gameCompleteType = InGameManager.Instance.GameCompleteType;
            SetRequiredElements();
        }
    }

    /// <summary>
    /// Dispatches on the clicked button's GameObject name. Names that match no case fall through to
    /// default and do nothing beyond the base handler.
    /// </summary>
    public override void OnClick(Button button)
    {
        base.OnClick(button);

        switch (button.name)
        {
            // Claiming pays _rewardsToAdd or the item reward, then swaps the claim button for the
            // navigation buttons that fit the completion type.
            case "ClaimReward":
                ClaimReward();
                // Passing false does not double anything; it only hides the DoubleRewards button.
                // Doubling therefore has to happen through the video callback before the claim.
                DoubleRewardCoins(false);
                // Hides the claim button so the reward cannot be claimed twice from this layout.
                EnableButton(button.name, false);
                if (_gameCompleteType == GameCompleteType.ExhibitionMatchComplete
                    || _gameCompleteType == GameCompleteType.TestMatchComplete)
                {
                    EnableButton(("Menu"));
                    EnableButton("Retry");
                }
                else if (_gameCompleteType == GameCompleteType.TournamentMatchComplete)
                {
                    EnableButton("Menu");
                    EnableButton("Next");
                }
                else if (_gameCompleteType == GameCompleteType.TournamentComplete)
                {
                    // After a tournament win, a tournaments store offer appears only if some
                    // tournament from id 1 upward is still locked.
                    bool storeDisplayStatus = CheckStoreDisplay(GameEndStoreItemType.Tournaments);
                    if (storeDisplayStatus)
                    {
                        // An empty list hides every tracked element before the store panel opens;
                        // Menu is then turned back on just below.
                        EnableElements(new List<string>());
                        EnableStoreScreen();
                    }
                    EnableButton("Menu");
                }
                else if (_gameCompleteType == GameCompleteType.StoryModeChallengeCompleted || _gameCompleteType == GameCompleteType.SeriesModeChallengeCompleted || _gameCompleteType == GameCompleteType.SuperSixesChallengeCompleted)
                {
                    // In the sixer mode the coin display is refreshed from the store balance,
                    // which AddCoins has just changed.
                    if (SingleTon<GameManager>.Instance.GameMode == GameMode.HitSixer)
                    {
                        int coins = SingleTon<StoreManager>.Instance.GetCoins();
                        SetCoinsTxt(coins.ToString());
                    }

                    EnableButton("Menu");
                    EnableButton("Next");
                }
                else if (_gameCompleteType == GameCompleteType.StoryModeCompleted || _gameCompleteType == GameCompleteType.SeriesModeCompleted || _gameCompleteType == GameCompleteType.SuperSixesCompleted)
                {
                    EnableButton("Menu");
                }
                else if (_gameCompleteType == GameCompleteType.DailyChallengeCompleted)
                {
                    EnableButton("Menu");
                    // Next appears only when the daily task series has another challenge; Retry is
                    // shown either way.
                    if (SingleTon<DailyTaskManager>.Instance.IsNextChallengeAvilable_InCurrentSeries())
                        EnableButton("Next");

                    EnableButton("Retry");
                }
                else if (_gameCompleteType == GameCompleteType.ChallengeCompleted)
                {
                    EnableButton("Menu");
                    EnableButton("Retry");
                    EnableButton("Next");
                }
                else if (_gameCompleteType == GameCompleteType.MultiplayerModeCompleted)
                {
                    EnableButton("Menu");
                }
                // Story mode may open the player upgrade pop-up after the reward is claimed;
                // CheckForPlayerUpgradeScreen checks the conditions.
                CheckForPlayerUpgradeScreen();
                break;
            case "Menu":
                // In multiplayer, leaving stops the network client and shows an interstitial
                // before the main menu loads.
                if (_gameCompleteType == GameCompleteType.MultiplayerModeCompleted)
                {
                    SingleTon<NetworkEventManager>.Instance.StopClient(true);
                    AdManager.Instance.ShowInterstitial();
                }
                // Updating Hit Six challenge data incase the challenge is in progress
                if (SingleTon<GameManager>.Instance.GameMode == GameMode.HitSixer)
                    SingleTon<SuperSixesModeManager>.Instance.currentChallenge.Resetchallenge();

                // Tournament completion types report the match to WorldCup inside GoToMainMenu
                // before the scene change.
                GoToMainMenu();
                break;
            case "Retry":

                // Re-Assigning overs for "Test Match" game mode
                if (SingleTon<GameManager>.Instance.GameMode == GameMode.TestMatch)
                    SingleTon<GameManager>.Instance.numberOfOvers = TestMatchData.Instance.OversLimitPerDay;

                // Story and series retries restart their mode managers. Sixer mode resets and
                // restarts the same challenge, and every other mode restarts the level.
                if (_gameCompleteType == GameCompleteType.StoryModeChallengeCompleted)
                {
                    SingleTon<StoryModeManager>.Instance.StartStoryMode(true);
                }
                else if (_gameCompleteType == GameCompleteType.SeriesModeChallengeCompleted)
                {
                    SingleTon<SeriesModeManager>.Instance.StartSeriesMode(true);
                }
                else if (SingleTon<GameManager>.Instance.GameMode == GameMode.HitSixer)
                {
                    // Updating Hit Six challenge data incase the challenge is in progress
                    SingleTon<SuperSixesModeManager>.Instance.currentChallenge.Resetchallenge();

                    // Updating to start the same challenge again
                    SingleTon<GameManager>.Instance.hitSixerRetryClicked = true;
                    // hitSixerRetryClicked is set before StartSuperSixesMode, so the start call
                    // sees the retry flag.
                    SingleTon<SuperSixesModeManager>.Instance.StartSuperSixesMode();
                }
                else
                {
                    // The fallback for exhibition, tournament, challenge, daily and other modes.
                    // The test-match overs were reset above when needed.
                    SingleTon<GameManager>.Instance.RestartLevel();
                }

                break;
            // Advances to the next challenge or stage. The branch order matters: a challenge
            // result is handled before the World Cup check, and the daily challenge is reached
            // only when no World Cup result is set.
            case "Next":
                if (_gameCompleteType == GameCompleteType.StoryModeChallengeCompleted)
                {
                    SingleTon<StoryModeManager>.Instance.StartStoryMode(true);
                }
                else if (_gameCompleteType == GameCompleteType.SuperSixesChallengeCompleted)
                {
                    SingleTon<SuperSixesModeManager>.Instance.StartSuperSixesMode();
                }
                else if (_gameCompleteType == GameCompleteType.SeriesModeChallengeCompleted)
                {
                    SingleTon<SeriesModeManager>.Instance.StartSeriesMode(true);
                }
                else if (_gameCompleteType == GameCompleteType.ChallengeCompleted)
                {
                    // Signals that the next challenge should be shown, then moves ChallengeManager
                    // to the following challenge before restarting.
                    SessionManager.Shownextchallenge = true;
                    int index = SingleTon<ChallengeManager>.Instance.challenges.IndexOf(SingleTon<ChallengeManager>.Instance.currentChallenge);
                    // Wraps to the first challenge after the last. With 5 challenges and the
                    // current one at index 4, 4 + 1 > 4 picks index 0; a current challenge not
                    // found in the list gives IndexOf -1 and also lands on 0.
                    index = index + 1 > SingleTon<ChallengeManager>.Instance.challenges.Count - 1 ? 0 : index + 1;
                    SingleTon<ChallengeManager>.Instance.currentChallenge = SingleTon<ChallengeManager>.Instance.challenges[index];
                    // The new challenge's overs limit is copied into GameManager and its state is
                    // reset before RestartLevel, so the restarted level uses the new rules.
                    SingleTon<GameManager>.Instance.numberOfOvers = SingleTon<ChallengeManager>.Instance.currentChallenge.primaryConditions.oversLimit;
                    SingleTon<ChallengeManager>.Instance.currentChallenge.ResetChallenge();
                    SingleTon<GameManager>.Instance.RestartLevel();
                }
                else if (InGameManager.Instance.worldCupMatchResult != null)
                {
                    // The stored match result is reported to WorldCup first, so CurrentState below
                    // reflects it.
                    WorldCup.Instance.OnMatchComplete(InGameManager.Instance.worldCupMatchResult);

                    // During the league stage the points table is shown; at any later stage
                    // InGameManager decides whether the tournament has ended.
                    if (WorldCup.Instance.CurrentState == WorldCup.Stage.Leauges)
                        UIScreenManager.Instance.GoToScreen(UIScreenID.PointTable);
                    else
                        InGameManager.Instance.CheckTournamentEnd();
                }
                else if (_gameCompleteType == GameCompleteType.DailyChallengeCompleted)
                {
                    // The true argument is passed to StartNextChallenge to begin the next daily
                    // challenge.
                    SingleTon<DailyTaskManager>.Instance.StartNextChallenge(true);
                }
                break;
            case "ReMatch":
                // Re-Assigning overs for "Test Match" game mode
                if (SingleTon<GameManager>.Instance.GameMode == GameMode.TestMatch)
                    SingleTon<GameManager>.Instance.numberOfOvers = TestMatchData.Instance.OversLimitPerDay;

                // The game is unpaused before RestartLevel. The screen stack is then cleared with
                // NONE and the camera stops following the ball.
                SingleTon<GameManager>.Instance.Pause(false);
                SingleTon<GameManager>.Instance.RestartLevel();
                UIScreenManager.Instance.GoToScreen(UIScreenID.NONE);

                // CameraManager may not exist, so FollowBall is cleared only when an instance is
                // present.
                if (CameraManager.Instance)
                    CameraManager.Instance.FollowBall = null;

                break;
            case "HighScores":
                // These two cases only navigate to other screens.
                UIScreenManager.Instance.GoToScreen(UIScreenID.ContestHighScores);
                break;
            case "BtnShare":
                UIScreenManager.Instance.GoToScreen(UIScreenID.PostScreenShot);
                break;
            case "LeaderBoards":
                // Leaderboards open only when the Google Play Games wrapper instance exists; the
                // coroutine runs on this MonoBehaviour.
                if (PrivadorGPGS.GetInstance() != null)
                    StartCoroutine(PrivadorGPGS.GetInstance().ShowLeaderBoards());
                break;
            case "ToStore":
                // The flag asks the main menu to open the store after loading.
                // whatToShowOnStoreScreen, set in EnableStoreScreen, names the section.
                SingleTon<GameManager>.Instance.isRequiredToShowStoreScreen = true;
                GoToMainMenu();
                break;
            case "WatchAndEquip":
                // Assigning null first drops any earlier video callback, so only
                // UnlockBatorBallOnce runs when this ad completes.
                AdManager.Instance.OnVideoComplete = null;
                AdManager.Instance.OnVideoComplete += UnlockBatorBallOnce;
                AdManager.Instance.ShowVideoAd();
                break;
            case "DoubleRewards":
                // Unlike WatchAndEquip, this case checks that a video is available before
                // replacing the callback. An unavailable video leaves the button with no effect.
                if (AdManager.Instance.IsVideoAdAvailable())
                {
                    AdManager.Instance.OnVideoComplete = null;
                    AdManager.Instance.OnVideoComplete += DoubleRewardCoins;
                    AdManager.Instance.ShowVideoAd();
                }
                break;
            case "ContestPoints":
                // The pop-up is closed by its back button or by the escape handler set in
                // OnEnable.
                contestPointSummary.SetActive(true);
                break;
            case "ContestPointsBackBtn":
                contestPointSummary.SetActive(false);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Reports the World Cup result for the tournament completion types and then loads the main
    /// menu scene.
    /// </summary>
    void GoToMainMenu()
    {
        // The check matches names containing "Tournament", which covers TournamentMatchComplete
        // and TournamentComplete; TournamentKnockOut is excluded explicitly.
        if (_gameCompleteType.ToString().Contains("Tournament") && _gameCompleteType != GameCompleteType.TournamentKnockOut)
            WorldCup.Instance.OnMatchComplete(InGameManager.Instance.worldCupMatchResult);

        SingleTon<GameManager>.Instance.LoadLevel(Enums.Scenes.MainMenu);
    }

    /// <summary>
    /// Picks one store item type at random from the candidates for the current mode, stores it in
    /// gameEndStoreItemType, and returns true when that item is still worth offering, meaning it is
    /// not yet purchased or unlocked.
    /// </summary>
    bool CheckStoreDisplay(GameEndStoreItemType particularStoreItemType = GameEndStoreItemType.None)
    {
        bool itemUnlock = false;
        bool showStoreItem = false;
        // Reset before the pick, so the field never keeps a choice from an earlier call.
        gameEndStoreItemType = GameEndStoreItemType.None;

        List<GameEndStoreItemType> itemsList = new List<GameEndStoreItemType>();
        // Daily, story and series modes offer only the bat or the ball, chosen by whether the
        // current challenge is a batting challenge.
        if (SingleTon<GameManager>.Instance.GameMode == GameMode.DailyChallenge || SingleTon<GameManager>.Instance.GameMode == GameMode.Story || SingleTon<GameManager>.Instance.GameMode == GameMode.Series)
        {
            if (SingleTon<ChallengeManager>.Instance.currentChallenge.IsBattingChallenge())
            {
                itemsList.Add(GameEndStoreItemType.Bat);
            }
            else
            {
                itemsList.Add(GameEndStoreItemType.Ball);
            }
        }
        else
        {
            // This branch runs only for modes other than daily, story and series, so the inner
            // check is true and the candidates are ball, bat, overs, players and stadiums.
            itemsList.Add(GameEndStoreItemType.Ball);
            itemsList.Add(GameEndStoreItemType.Bat);
            if (SingleTon<GameManager>.Instance.GameMode != GameMode.Story
             && SingleTon<GameManager>.Instance.GameMode != GameMode.Series)
            {
                itemsList.Add(GameEndStoreItemType.Overs);
                itemsList.Add(GameEndStoreItemType.Players);
                itemsList.Add(GameEndStoreItemType.Stadiums);
            }
        }

        // A specific type passed by the caller replaces the whole candidate list, so the random
        // pick below can only return that type.
        if (particularStoreItemType != GameEndStoreItemType.None)
        {
            itemsList.Clear();
            itemsList.Add(particularStoreItemType);
        }

        // The int overload of Random.Range excludes its maximum. With 5 candidates the index is 0
        // to 4; with a single candidate it is 0.
        int randomIndex = UnityEngine.Random.Range(0, itemsList.Count);
        gameEndStoreItemType = itemsList[randomIndex];

        int startIndex;
        int endIndex;
        // Each case sets itemUnlock to true when the offer would be pointless, for example when
        // the item was already bought or when nothing of that kind is still locked.
        switch (gameEndStoreItemType)
        {
            case GameEndStoreItemType.Bat:
                startIndex = 0;
                endIndex = 7;
                // The bat offer is hidden once Bats_Advanced_Bat_1 has been bought; the ball case
                // below does the same with Balls_Brown.
                if (SingleTon<StoreManager>.Instance.IsAlreadyPurchased(StoreManager.StoreItems.Bats_Advanced_Bat_1))
                    itemUnlock = true;
                break;
            case GameEndStoreItemType.Ball:
                startIndex = 7;
                endIndex = 16;
                if (SingleTon<StoreManager>.Instance.IsAlreadyPurchased(StoreManager.StoreItems.Balls_Brown))
                    itemUnlock = true;
                break;
            case GameEndStoreItemType.Overs:
                // The overs offer depends only on the unlock status of overs pack entry 7.
                itemUnlock = ItemsUnlockManager.OversPack.Instance.ItemUnlockedStatus(7);
                break;
            case GameEndStoreItemType.Stadiums:
                bool stadiumAvailableToDisplay = false;
                // The stadium enum's member count sets the loop bound. The offer stays open if at
                // least one stadium id from 1 upward is still locked.
                int stadiumCount = Enum.GetNames(typeof(ItemsUnlockManager.StadiumPack.StadiumPackEnum)).Length;
                for (int i = 1; i < stadiumCount; i++) //Skipping the stadium id "0" as its of added by default.
                {
                    if (ItemsUnlockManager.StadiumPack.Instance.ItemUnlockedStatus(i) == false)
                    {
                        stadiumAvailableToDisplay = true;
                        break;
                    }
                }
                if (stadiumAvailableToDisplay == false)
                    itemUnlock = true;
                else
                    itemUnlock = false;
                break;
            case GameEndStoreItemType.Players:
                // Players are never treated as unlocked, so a Players pick always returns true.
                itemUnlock = false;
                break;
            case GameEndStoreItemType.Tournaments:
                bool stadiumAvailableToDisplayInTournaments = false;
                // Same rule as stadiums, applied to the tournaments pack: the offer stands while
                // any tournament id from 1 upward is locked.
                int tournamentsCount = Enum.GetNames(typeof(ItemsUnlockManager.TournamentsPack.TournamentsPackenum)).Length;
                for (int i = 1; i < tournamentsCount; i++)
                {
                    if (ItemsUnlockManager.TournamentsPack.Instance.ItemUnlockedStatus(i) == false)
                    {
                        stadiumAvailableToDisplayInTournaments = true;
                        break;
                    }
                }
                if (stadiumAvailableToDisplayInTournaments == false)
                    itemUnlock = true;
                else
                    itemUnlock = false;
                break;
            default:
                break;
        }

        // The result is the inverse of itemUnlock; a pick that falls through to default leaves
        // itemUnlock false and returns true.
        if (itemUnlock)
            showStoreItem = false;
        else
            showStoreItem = true;

        return showStoreItem;
    }

    /// <summary>
    /// Fills the store panel with the name, description and image of the item chosen by the last
    /// CheckStoreDisplay, sets which store section the main menu should open, and shows the panel.
    /// </summary>
    void EnableStoreScreen()
    {
        string itemName = string.Empty;
        string itemDescription = string.Empty;
        switch (gameEndStoreItemType)
        {
            case GameEndStoreItemType.Bat:
                string batResource = "Store/BAT_4";

                itemName = "ADVANCED BAT";
                itemDescription = SingleTon<StoreSrilankaItemsDescription>.Instance.descriptionText[StoreManager.StoreItems.Bats_Advanced_Bat_1];
                SingleTon<GameManager>.Instance.whatToShowOnStoreScreen = "Bats";
                GlobalHelper.FindChildGameObject(storePanel.transform, "ItemImg", true).GetComponent<Image>().sprite = Resources.Load<Sprite>(batResource);

                // The watch-and-equip offer depends on whether Retry or Next is already active.
                // EnableElements must therefore run before this method, as the callers in
                // SetRequiredElements do.
                if (IsElementEnabled("Retry") || IsElementEnabled("Next"))
                {
                    if (AdManager.Instance.IsVideoAdAvailable())
                    {
                        GameObject obj = GlobalHelper.FindChildGameObject(storePanel.transform, "WatchAndEquip", true);
                        if (obj != null) obj.SetActive(true);
                        // The value 6 is what UnlockBatorBallOnce later writes to EquippedBatId
                        // when the video completes.
                        curentProposedItem = 6;
                    }

                }
                break;
            case GameEndStoreItemType.Ball:
                string ballResource = "Store/Ball_6";

                itemName = "BROWN BALL";
                itemDescription = SingleTon<StoreSrilankaItemsDescription>.Instance.descriptionText[StoreManager.StoreItems.Balls_Brown];
                SingleTon<GameManager>.Instance.whatToShowOnStoreScreen = "Balls";
                GlobalHelper.FindChildGameObject(storePanel.transform, "ItemImg", true).GetComponent<Image>().sprite = Resources.Load<Sprite>(ballResource);

                if (IsElementEnabled("Retry") || IsElementEnabled("Next"))
                {
                    if (AdManager.Instance.IsVideoAdAvailable())
                    {
                        GameObject obj = GlobalHelper.FindChildGameObject(storePanel.transform, "WatchAndEquip", true);
                        if (obj != null) obj.SetActive(true);
                        // The value 15 is what UnlockBatorBallOnce writes to EquippedBallId for
                        // the ball offer.
                        curentProposedItem = 15;
                    }
                }
                break;
            case GameEndStoreItemType.Overs:
                itemName = "FIFTY OVERS";
                itemDescription = "CHALLENGE YOUR OPPONENT WITH NEW SET OF OVERS";
                SingleTon<GameManager>.Instance.whatToShowOnStoreScreen = "Overs";
                // Overs, stadium and tournament images come from ResourceItems by name; the bat,
                // ball and players images are loaded from Resources paths.
                GlobalHelper.FindChildGameObject(storePanel.transform, "ItemImg", true).GetComponent<Image>().sprite = ResourceItems.Instance.GetStoreImageByName("Overs");
                break;
            case GameEndStoreItemType.Stadiums:
                List<int> stadiumsList = new List<int>();
                int stadiumCount = Enum.GetNames(typeof(ItemsUnlockManager.StadiumPack.StadiumPackEnum)).Length;
                for (int i = 1; i < stadiumCount; i++) //Skipping the stadium id "0" as its of added by default.
                {
                    if (ItemsUnlockManager.StadiumPack.Instance.ItemUnlockedStatus(i) == false)
                    {
                        stadiumsList.Add(i);
                    }
                }

                // Chooses among the still-locked stadium ids found above. CheckStoreDisplay
                // returned true only when at least one exists, so the list is non-empty when that
                // order is kept.
                int randomIndex = UnityEngine.Random.Range(0, stadiumsList.Count);
                itemDescription = "TRY THIS STADIUM FOR NEW GAME EXPERIENCE";
                SingleTon<GameManager>.Instance.whatToShowOnStoreScreen = "Stadiums";
                // Only the Colombo and Galle ids set a name and image. Any other id keeps the
                // shared description, with an empty name and the previous image.
                switch ((ItemsUnlockManager.StadiumPack.StadiumPackEnum)stadiumsList[randomIndex])
                {
                    case ItemsUnlockManager.StadiumPack.StadiumPackEnum.Colombo:
                        itemName = "COLOMBO STADIUM";
                        GlobalHelper.FindChildGameObject(storePanel.transform, "ItemImg", true).GetComponent<Image>().sprite = ResourceItems.Instance.GetStoreImageByName("Colombo_0");


                        break;
                    case ItemsUnlockManager.StadiumPack.StadiumPackEnum.Galle:
                        itemName = "GALLE STADIUM";
                        GlobalHelper.FindChildGameObject(storePanel.transform, "ItemImg", true).GetComponent<Image>().sprite = ResourceItems.Instance.GetStoreImageByName("Galle_0");


                        break;
                }
                break;
            case GameEndStoreItemType.Players:
                string playerResource = "Players/Custom";

                itemName = "3 STAR PLAYERS";
                itemDescription = "3 STAR PLAYERS ARE POWERFUL AND REALLY GOOD AT HITTING LOFT SHOTS";
                SingleTon<GameManager>.Instance.whatToShowOnStoreScreen = "Players";
                GlobalHelper.FindChildGameObject(storePanel.transform, "ItemImg", true).GetComponent<Image>().sprite = Resources.Load<Sprite>(playerResource);

                break;
            case GameEndStoreItemType.Tournaments:
                List<int> tournamentsList = new List<int>();
                int tournamentsCount = Enum.GetNames(typeof(ItemsUnlockManager.TournamentsPack.TournamentsPackenum)).Length;
                for (int i = 1; i < tournamentsCount; i++)
                {
                    if (ItemsUnlockManager.TournamentsPack.Instance.ItemUnlockedStatus(i) == false)
                    {
                        tournamentsList.Add(i);
                    }
                }

                // Picks one locked tournament the same way; the switch below maps each known id to
                // its name and store image.
                int randomIndex1 = UnityEngine.Random.Range(0, tournamentsList.Count);
                itemDescription = "TRY THIS TOURNAMENT FOR NEW GAME EXPERIENCE";
                SingleTon<GameManager>.Instance.whatToShowOnStoreScreen = "Tournaments";
                switch ((ItemsUnlockManager.TournamentsPack.TournamentsPackenum)tournamentsList[randomIndex1])
                {
                    case ItemsUnlockManager.TournamentsPack.TournamentsPackenum.AsiaCup:
                        itemName = "ASIA CUP";
                        GlobalHelper.FindChildGameObject(storePanel.transform, "ItemImg", true).GetComponent<Image>().sprite = ResourceItems.Instance.GetStoreImageByName("Store_Asia_cup");


                        break;
                    case ItemsUnlockManager.TournamentsPack.TournamentsPackenum.BigBash:
                        itemName = "BASH LEAGUE";
                        GlobalHelper.FindChildGameObject(storePanel.transform, "ItemImg", true).GetComponent<Image>().sprite = ResourceItems.Instance.GetStoreImageByName("Store_BBL_Cup");


                        break;
                    case ItemsUnlockManager.TournamentsPack.TournamentsPackenum.IPL:
                        itemName = "IPL";
                        GlobalHelper.FindChildGameObject(storePanel.transform, "ItemImg", true).GetComponent<Image>().sprite = ResourceItems.Instance.GetStoreImageByName("Store_IPL_Cup");


                        break;
                    case ItemsUnlockManager.TournamentsPack.TournamentsPackenum.WorldT20:
                        itemName = "WORLD T20";
                        GlobalHelper.FindChildGameObject(storePanel.transform, "ItemImg", true).GetComponent<Image>().sprite = ResourceItems.Instance.GetStoreImageByName("Store_WT20_Cup");


                        break;
                    case ItemsUnlockManager.TournamentsPack.TournamentsPackenum.WorldCup:
                        itemName = "WORLD CUP";
                        GlobalHelper.FindChildGameObject(storePanel.transform, "ItemImg", true).GetComponent<Image>().sprite = ResourceItems.Instance.GetStoreImageByName("Store_World_Cup");


                        break;
                }
                break;
        }
        // Name and info texts are written after the switch. Types that set nothing leave them as
        // empty strings.
        GlobalHelper.FindChildGameObject(storePanel.transform, "ItemName", true).GetComponent<Text>().text = itemName;
        GlobalHelper.FindChildGameObject(storePanel.transform, "ItemInfo", true).GetComponent<Text>().text = itemDescription;

        // The panel becomes visible only here; SetRequiredElements hides it at the start of each
        // rebuild.
        storePanel.SetActive(true);
    }

    /// <summary>
    /// The target of the delayed Invoke in the multiplayer branch; it re-enables the Menu button
    /// five seconds after it was disabled.
    /// </summary>
    void ResetMenu()
    {
        EnableMenu(true);
    }

    /// <summary>
    /// Builds the layout for _gameCompleteType from the won and lost flags. It sets the title and
    /// info texts, the pending reward, the visible elements and any store offer, then writes the
    /// claim button label. Update calls it again if the type changes.
    /// </summary>
    void SetRequiredElements()
    {
        string _contestUserNickName = string.Empty;
        string _contestUserName = string.Empty;
        // In a contest, the stored user name is read from PlayerPrefs, and the nickname is looked
        // up under the email key plus that name; without a name, both strings stay empty for the
        // score submission.
        if (SingleTon<GameManager>.Instance.isInContest)
        {
            _contestUserName = PlayerPrefs.GetString(ContestModeUI.prefsUserName, string.Empty);
            if (!_contestUserName.Equals(string.Empty))
                _contestUserNickName = PlayerPrefs.GetString(ContestModeUI.prefsEmail + _contestUserName, string.Empty);

        }


        // Hides any store offer from a previous build; only the paths that call EnableStoreScreen
        // show it again.
        if (storePanel != null)
            storePanel.SetActive(false);

        // Checking for "First Win"
        if (_isuserWon)
            PluginController.CallAchivementID(AchievementNames.First_win, false);

        // Each case picks its own title, info text, reward and element list. A case that handles
        // only won and lost leaves the previous texts when neither flag is set.
        switch (_gameCompleteType)
        {
            case GameCompleteType.MultiplayerModeCompleted:

                // The batting side marks the game complete and has its menu locked for five
                // seconds; the other side sends GAMEOVER, which in turn lets Update unlock a
                // waiting menu.
                if (SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer)
                {
                    if (SingleTon<NetworkEventManager>.Instance.isBatting)
                    {

                        SingleTon<NetworkEventManager>.Instance.SetEventState(NetworkEventManager.NetEvent.GAMECOMPLETE);
                        EnableMenu(false);
                        Invoke("ResetMenu", 5f);
                    }
                    else
                        SingleTon<NetworkEventManager>.Instance.SetEventState(NetworkEventManager.NetEvent.GAMEOVER);
                }
                // Committing the data player stats have collected till now
                if (_playerStats)
                    _playerStats.SaveUserDetails();

                if (_isuserWon)
                {
                    SetTitle(TextUtils.Get(Locale.YOU_WON));
                    SetInfoTxt(TextUtils.Get(Locale.YOU_WON_AGAINST, SingleTon<NetworkEventManager>.Instance.OtherTeamName));
                    SetTeamFlag();

                    // A multiplayer win is worth a fixed 100 coins.
                    _rewardsToAdd = 100;

                    List<string> elems1 = new List<string>();
                    elems1.Add("InfoTextBG");
                    elems1.Add("ClaimReward");
                    elems1.Add("WorldCupImg");
                    EnableElements(elems1);
                }
                else if (_isUserLost)
                {
                    // On a loss, the store offer replaces the info text: with an offer, the title
                    // carries the loss message, and only Menu stays beside the store panel.
                    bool storeDisplayStatus = CheckStoreDisplay();
                    if (storeDisplayStatus == false)
                    {
                        SetTitle(TextUtils.Get(Locale.YOU_LOST));
                        SetInfoTxt(TextUtils.Get(Locale.YOU_LOST_AGAINST, SingleTon<NetworkEventManager>.Instance.OtherTeamName));

                        List<string> elems2 = new List<string>();
                        elems2.Add("InfoTextBG");
                        elems2.Add("Menu");
                        EnableElements(elems2);
                    }
                    else
                    {
                        SetTitle(TextUtils.Get(Locale.YOU_LOST_AGAINST, SingleTon<NetworkEventManager>.Instance.OtherTeamName));

                        List<string> elems3 = new List<string>();
                        elems3.Add("Menu");
                        EnableElements(elems3);

                        EnableStoreScreen();
                    }
                }
                else
                {
                    SetTitle(TextUtils.Get(Locale.MATCH_DRAW));
                    SetInfoTxt(TextUtils.Get(Locale.IT_S_A_TIE));

                    List<string> elems3 = new List<string>();
                    elems3.Add("InfoTextBG");
                    elems3.Add("Menu");
                    EnableElements(elems3);
                }
                break;
            case GameCompleteType.ExhibitionMatchComplete:
            case GameCompleteType.TestMatchComplete:
                // Committing the data player stats have collected till now
                if (_playerStats)
                    _playerStats.SaveUserDetails();

                if (_isuserWon)
                {
                    SetTitle(TextUtils.Get(Locale.YOU_WON));
                    SetInfoTxt(TextUtils.Get(Locale.YOU_HAVE_WON_THE_MATCH));
                    SetTeamFlag();

                    // A test match win pays 200 coins. An exhibition win pays the overs-based
                    // amount, halved when innings were skipped; for example, a table value of 75
                    // becomes 37 by integer division.
                    if(_gameCompleteType == GameCompleteType.TestMatchComplete)
                        _rewardsToAdd = 200;
                    else
                        _rewardsToAdd = GameMechanics.Instance.IsSkipInnings ? GetRewardCoins()/2 : GetRewardCoins();

                    List<string> elems1 = new List<string>();
                    elems1.Add("Flag");
                    elems1.Add("InfoTextBG");
                    elems1.Add("ClaimReward");
                    EnableElements(elems1);
                }
                else if (_isUserLost)
                {
                    bool storeDisplayStatus = CheckStoreDisplay();
                    if (storeDisplayStatus == false)
                    {
                        SetTitle(TextUtils.Get(Locale.YOU_LOST));
                        SetInfoTxt(TextUtils.Get(Locale.YOU_HAVE_LOST_THE_MATCH));

                        List<string> elems3 = new List<string>();
                        elems3.Add("InfoTextBG");
                        elems3.Add("Menu");
                        elems3.Add("Retry");
                        EnableElements(elems3);
                    }
                    else
                    {
                        SetTitle(TextUtils.Get(Locale.YOU_HAVE_LOST_THE_MATCH));
                        List<string> elems4 = new List<string>();
                        elems4.Add("Menu");
                        elems4.Add("Retry");
                        EnableElements(elems4);


                        EnableStoreScreen();
                    }
                }
                else
                {
                    SetTitle(TextUtils.Get(Locale.MATCH_DRAW));
                    SetInfoTxt(TextUtils.Get(Locale.IT_S_A_TIE));

                    List<string> elems3 = new List<string>();
                    elems3.Add("InfoTextBG");
                    elems3.Add("Menu");
                    elems3.Add("Retry");
                    EnableElements(elems3);
                }

                //submit contest score
                if (SingleTon<GameManager>.Instance.isInContest)
                {
                    // Contest scores are submitted with the user and nickname read at the top of
                    // this method. GetPlayerScore picks the live score or the target depending on
                    // who is batting.
                    InGameManager.Instance.ContestScores.SubmitScore(GetPlayerScore(), _contestUserName, _contestUserNickName);
                }


                break;
            case GameCompleteType.TournamentMatchComplete:
                if (_isuserWon)
                {
                    SetTitle(TextUtils.Get(Locale.YOU_WON));
                    SetInfoTxt(TextUtils.Get(Locale.YOU_HAVE_WON_THE_MATCH));
                    SetTeamFlag();

                    // The tournament reward depends on the current WorldCup stage; see
                    // SetTournamentReward.
                    SetTournamentReward();

                    List<string> elems2 = new List<string>();
                    elems2.Add("Flag");
                    elems2.Add("InfoTextBG");
                    elems2.Add("ClaimReward");
                    elems2.Add("SpecialButtons");
                    EnableElements(elems2);

                    // Called again after EnableElements so the DoubleRewards button follows video
                    // availability. EnableElements already performs the same check.
                    CheckSpecialButtonStatus();
                }
                else if (_isUserLost)
                {
                    bool storeDisplayStatus = CheckStoreDisplay();
                    if (storeDisplayStatus == false)
                    {
                        SetTitle(TextUtils.Get(Locale.YOU_LOST));
                        SetInfoTxt(TextUtils.Get(Locale.YOU_HAVE_LOST_THE_MATCH));

                        List<string> elems2 = new List<string>();
                        elems2.Add("InfoTextBG");
                        elems2.Add("Menu");
                        elems2.Add("Next");
                        EnableElements(elems2);
                    }
                    else
                    {
                        SetTitle(TextUtils.Get(Locale.YOU_HAVE_LOST_THE_MATCH));
                        List<string> elems4 = new List<string>();
                        elems4.Add("Menu");
                        elems4.Add("Next");
                        EnableElements(elems4);

                        EnableStoreScreen();
                    }
                }
                else
                {
                    SetTitle(TextUtils.Get(Locale.MATCH_DRAW));
                    SetInfoTxt(TextUtils.Get(Locale.IT_S_A_TIE));

                    List<string> elems3 = new List<string>();
                    elems3.Add("InfoTextBG");
                    elems3.Add("Menu");
                    elems3.Add("Next");
                    EnableElements(elems3);
                }

                if (SingleTon<GameManager>.Instance.isInContest)
                {
                    InGameManager.Instance.ContestScores.SubmitScore(GetPlayerScore(), _contestUserName, _contestUserNickName);
                }

                break;
            // A knockout shows a fixed message with Menu only; no reward is set in this branch.
            case GameCompleteType.TournamentKnockOut:
                SetTitle(TextUtils.Get(Locale.KO));
                SetInfoTxt(TextUtils.Get(Locale.TOURN_K_O));
                SetTeamFlag();

                List<string> elems5 = new List<string>();
                elems5.Add("InfoTextBG");
                elems5.Add("Menu");
                EnableElements(elems5);
                break;
            // Tournament completion shows a win, a loss or a tie, then always reports the final
            // match to WorldCup and checks the Conqueror achievement for both pools.
            case GameCompleteType.TournamentComplete:
                if (_isuserWon)
                {
                    SetTitle(TextUtils.Get(Locale.TOURN_WON));
                    SetInfoTxt(TextUtils.Get(Locale.YOU_WON_TOURN));

                    SetTournamentReward();

                    List<string> elems2 = new List<string>();
                    elems2.Add("WorldCupImg");
                    elems2.Add("InfoTextBG");
                    elems2.Add("ClaimReward");
                    EnableElements(elems2);
                }
                else if (_isUserLost)
                {
                    bool storeDisplayStatus = CheckStoreDisplay(GameEndStoreItemType.Tournaments);
                    if (storeDisplayStatus == false)
                    {
                        SetTitle(TextUtils.Get(Locale.LOST_TOURN));
                        SetInfoTxt(TextUtils.Get(Locale.YOU_LOST_TOURN));

                        List<string> elems2 = new List<string>();
                        elems2.Add("InfoTextBG");
                        elems2.Add("Menu");
                        EnableElements(elems2);
                    }
                    else
                    {
                        SetTitle(TextUtils.Get(Locale.YOU_LOST_TOURN));

                        List<string> elems4 = new List<string>();
                        elems4.Add("Menu");
                        EnableElements(elems4);

                        EnableStoreScreen();
                    }
                }
                else
                {
                    // A tie at this stage offers ReMatch, which restarts the level without leaving
                    // the screen flow.
                    SetTitle(TextUtils.Get(Locale.TIE));
                    SetInfoTxt(TextUtils.Get(Locale.YOU_NEED_TO_REPLAY_MATCH));

                    List<string> elems3 = new List<string>();
                    elems3.Add("InfoTextBG");
                    elems3.Add("Menu");
                    elems3.Add("ReMatch");
                    EnableElements(elems3);
                }

                // Reporting the match here updates the pool tables before CheckIsPlayerConqueror
                // reads them.
                WorldCup.Instance.OnMatchComplete(InGameManager.Instance.worldCupMatchResult);
                CheckIsPlayerConqueror(WorldCup.Instance.PoolATable);
                CheckIsPlayerConqueror(WorldCup.Instance.PoolBTable);
                break;
            case GameCompleteType.TimerModeComplete:

                // Timer-mode coins come from InGameManager. The total coin label shows the store
                // balance read at this moment.
                _rewardsToAdd = InGameManager.Instance.TimerModeCoinsEarned;
                if(_totalCoinsTxt)
                {
                    _totalCoinsTxt.text = SingleTon<StoreManager>.Instance.GetCoins().ToString();
                }
                // Dominator mode pays its reward straight away with AddCoins and saves the
                // challenge as done, so its layout has no claim button. Timer mode shows the high
                // score and the current score instead.
                if (SingleTon<GameManager>.Instance.GameMode == GameMode.Dominator)
                {
                    if (_isuserWon && !_isUserLost)
                    {
                        SetTitle("Dominator Challenge Complete");
                        // int.Parse throws a FormatException if the challenge's reward item text
                        // is not an integer.
                        int rewardCoin = int.Parse((SingleTon<DominatorModeManager>.Instance.currentChallenge.rewardItem).ToString());
                        Debug.Log("DOMINATOR MODE----GAME COMPLETE----REWARDCOIN:" + rewardCoin);
                        SingleTon<StoreManager>.Instance.AddCoins(rewardCoin, false);
                        CustomChallengeSaveSystem.Instance.SaveDominatorMode(null, SingleTon<DominatorModeManager>.Instance.currentChallenge.challengeID.ToString(), CustomChallengeSaveSystem.Mode.Dominator);
                        SetInfoTxt("Congratulation you have rewarded with " + rewardCoin.ToString() + " coins");
                        List<string> elems2 = new List<string>();
                        elems2.Add("InfoTextBG");
                        elems2.Add("Menu");
                        EnableElements(elems2);
                    }
                    else if (!_isuserWon && _isUserLost)
                    {
                        SetTitle("Dominator Challenge Lost");
                        SetInfoTxt("You lost the challenge, Better luck next time");
                        List<string> elems2 = new List<string>();
                        elems2.Add("InfoTextBG");
                        elems2.Add("Menu");
                        elems2.Add("Retry");
                        EnableElements(elems2);
                    }
                }
                else if (SingleTon<GameManager>.Instance.GameMode == GameMode.TimerMode)
                {
                    SetTitle(string.Empty);
                    // The info text uses rich-text color tags to show the high score and the
                    // current score in red on two lines.
                    SetInfoTxt(TextUtils.Get(Locale.HIGH_SCORE) + " : <color=red>" + GameMechanics.Instance.THighscore.ToString() + "</color> \n " + TextUtils.Get(Locale.CURRENT_SCORE) + " : <color=red>" + GameMechanics.Instance.TScore.ToString() + "</color>");

                    List<string> elems2 = new List<string>();
                    elems2.Add("GalrotroCoins");
                    elems2.Add("SpecialButtons");
                    elems2.Add("InfoTextBG");
                    elems2.Add("Menu");
                    elems2.Add("Retry");
                    EnableElements(elems2);
                }
                break;
            case GameCompleteType.StoryModeChallengeCompleted:
            case GameCompleteType.SeriesModeChallengeCompleted:
                if (_isuserWon)
                {
                    SetTitle(TextUtils.Get(Locale.SUCCESS));

                    List<string> elems2 = new List<string>();
                    elems2.Add("InfoTextBG");
                    elems2.Add("ClaimReward");
                    EnableElements(elems2);

                    // Story wins advance the saved story index and set a coin or item reward.
                    // Series wins do the same for the series, except for the series matched below.
                    if (_gameCompleteType == GameCompleteType.StoryModeChallengeCompleted)
                    {
                        SetInfoTxt(TextUtils.Get(Locale.STORY_WON));
                        SetCurrentmodeProgress(GameMode.Story);
                        SetStoryChallengeReward();
                    }
                    else
                    {
                        if (SingleTon<SeriesModeManager>.Instance.CurrentSeries.seriesName == SeriesModeConfig.SeriesName.IPLChallenge)
                        {
                            SetInfoTxt(string.Format("YOU HAVE WON A PREMIER LEAGUE CHALLENGE!"));
                            // For that series, the challenge is saved as done and its coins are
                            // added at once. The second EnableElements call then replaces the
                            // earlier element set, so ClaimReward is hidden and Menu is shown.
                            CustomChallengeSaveSystem.Instance.SaveDominatorMode(null, SingleTon<SeriesModeManager>.Instance.currentSeriesChallenges.challengeID.ToString(), CustomChallengeSaveSystem.Mode.IPL);
                            int rewardCoin = int.Parse((SingleTon<SeriesModeManager>.Instance.currentSeriesChallenges.rewardItem).ToString());
                            SingleTon<StoreManager>.Instance.AddCoins(rewardCoin, false);
                            List<string> elems1 = new List<string>();
                            elems1.Add("InfoTextBG");
                            elems1.Add("Menu");
                            EnableElements(elems1);
                        }
                        else
                        {
                            SetInfoTxt(TextUtils.Get(Locale.YOU_WON_SERIES));
                            SetCurrentmodeProgress(GameMode.Series);
                            SetSeriesChallengeReward();
                        }
                    }
                }
                else if (_isUserLost)
                {
                    // elems1 is shared by every loss path below; each path adds Menu and Retry
                    // before applying it.
                    bool storeDisplayStatus = CheckStoreDisplay();
                    List<string> elems1 = new List<string>();
                    if (storeDisplayStatus == false)
                    {
                        SetTitle(TextUtils.Get(Locale.FAILED));
                        SetInfoTxt(TextUtils.Get(Locale.STORY_LOST));

                        elems1.Add("InfoTextBG");
                        elems1.Add("Menu");
                        elems1.Add("Retry");
                        EnableElements(elems1);
                    }
                    else
                    {
                        // With a store offer, the title names the mode that was lost, since the
                        // info text is not shown beside the store panel.
                        if (_gameCompleteType != GameCompleteType.StoryModeChallengeCompleted)
                        {
                            if (SingleTon<SeriesModeManager>.Instance.CurrentSeries.seriesName == SeriesModeConfig.SeriesName.IPLChallenge)
                            {
                                SetTitle(string.Format("YOU HAVE LOST A PREMIER LEAGUE CHALLENGE!"));
                                elems1.Add("Menu");
                                elems1.Add("Retry");
                                EnableElements(elems1);
                                EnableStoreScreen();
                            }
                            else
                            {
                                SetTitle(string.Format("YOU HAVE LOST A SERIES MODE CHALLENGE!"));
                                elems1.Add("Menu");
                                elems1.Add("Retry");
                                EnableElements(elems1);
                                EnableStoreScreen();
                            }
                        }
                        else
                        {
                            SetTitle(TextUtils.Get(Locale.STORY_LOST));
                            elems1.Add("Menu");
                            elems1.Add("Retry");
                            EnableElements(elems1);
                            EnableStoreScreen();
                        }
                    }
                }
                break;
            case GameCompleteType.StoryModeCompleted:
            case GameCompleteType.SeriesModeCompleted:
                if (_isuserWon)
                {
                    SetTitle(TextUtils.Get(Locale.SUCCESS));

                    List<string> elems2 = new List<string>();
                    elems2.Add("InfoTextBG");
                    elems2.Add("ClaimReward");
                    EnableElements(elems2);

                    // Completing the whole mode uses the same reward steps as a single challenge
                    // win, with the completion message.
                    if (_gameCompleteType == GameCompleteType.StoryModeCompleted)
                    {
                        SetInfoTxt(TextUtils.Get(Locale.STORY_COMPLETE));
                        SetCurrentmodeProgress(GameMode.Story);
                        SetStoryChallengeReward();
                    }
                    else
                    {
                        if (SingleTon<SeriesModeManager>.Instance.CurrentSeries.seriesName == SeriesModeConfig.SeriesName.IPLChallenge)
                        {
                            SetInfoTxt(string.Format("YOU HAVE WON A PREMIER LEAGUE CHALLENGE!"));
                            CustomChallengeSaveSystem.Instance.SaveDominatorMode(null, SingleTon<SeriesModeManager>.Instance.currentSeriesChallenges.challengeID.ToString(), CustomChallengeSaveSystem.Mode.IPL);
                            int rewardCoin = int.Parse((SingleTon<SeriesModeManager>.Instance.currentSeriesChallenges.rewardItem).ToString());
                            SingleTon<StoreManager>.Instance.AddCoins(rewardCoin, false);
                            List<string> elems1 = new List<string>();
                            elems1.Add("InfoTextBG");
                            elems1.Add("Menu");
                            EnableElements(elems1);
                        }
                        else
                        {
                            SetInfoTxt(TextUtils.Get(Locale.SERIES_COMPLETE));
                            SetCurrentmodeProgress(GameMode.Series);
                            SetSeriesChallengeReward();
                        }
                    }

                }
                else if (_isUserLost)
                {
                    // A loss after the last challenge offers Menu and Retry and no store offer.
                    SetTitle(TextUtils.Get(Locale.FAILED));
                    SetInfoTxt(TextUtils.Get(Locale.LOST_CHALLENGE));
                    List<string> elems1 = new List<string>();
                    elems1.Add("InfoTextBG");
                    elems1.Add("Menu");
                    elems1.Add("Retry");
                    EnableElements(elems1);
                }
                break;
            // Sixer-mode wins show the reward breakdown, the challenge position and the coin
            // balance, and advance the saved challenge index.
            case GameCompleteType.SuperSixesChallengeCompleted:
                if (_isuserWon)
                {
                    SetTitle(TextUtils.Get(Locale.SUCCESS));

                    List<string> elems2 = new List<string>();
                    elems2.Add("InfoTextBG");
                    elems2.Add("ClaimReward");
                    elems2.Add("CoinsHolder");
                    elems2.Add("RewardTextBG");
                    elems2.Add("SuperSixesChallengeBG");
                    EnableElements(elems2);

                    SetInfoTxt("YOU HAVE WON THE SUPER SIXES MODE CHALLENGE!");
                    // Sets _rewardsToAdd and the reward breakdown text; see
                    // SetSuperSixesChallengeReward.
                    SetSuperSixesChallengeReward();
                    // Builds text such as "CHALLENGE : 3/10" from the challenge id and the total
                    // number of sixer challenges.
                    SetChallengeIndexText("CHALLENGE : " + SingleTon<SuperSixesModeManager>.Instance.currentChallenge.challengeID + "/" + SingleTon<SuperSixesModeManager>.Instance.superSixesChallenges.Count);
                    SetCoinsTxt(SingleTon<StoreManager>.Instance.GetCoins().ToString());
                    SetCurrentmodeProgress(GameMode.HitSixer);
                }
                else if (_isUserLost)
                {
                    SetTitle(TextUtils.Get(Locale.FAILED));
                    SetInfoTxt("YOU HAVE LOST THE SUPER SIXES MODE CHALLENGE!");
                    List<string> elems1 = new List<string>();
                    elems1.Add("InfoTextBG");
                    elems1.Add("Menu");
                    elems1.Add("Retry");
                    EnableElements(elems1);
                }
                break;
            case GameCompleteType.SuperSixesCompleted:
                if (_isuserWon)
                {
                    SetTitle(TextUtils.Get(Locale.SUCCESS));

                    List<string> elems2 = new List<string>();
                    elems2.Add("InfoTextBG");
                    elems2.Add("ClaimReward");
                    elems2.Add("CoinsHolder");
                    elems2.Add("RewardTextBG");
                    elems2.Add("SuperSixesChallengeBG");
                    EnableElements(elems2);

                    SetInfoTxt(TextUtils.Get(Locale.STORY_COMPLETE));
                    SetSuperSixesChallengeReward();
                    SetCoinsTxt(SingleTon<StoreManager>.Instance.GetCoins().ToString());
                    SetChallengeIndexText("CHALLENGE : " + SingleTon<SuperSixesModeManager>.Instance.currentChallenge.challengeID + "/" + SingleTon<SuperSixesModeManager>.Instance.superSixesChallenges.Count);
                    SetCurrentmodeProgress(GameMode.HitSixer);
                }
                else if (_isUserLost)
                {
                    SetTitle(TextUtils.Get(Locale.FAILED));
                    SetInfoTxt(TextUtils.Get(Locale.LOST_CHALLENGE));
                    List<string> elems1 = new List<string>();
                    elems1.Add("InfoTextBG");
                    elems1.Add("Menu");
                    elems1.Add("Retry");
                    EnableElements(elems1);
                }
                break;
            case GameCompleteType.DailyChallengeCompleted:
                if (_isuserWon)
                {
                    // The daily task manager is told the challenge finished before the reward is
                    // read from rewardsPerTask.
                    SingleTon<DailyTaskManager>.Instance.OnFinishChallenge();
                    SetTitle(TextUtils.Get(Locale.SUCCESS));
                    SetInfoTxt("CHALLENGE COMPLETED");
                    SetDailyChallengeReward();
                    List<string> elems2 = new List<string>();
                    elems2.Add("InfoTextBG");
                    elems2.Add("ClaimReward");
                    EnableElements(elems2);
                }
                else if (_isUserLost)
                {
                    bool storeDisplayStatus = CheckStoreDisplay();
                    if (storeDisplayStatus == false)
                    {
                        SetTitle(TextUtils.Get(Locale.FAILED));
                        SetInfoTxt(TextUtils.Get(Locale.LOST_CHALLENGE));
                        List<string> elems1 = new List<string>();
                        elems1.Add("InfoTextBG");
                        elems1.Add("Menu");
                        elems1.Add("Retry");
                        EnableElements(elems1);
                    }
                    else
                    {
                        SetTitle(TextUtils.Get(Locale.LOST_CHALLENGE));
                        List<string> elems1 = new List<string>();
                        elems1.Add("Menu");
                        elems1.Add("Retry");
                        EnableElements(elems1);
                        EnableStoreScreen();
                    }
                }
                break;
            case GameCompleteType.ChallengeCompleted:
                if (_isuserWon)
                {
                    SetTitle(TextUtils.Get(Locale.SUCCESS));
                    SetInfoTxt(TextUtils.Get(Locale.CHALLENGE_COMPLETE));
                    // The reward is read before the stars are updated; both come from the current
                    // challenge.
                    SetChallengeReward();
                    UpdateStars();
                    List<string> elems2 = new List<string>();
                    elems2.Add("InfoTextBG");
                    elems2.Add("Stars");
                    elems2.Add("ClaimReward");
                    EnableElements(elems2);
                }
                else if (_isUserLost)
                {
                    bool storeDisplayStatus = CheckStoreDisplay();
                    if (storeDisplayStatus == false)
                    {
                        SetTitle(TextUtils.Get(Locale.FAILED));
                        SetInfoTxt(TextUtils.Get(Locale.LOST_CHALLENGE));

                        List<string> elems1 = new List<string>();
                        elems1.Add("InfoTextBG");
                        elems1.Add("Menu");
                        elems1.Add("Retry");
                        EnableElements(elems1);
                    }
                    else
                    {
                        SetTitle(TextUtils.Get(Locale.LOST_CHALLENGE));
                        List<string> elems1 = new List<string>();
                        elems1.Add("Menu");
                        elems1.Add("Retry");
                        EnableElements(elems1);
                        EnableStoreScreen();
                    }
                }
                break;
            default:
                break;
        }

        // The claim label shows the amount followed by the localized claim word. For example, 200
        // gives "200 " plus that word, while 0 leaves only a leading space before it.
        if (_claimRewardTxt)
            _claimRewardTxt.text = (_rewardsToAdd != 0 ? _rewardsToAdd.ToString() : string.Empty) + " " + TextUtils.Get(Locale.CLAIM);
    }

    /// <summary>
    /// Copies the stage's configured reward into GameMechanics.RewardCoins and then into
    /// _rewardsToAdd. A stage with no case keeps whatever RewardCoins already held.
    /// </summary>
    void SetTournamentReward()
    {
        switch (WorldCup.Instance.CurrentState)
        {
            case WorldCup.Stage.Leauges:
                GameMechanics.Instance.RewardCoins = GameConsts.Consts.tournametLeagueReward;
                break;
            case WorldCup.Stage.Quarters:
                GameMechanics.Instance.RewardCoins = GameConsts.Consts.tournametQuatersReward;
                break;
            case WorldCup.Stage.SemiFinals:
                GameMechanics.Instance.RewardCoins = GameConsts.Consts.tournametSemiReward;
                break;
            case WorldCup.Stage.Finals:
                GameMechanics.Instance.RewardCoins = GameConsts.Consts.tournametFinalReward;
                break;
        }

        _rewardsToAdd = GameMechanics.Instance.RewardCoins;
    }

    /// <summary>
    /// Daily challenges pay a flat per-task amount held by DailyTaskManager.
    /// </summary>
    void SetDailyChallengeReward()
    {
        _rewardsToAdd = SingleTon<DailyTaskManager>.Instance.rewardsPerTask;
    }

    /// <summary>
    /// Without a reward type, the coin amount depends on the saved story index: below 10 it pays
    /// 50, otherwise 100. With a reward type, SetGameEndRewardType takes over.
    /// </summary>
    void SetStoryChallengeReward()
    {
        if (string.IsNullOrEmpty(SingleTon<StoryModeManager>.Instance.currentStoryChallenge.rewardType))
        {
            // This reads the saved index directly; SetCurrentmodeProgress, which runs before this
            // call in the win branches, writes StoryModeCurrentIndex instead.
            int index = SaveManager.GetInt("S@Index", 0);
            _rewardsToAdd = index < 10 ? 50 : 100;
        }
        else
        {
            SetGameEndRewardType(SingleTon<StoryModeManager>.Instance.currentStoryChallenge.rewardType);
        }
    }

    /// <summary>
    /// A series challenge without a reward type pays 100 coins. Otherwise the typed reward is
    /// resolved through SetGameEndRewardType.
    /// </summary>
    void SetSeriesChallengeReward()
    {
        if (string.IsNullOrEmpty(SingleTon<SeriesModeManager>.Instance.currentSeriesChallenges.rewardType))
        {
            _rewardsToAdd = 100;
        }
        else
        {
            SetGameEndRewardType(SingleTon<SeriesModeManager>.Instance.currentSeriesChallenges.rewardType);
        }
    }

    /// <summary>
    /// Adds the challenge reward and, when a bonus is available, the bonus to _rewardsToAdd, and
    /// builds a one- or two-line breakdown. For example, a reward item of "50" and a bonus item of
    /// "20" give 70.
    /// </summary>
    void SetSuperSixesChallengeReward()
    {
        string rewardStr = string.Empty;
        if (!string.IsNullOrEmpty(SingleTon<SuperSixesModeManager>.Instance.currentChallenge.rewardType))
        {
            int reward = -1;
            // A reward item that does not parse leaves _rewardsToAdd unchanged, though the text
            // still shows the raw item.
            if (int.TryParse(SingleTon<SuperSixesModeManager>.Instance.currentChallenge.rewardItem, out reward))
                _rewardsToAdd = reward;
            rewardStr = "CHALLENGE REWARD : " + SingleTon<SuperSixesModeManager>.Instance.currentChallenge.rewardItem;
        }

        // The bonus is added on top of the current value, which is the reward set just above or,
        // when no reward type exists, whatever _rewardsToAdd held before.
        if (SingleTon<SuperSixesModeManager>.Instance.IsBonusAvalilable() && !string.IsNullOrEmpty(SingleTon<SuperSixesModeManager>.Instance.currentChallenge.bonusType))
        {
            int bonus = -1;
            if (int.TryParse(SingleTon<SuperSixesModeManager>.Instance.currentChallenge.bonusItem, out bonus))
                _rewardsToAdd += bonus;

            rewardStr += "\nCHALLENGE BONUS : " + SingleTon<SuperSixesModeManager>.Instance.currentChallenge.bonusItem;
        }
        // The breakdown is empty when neither a reward nor a bonus applied.
        SetRewardTxt(rewardStr);
    }

    /// <summary>
    /// The challenge computes its own reward from what was achieved.
    /// </summary>
    void SetChallengeReward()
    {
        _rewardsToAdd = SingleTon<ChallengeManager>.Instance.currentChallenge.GetAchievedReward();
    }

    /// <summary>
    /// Toggles only the Menu button's interactable state; it stays visible either way.
    /// </summary>
    void EnableMenu(bool isEnabled)
    {
        UIUtil.SetInteractability(GlobalHelper.FindChildGameObject(transform, "Menu", true).GetComponent<Button>(), isEnabled);
    }

    /// <summary>
    /// Makes exactly the named tracked elements active and all other tracked elements inactive.
    /// Names that match no tracked element are ignored. It then re-checks the DoubleRewards button.
    /// </summary>
    void EnableElements(List<string> elems)
    {
        foreach (GameObject obj in elements)
        {
            if (elems.Contains(obj.name))
                obj.SetActive(true);
            else
                obj.SetActive(false);
        }
        // Runs after the visibility change because the check reads whether SpecialButtons is now
        // active in the hierarchy.
        CheckSpecialButtonStatus();
    }

    /// <summary>
    /// Unlike EnableElements, this changes only the named element and leaves every other one as it
    /// is. Every tracked element with that name is changed.
    /// </summary>
    void EnableButton(string name, bool val = true)
    {
        foreach (GameObject obj in elements)
        {
            if (obj.name == name)
                obj.SetActive(val);
        }
    }

    /// <summary>
    /// Reports the element's own active flag (activeSelf), not whether its parents are active too.
    /// An unknown name returns false.
    /// </summary>
    bool IsElementEnabled(string elementName)
    {
        foreach (GameObject obj in elements)
        {
            if (obj.name.Equals(elementName))
                return obj.activeSelf;
        }
        return false;
    }



    void SetTitle(string title)
    {
        if (_titleTxt)
            _titleTxt.text = title;
    }

    void SetInfoTxt(string txt)
    {
        if (_infoTxt)
            _infoTxt.text = txt;
    }

    void SetRewardTxt(string txt)
    {
        if (_rewardTxt)
            _rewardTxt.text = txt;
    }

    void SetCoinsTxt(string txt)
    {
        if (_coinsTxt)
            _coinsTxt.text = txt;
    }

    void SetChallengeIndexText(string txt)
    {
        if (_challengeTxt)
            _challengeTxt.text = txt;
    }

    /// <summary>
    /// Sets both result flags from the current mode's challenge status, or, for match modes, from
    /// the winning team name. Challenge modes compare against Completed and Failed, so any other
    /// status leaves both flags false.
    /// </summary>
    void SetMatchResult(out bool isUserWon, out bool isUserLost)
    {
        if (SingleTon<GameManager>.Instance.GameMode == GameMode.Challenge)
        {
            isUserWon = (SingleTon<ChallengeManager>.Instance.currentChallenge.challengeStatus == ChallengeStatus.Completed) ? true : false;
            isUserLost = (SingleTon<ChallengeManager>.Instance.currentChallenge.challengeStatus == ChallengeStatus.Failed) ? true : false;
        }
        else if (SingleTon<GameManager>.Instance.GameMode == GameMode.Story)
        {
            isUserWon = (SingleTon<StoryModeManager>.Instance.currentStoryChallenge.challengeStatus == ChallengeStatus.Completed) ? true : false;
            isUserLost = (SingleTon<StoryModeManager>.Instance.currentStoryChallenge.challengeStatus == ChallengeStatus.Failed) ? true : false;
        }
        else if (SingleTon<GameManager>.Instance.GameMode == GameMode.Series)
        {
            isUserWon = (SingleTon<SeriesModeManager>.Instance.currentSeriesChallenges.challengeStatus == ChallengeStatus.Completed) ? true : false;
            isUserLost = (SingleTon<SeriesModeManager>.Instance.currentSeriesChallenges.challengeStatus == ChallengeStatus.Failed) ? true : false;
        }
        else if (SingleTon<GameManager>.Instance.GameMode == GameMode.DailyChallenge)
        {
            isUserWon = (SingleTon<DailyTaskManager>.Instance.currentTask.challengeStatus == ChallengeStatus.Completed) ? true : false;
            isUserLost = (SingleTon<DailyTaskManager>.Instance.currentTask.challengeStatus == ChallengeStatus.Failed) ? true : false;
        }
        else if (SingleTon<GameManager>.Instance.GameMode == GameMode.TestMatch)
        {
            isUserWon = (TestMatchData.Instance.Result == TestMatchData.WinningCondition.WON) ? true : false;
            isUserLost = (TestMatchData.Instance.Result == TestMatchData.WinningCondition.LOST) ? true : false;
            // Reading the test-match result also stops the test match, so this has to happen after
            // the result is final.
            TestMatchData.Instance.StopTestMatch();
        }
        else if (SingleTon<GameManager>.Instance.GameMode == GameMode.Dominator)
        {
            isUserWon = (SingleTon<DominatorModeManager>.Instance.currentChallenge.challengeStatus == ChallengeStatus.Completed) ? true : false;
            isUserLost = (SingleTon<DominatorModeManager>.Instance.currentChallenge.challengeStatus == ChallengeStatus.Failed) ? true : false;
        }
        else if (SingleTon<GameManager>.Instance.GameMode == GameMode.HitSixer)
        {
            isUserWon = (SingleTon<SuperSixesModeManager>.Instance.currentChallenge.challengeStatus == ChallengeStatus.Completed) ? true : false;
            isUserLost = (SingleTon<SuperSixesModeManager>.Instance.currentChallenge.challengeStatus == ChallengeStatus.Failed) ? true : false;
        }
        else
        {
            // The default path compares the winning team name with TeamA as a win and TeamB as a
            // loss. A name matching neither, such as for a tie, leaves both false.
            isUserWon = (SingleTon<SessionManager>.Instance.GetWinningTeamName() == SingleTon<GameManager>.Instance.TeamA.ToString()) ? true : false;
            isUserLost = (SingleTon<SessionManager>.Instance.GetWinningTeamName() == SingleTon<GameManager>.Instance.TeamB.ToString()) ? true : false;
        }
    }

    /// <summary>
    /// The flag image index is the TeamA enum value minus one, so a TeamA value of 1 maps to
    /// element 0. The null and length checks skip the assignment when the images are unavailable.
    /// </summary>
    void SetTeamFlag()
    {
        if (_flagImg && _resourceItems && _resourceItems.TeamImages_Edge.Length > 0)
            _flagImg.sprite = _resourceItems.TeamImages_Edge[(int)SingleTon<GameManager>.Instance.TeamA - 1];
    }

    /// <summary>
    /// Grants the Conqueror achievement when the player's team appears in the given pool with as
    /// many wins as matches played. A team that has played no matches also satisfies that equality.
    /// </summary>
    void CheckIsPlayerConqueror(Dictionary<Nation, WorldCup.TeamStats> PoolTable)
    {
        foreach (KeyValuePair<Nation, WorldCup.TeamStats> item in PoolTable)
        {
            if (SingleTon<GameManager>.Instance.TeamA == item.Key)
            {
                // Checking for "Conqueror"
                if (item.Value.matchesPlayed == item.Value.matchesWon)
                {
                    PluginController.CallAchivementID(AchievementNames.Conqueror, false);
                }

            }
        }
    }

    /// <summary>
    /// Advances the stored position of the given mode by one, capped at the mode's challenge count.
    /// With 10 challenges, a saved index of 3 becomes 4, and 9 or more becomes 10.
    /// </summary>
    void SetCurrentmodeProgress(GameMode mode)
    {
        if (mode == GameMode.Story)
        {
            int count = SingleTon<StoryModeManager>.Instance.storyModeChallenges.Count;
            int index = SaveManager.GetInt("S@Index", 0);
            // The pre-increment changes index before the comparison, so the cap applies to the new
            // value.
            index = ++index < count ? index : count;
            SingleTon<StoryModeManager>.Instance.StoryModeCurrentIndex = index;
        }
        else if (mode == GameMode.Series)
        {
            int count = SingleTon<SeriesModeManager>.Instance.TotalSeriesChallanges();
            int index = SingleTon<SeriesModeManager>.Instance.SeriesModeCurrentIndex;
            index = ++index < count ? index : count;
            SingleTon<SeriesModeManager>.Instance.SeriesModeCurrentIndex = index;
        }
        else if (mode == GameMode.HitSixer)
        {
            int count = SingleTon<SuperSixesModeManager>.Instance.superSixesChallenges.Count;
            int index = SaveManager.GetInt("SuperSixes@Index", 0);
            index = ++index < count ? index : count;
            SingleTon<SuperSixesModeManager>.Instance.CurrentChallengeindex = index;
        }
    }

    /// <summary>
    /// Turns on the first N stars for the N earned by the current challenge. For example, 2 stars
    /// turn on toggles 0 and 1 and turn off toggle 2.
    /// </summary>
    void UpdateStars()
    {
        if (_stars.Length > 0)
        {
            int noOfStars = (int)ChallengeSaveSystem.Instance.GetStarsAchievedByChallengeId(SingleTon<ChallengeManager>.Instance.currentChallenge.challengeID);
            for (int i = 0; i < _stars.Length; i++)
            {
                _stars[i].isOn = (i < noOfStars) ? true : false;
            }
        }
    }

    /// <summary>
    /// Coin rewards go through AddCoins. Item rewards are parsed from the current story or series
    /// challenge's reward item string; Enum.Parse throws when that string is not a member name.
    /// </summary>
    void ClaimReward()
    {
        // The None type pays coins the same way as the Coins type. A reward type that
        // GetRewardType could not recognise therefore pays whatever _rewardsToAdd holds.
        if (gameEndRewardType == GameEndRewardType.None)
        {
            SingleTon<StoreManager>.Instance.AddCoins(_rewardsToAdd, true);
        }
        else
        {
            string rewardItem = string.Empty;

            // The item string comes from the series challenge in series mode and from the story
            // challenge in every other mode.
            rewardItem = GetCurrentRewardItem();

            switch (gameEndRewardType)
            {
                case GameEndRewardType.Coins:
                    SingleTon<StoreManager>.Instance.AddCoins(_rewardsToAdd, true);
                    break;
                case GameEndRewardType.OverPack:
                    ItemsUnlockManager.Instance.GetorSet_RewardedOversPack(false, (ItemsUnlockManager.OversPack.OverPackEnum)Enum.Parse(typeof(ItemsUnlockManager.OversPack.OverPackEnum), rewardItem));
                    break;
                case GameEndRewardType.Stadium:
                    ItemsUnlockManager.Instance.GetorSet_RewardedStadiumPack(false, (StoreManager.StoreItems)Enum.Parse(typeof(StoreManager.StoreItems), rewardItem));
                    break;
                case GameEndRewardType.Player:
                    int playerDbId = -1;
                    // A player reward must be a numeric database id. Text that is not a number
                    // logs an error and grants nothing.
                    if (int.TryParse(rewardItem, out playerDbId))
                    {
                        ItemsUnlockManager.Instance.GetorSet_RewardedPlayer(false, playerDbId);
                    }
                    else
                    {
                        Debug.LogError("GameComplete - Rewarded PlayerId, " + rewardItem + " is failed to convert into integer");
                    }
                    break;
                default:
                    Debug.LogError("GameComplete - Unkown GameEnd Reward Type, " + gameEndRewardType);
                    break;
            }
        }
    }

    /// <summary>
    /// Classifies a reward type string by substring, checked in this order, so a string containing
    /// both COINS and STADIUM counts as Coins. The checks are case-sensitive. A string with none of
    /// them logs an error and returns None.
    /// </summary>
    GameEndRewardType GetRewardType(string str)
    {
        if (str.Contains("COINS"))
            return GameEndRewardType.Coins;
        else if (str.Contains("OVERPACK"))
            return GameEndRewardType.OverPack;
        else if (str.Contains("STADIUM"))
            return GameEndRewardType.Stadium;
        else if (str.Contains("PLAYER"))
            return GameEndRewardType.Player;

        Debug.LogError("GameComplete - Unknown Reward Type found, " + str);
        return GameEndRewardType.None;
    }

    void SetGameEndRewardType(string rewardType)
    {
        // Only the Coins type changes _rewardsToAdd here; item types are granted later in
        // ClaimReward from the same reward item string.
        gameEndRewardType = GetRewardType(rewardType);
        switch (gameEndRewardType)
        {
            case GameEndRewardType.Coins:
                int reward = -1;
                // The coin amount is read from the story or series challenge. An item that is not
                // a number leaves the current reward as it was.
                if (int.TryParse(GetCurrentRewardItem(), out reward))
                    _rewardsToAdd = reward;
                break;
            case GameEndRewardType.OverPack:
                break;
            case GameEndRewardType.Stadium:
                break;
            case GameEndRewardType.Player:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Story and series share this lookup. Modes other than Series fall back to the story
    /// challenge.
    /// </summary>
    string GetCurrentRewardItem()
    {
        if (SingleTon<GameManager>.Instance.GameMode == GameMode.Series)
            return SingleTon<SeriesModeManager>.Instance.currentSeriesChallenges.rewardItem;
        return SingleTon<StoryModeManager>.Instance.currentStoryChallenge.rewardItem;
    }

    /// <summary>
    /// GameEndRewardType is declared in the order Coins, OverPack, Stadium, Player, None. The field
    /// above starts at None, which the claim code treats as a plain coin payment.
    /// </summary>
    enum GameEndRewardType { Coins, OverPack, Stadium, Player, None };
    /// <summary>
    /// GameEndStoreItemType is declared in the order Bat, Ball, Overs, Stadiums, Players,
    /// Tournaments, None; None is the reset value in CheckStoreDisplay and the default for its
    /// parameter.
    /// </summary>
    enum GameEndStoreItemType { Bat, Ball, Overs, Stadiums, Players, Tournaments, None };


    /// <summary>
    /// Opens the story upgrade pop-up, looked up under UIScreenManager by name, only in story mode
    /// and only when upgrade data exists and says it can be shown.
    /// </summary>
    void CheckForPlayerUpgradeScreen()
    {
        if (SingleTon<GameManager>.Instance.GameMode == GameMode.Story
            && SingleTon<StoryModeManager>.Instance.playerUpgradeData != null
            && SingleTon<StoryModeManager>.Instance.playerUpgradeData.CanShowUpgradeScreen())
        {
            GameObject playerUpgradeUI = GlobalHelper.FindChildGameObject(UIScreenManager.Instance.transform, "StoryModeUpgrade", true);
            if (playerUpgradeUI != null)
            {
                playerUpgradeUI.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Returns the live score when TeamA is the current batting side; otherwise it returns the
    /// target score.
    /// </summary>
    int GetPlayerScore()
    {
        int playerScore = 0;

        if (SingleTon<SessionManager>.Instance.GetCurrentBattingTeam() == SingleTon<GameManager>.Instance.TeamA)
        {
            playerScore = SingleTon<SessionManager>.Instance.GetCurrentBattingTeamScore();
        }
        else
        {
            playerScore = SingleTon<GameManager>.Instance.TartgetScore.Value;
        }

        return playerScore;
    }

    /// <summary>
    /// Maps the match's overs count to the coin reward configured in ProjectSettings. An overs
    /// count not listed, such as 4, returns 0, and the claim label then shows no number.
    /// </summary>
    int GetRewardCoins()
    {
        switch (SingleTon<GameManager>.Instance.numberOfOvers)
        {
            case 2:
                return SingleTon<GameManager>.Instance.ProjectSettings.TwoOvers;
            case 3:
                return SingleTon<GameManager>.Instance.ProjectSettings.ThreeOvers;
            case 5:
                return SingleTon<GameManager>.Instance.ProjectSettings.FiveOvers;
            case 10:
                return SingleTon<GameManager>.Instance.ProjectSettings.TenOvers;
            case 20:
                return SingleTon<GameManager>.Instance.ProjectSettings.TwentyOvers;
            case 30:
                return SingleTon<GameManager>.Instance.ProjectSettings.ThirtyOvers;
            case 50:
                return SingleTon<GameManager>.Instance.ProjectSettings.FiftyOvers;
        }
        return 0;
    }

    /// <summary>
    /// After a successful watch-and-equip video, the button text changes to EQUIPPED and the button
    /// can no longer be pressed.
    /// </summary>
    void MarkVideoButtonAsEquipped()
    {
        GameObject obj = GlobalHelper.FindChildGameObject(storePanel.transform, "WatchAndEquip", true);
        if (obj != null)
        {
            Button obtnbtn = obj.GetComponent<Button>();
            if (obtnbtn != null)
            {
                Text txt = obj.GetComponentInChildren<Text>();
                txt.text = "EQUIPPED";
                obtnbtn.interactable = false;
            }

        }
    }

    /// <summary>
    /// The video callback for WatchAndEquip. On success it writes the offered id to the equipped
    /// bat or ball, depending on which value EnableStoreScreen stored; with -1 or a failed video,
    /// nothing changes.
    /// </summary>
    void UnlockBatorBallOnce(bool res)
    {
        if (res)
        {
            if (curentProposedItem == 6)
            {
                SingleTon<StoreManager>.Instance.EquippedBatId = curentProposedItem;
                MarkVideoButtonAsEquipped();
            }
            if (curentProposedItem == 15)
            {
                SingleTon<StoreManager>.Instance.EquippedBallId = curentProposedItem;
                MarkVideoButtonAsEquipped();
            }
        }
    }

    /// <summary>
    /// The video callback for DoubleRewards, also called with false from the claim handler. Success
    /// doubles the pending coins, for example 100 to 200, and the label then shows only the number.
    /// Either way the DoubleRewards button is hidden.
    /// </summary>
    void DoubleRewardCoins(bool res)
    {
        if (res)
        {
            _rewardsToAdd = _rewardsToAdd * 2;
            _claimRewardTxt.text = _rewardsToAdd.ToString();
        }
        GameObject obj = GlobalHelper.FindChildGameObject(transform, "DoubleRewards", true);
        if (obj != null)
            obj.SetActive(false);
    }

    /// <summary>
    /// Can hide DoubleRewards when no video is available, but never shows it again. The button is
    /// only changed when SpecialButtons and the button itself are active in the hierarchy.
    /// </summary>
    void CheckSpecialButtonStatus()
    {
        // Find returns the first tracked element whose name contains SpecialButtons. Awake adds
        // one, so this lookup does not return null.
        if (elements.Find(item => item.name.Contains("SpecialButtons")).activeInHierarchy)
        {
            GameObject obj = GlobalHelper.FindChildGameObject(transform, "DoubleRewards", true);
            if (obj != null && obj.activeInHierarchy)
                obj.SetActive(AdManager.Instance.IsVideoAdAvailable());
        }
    }
}
