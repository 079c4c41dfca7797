/*
 * Runs the game's challenge modes end to end and checks their status, stars, rewards and saved
 * progress. Every test begins with FreshStart, directly or through StartSuperSixes, and builds by
 * hand the objects a screen or the stadium would hold. It then feeds deliveries through Ball as
 * BallCompleted events and advances frames before asserting. NextStart stands for a second launch:
 * it clears the cached save singletons so a test can check what was kept. The daily-challenge test
 * also starts WebServer so the challenge list is read from its files. Stadium and Ball are
 * internal so other tests in the assembly can share them.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Privador;
using Privador.GameConsts.Enums;
using Privador.GameEvents;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Stadium;

public class ChallengeTests
{
    /// <summary>The stadium's scoring objects (Stadium.ScoringStadium) for India against Australia, with the HUD holding the given texts.</summary>
    internal static HUD Stadium(params string[] hudTexts)
    {
        // The two nations are set on the game object before LoadTeams is handed it. ScoringStadium
        // then builds the HUD that Stadium returns.
        GameManager game = SingleTon<GameManager>.Instance;
        game.TeamA = Nation.India;
        game.TeamB = Nation.Australia;
        LoadTeams(game);
        ScoringStadium(hudTexts);
        return HUD.Instance;
    }

    /// <summary>A delivery as the stadium reports it when it is over.</summary>
    internal static void Ball(int runs, WicketType wicket = WicketType.None, int batsman = 1, BallType type = BallType.Valid)
    {
        BallData ball = new BallData();
        // Only the ball type varies; the other two arguments stay fixed for every delivery these
        // tests bowl.
        ball.SetBallData(28, type, false);
        ball.SetBattingData(batsman, Vector3.zero, Vector3.zero, 1f);
        ball.SetScoreInfo(runs, 0);
        // With no wicket the dismissed batsman is -1; otherwise the striker given in batsman is
        // the one out.
        ball.SetWicketsInfo(wicket, wicket == WicketType.None ? -1 : batsman);
        // The event is queued, not raised. The two frames after it let the queue and its listeners
        // act, so an assert right after a Ball call already sees that ball counted.
        EventManager.Instance.QueueEvent(new BallCompleted(ball));
        GameWorld.Frames(2);
    }

    /// <summary>The save systems are plain C# singletons that load once per process: a next start makes them anew.</summary>
    static void NextStart()
    {
        GameWorld.Restart();
        foreach (Type t in new[] { typeof(ChallengeSaveSystem), typeof(CustomChallengeSaveSystem) })
        {
            // Nulling the private static _instance makes the next Instance access build the save
            // system anew from stored data. If the field were renamed, GetField would return null
            // and SetValue would throw.
            t.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
    }

    /// <summary>
    /// Unlike NextStart alone, this first calls GameWorld.NewStart rather than only Restart, then
    /// resets both save singletons.
    /// </summary>
    internal static void FreshStart()
    {
        GameWorld.NewStart();
        NextStart();
        EngineLoop.SceneBuilder = null;   // a scene load only clears the world: the test builds what the scene holds
    }

    [Fact]
    public void AChallengePickedOnItsScreenIsWonByItsTargetAndItsStarsAreKept()
    {
        FreshStart();
        GameManager game = SingleTon<GameManager>.Instance;
        // The challenge screen's play button picks the tile's challenge and sets its overs.
        GameObject tile = new GameObject("Challenge_1");
        Child(tile, "StarPanel").AddComponent<Image>();
        Child(tile, "PlayChallenge").AddComponent<Button>();
        ChallengeUI ui = tile.AddComponent<ChallengeUI>();
        GameObject screen = new GameObject("Challenges");
        ChallengesUIManager grid = screen.AddComponent<ChallengesUIManager>();
        // An empty star sprite array, so the tile has no star art to show.
        grid.starSprite = new Sprite[0];
        grid.enabled = false;                                // the grid's prefabs are art: the tile is built here
        tile.transform.SetParent(screen.transform, false);
        Challenge first = ChallengeManager.Instance.challenges[0];   // ScoreRuns: 20 in 2 overs; 25 for two stars
        // Binds the tile to challenge 1; the play button below reaches the challenge only through
        // this tile.
        ui.Init(first);
        challengesUIScreen picker = screen.AddComponent<challengesUIScreen>();
        foreach (string t in new[] { "id", "desc", "one", "two", "three", "reward" }) Child(screen, t).AddComponent<Text>();
        Text[] texts = screen.GetComponentsInChildren<Text>();
        picker._challengeID = texts[0]; picker.ChallengeDescription = texts[1]; picker._oneStarDescTxt = texts[2];
        picker._twoStarDescTxt = texts[3]; picker._threeStarDescTxt = texts[4]; picker.RewardText = texts[5];
        picker.challengeDecImg = Child(screen, "img").AddComponent<Image>();
        picker._starImgs = new Image[0];
        new GameObject("UIScreenManager").AddComponent<Privador.UI.UIScreenManager>();
        Button play = new GameObject("PlayChallenge").AddComponent<Button>();
        // The challengeinfoObj on the pressed button is how picker.OnClick finds which tile, and
        // so which challenge, was chosen.
        play.gameObject.AddComponent<challengeinfoObj>().ChallengeUIObj = ui;
        // Cleared first so the Assert.Same below proves OnClick set it.
        ChallengeManager.Instance.currentChallenge = null;
        picker.OnClick(play);
        Assert.Same(first, ChallengeManager.Instance.currentChallenge);
        Assert.Equal(2, game.numberOfOvers);
        Assert.Equal("300", picker.RewardText.text);

        game.GameMode = GameMode.Challenge;
        // The briefing before play shows the challenge's number and its batting sprite.
        GameObject brief = new GameObject("ChallengeInfo");
        // Kept inactive while its texts, toggles and sprites are added, so whatever ChallengeInfo
        // does on activation sees the finished hierarchy.
        brief.SetActive(false);
        foreach (string t in new[] { "Title", "ChallengeDesc", "StarDescription", "RewardsTxt", "ChallengeIDTxt", "StoryDesc", "StoryGamePlayTxt" }) Child(brief, t).AddComponent<Text>();
        GameObject story = Child(brief, "StoryModeInfo");
        foreach (string n in new[] { "SeriesImage", "Image" }) Child(story, n);
        GameObject stars = Child(brief, "ChallengeInfo");
        for (int i = 1; i <= 3; i++) Child(stars, "Star" + i).AddComponent<Toggle>();
        Image type = Child(brief, "ChallengeTypeImg").AddComponent<Image>();
        ChallengeInfo info = brief.AddComponent<ChallengeInfo>();
        info.battingChallengeSprite = Sprite.Create(null, new Rect(), Vector2.zero);
        info.bowlingChallengeSprite = Sprite.Create(null, new Rect(), Vector2.zero);
        brief.SetActive(true);
        // Challenge 1's number is shown padded to two digits.
        Assert.Equal("01", GlobalHelper.FindChildGameObject(brief.transform, "ChallengeIDTxt", true).GetComponent<Text>().text);
        Assert.Same(info.battingChallengeSprite, type.sprite);

        Stadium();
        first.StartChallenge();
        // 6 + 6 + 4 = 16 runs, still short of 20, so the challenge stays in progress.
        Ball(6); Ball(6); Ball(4);
        Assert.Equal(16, first.challengeProgressTracker.runsScored);
        Assert.Equal(ChallengeStatus.InProgress, first.challengeStatus);
        Ball(6);                                             // 22 passes the target of 20, short of 25
        Assert.Equal(ChallengeStatus.Completed, first.challengeStatus);
        Assert.Equal(1, first.challengeProgressTracker.Stars);
        // One star earns 50, against the 300 the picker showed as the challenge's reward.
        Assert.Equal(50, first.GetAchievedReward());

        NextStart();
        // Read back after NextStart, so these values come from storage, not from the earlier
        // in-memory instance.
        Assert.Equal(ChallengeStarType.Star_One, ChallengeSaveSystem.Instance.GetStarsAchievedByChallengeId(1));
        Assert.True(ChallengeSaveSystem.Instance.IsChallengeCompleted(1));
    }

    [Fact]
    public void AChallengeIsLostByItsOwnRuleBeforeItsOversRunOut()
    {
        FreshStart();
        SingleTon<GameManager>.Instance.GameMode = GameMode.Challenge;
        // The first challenge in the list whose type is RestrictScore.
        Challenge restrict = ChallengeManager.Instance.challenges.Find(c => c.challengeType == ChallengeType.RestrictScore);
        ChallengeManager.Instance.currentChallenge = restrict;    // concede under 20 in 2 overs
        Stadium();
        restrict.StartChallenge();
        // 18 runs conceded is still under 20, so the challenge is not yet decided.
        Ball(6); Ball(6); Ball(6);
        Assert.Equal(ChallengeStatus.InProgress, restrict.challengeStatus);
        Ball(2);                                             // 20 conceded: lost on the 4th ball
        Assert.Equal(ChallengeStatus.Failed, restrict.challengeStatus);
        Assert.Equal(0, restrict.GetAchievedReward());
        // A failed challenge is not recorded as completed.
        Assert.False(ChallengeSaveSystem.Instance.IsChallengeCompleted(restrict.challengeID));
    }

    [Fact]
    public void CompletedDominatorAndIplChallengesAreSavedOnceEachAndReadBackOnTheNextStart()
    {
        FreshStart();
        CustomChallengeSaveSystem save = CustomChallengeSaveSystem.Instance;
        // Loaded before saving, so the saves add to whatever was already stored.
        save.LoadDominatorMode();
        save.SaveDominatorMode("2", "5", CustomChallengeSaveSystem.Mode.Dominator);
        save.SaveDominatorMode("3", "7", CustomChallengeSaveSystem.Mode.Dominator);
        // A null category records challenge 7 again without adding a category. 7 shows once in the
        // result below, so a repeat is not kept twice.
        save.SaveDominatorMode(null, "7", CustomChallengeSaveSystem.Mode.Dominator);
        save.SaveDominatorMode(null, "9", CustomChallengeSaveSystem.Mode.IPL);
        save.SaveDominatorMode("4", "1", CustomChallengeSaveSystem.Mode.none);   // no mode: nothing is saved
        // Stored apart from the dominator lists and read back after the restart.
        save.SetIPLLatestChallengeID(9);

        NextStart();
        save = CustomChallengeSaveSystem.Instance;
        Assert.Equal(9, save.GetIPLLatestChallengeID());
        save.LoadDominatorMode();
        // Newest first: 3 was saved after 2. Category 4 from the Mode.none call is absent.
        Assert.Equal(new[] { 3, 2 }, save.GetUnlockedCategoryIndex());
        Assert.Equal(new[] { 7, 5 }, save.GetDominatedChallengeIndex());
        // Only the challenge saved with Mode.IPL appears here, not the dominator ones.
        Assert.Equal(new[] { 9 }, save.GetIPLChallengeIndex());
    }

    [Fact]
    public void TheDailyChallengeIsReadFromItsServerPlayedAndRecordedAsDone()
    {
        FreshStart();
        // Started before the manager asks for anything. It sets GAME_HTTP_HOSTS and
        // GAME_SERVERTIME_LINK unless they are already set.
        WebServer.Start();
        DailyTaskManager daily = SingleTon<DailyTaskManager>.Instance;
        GameWorld.Frames(2);
        daily.GetLiveChallenges();
        // Waits up to 300 frames for the server's answer. If it never arrives, the loop just ends
        // and the GetSeriesList assert fails.
        for (int i = 0; i < 300 && daily.GetChallengesBySeries("Daily") == null; i++)
        {
            GameWorld.Frames(1);
        }
        DailyTaskManager tasks = SingleTon<DailyTaskManager>.Instance;
        Assert.Equal(new[] { "Daily" }, tasks.GetSeriesList());   // the server's list replaces the bundled one
        Challenge today = tasks.GetChallengesBySeries("Daily")[0];
        Assert.Equal(101, today.challengeID);
        Assert.Equal(112, today.primaryConditions.targetScore);   // 12 more on the 100 already made
        Assert.Equal(20, today.primaryConditions.oversLimit);     // 2 more overs after 18
        Assert.False(today.locked);

        // The menu's daily screen: the series button lists its tasks, and the task's play button starts it.
        GameObject root = new GameObject("DailyChallenge");
        // Built inactive so the screen's setup runs only once the series and task prefabs are
        // assigned.
        root.SetActive(false);
        Child(Child(root, "SeriesView"), "SeriesHolder");
        GameObject holder = Child(Child(root, "TasksView"), "TasksHolder");
        DailyChallengeScreen screen = root.AddComponent<DailyChallengeScreen>();
        screen.seriesPrefab = new GameObject("Series");
        screen.seriesPrefab.AddComponent<Button>();
        screen.taskPrefab = new GameObject("Task");
        GameObject play = Child(screen.taskPrefab, "TaskPlay");
        play.AddComponent<Button>();
        play.AddComponent<Image>();
        // Both prefabs get a Caption and a Desc text.
        foreach (GameObject go in new[] { screen.seriesPrefab, screen.taskPrefab }) foreach (string n in new[] { "Caption", "Desc" }) Child(go, n).AddComponent<Text>();
        Child(play, "Text").AddComponent<Text>();
        foreach (string n in new[] { "Retry", "lock" }) Child(play, n);
        foreach (string n in new[] { "Play", "Batting", "Bowling" }) Child(screen.taskPrefab, n);
        Child(screen.seriesPrefab, "Notification");
        root.SetActive(true);
        // The series button is found by the series' name, "Daily".
        GlobalHelper.FindChildGameObject(root.transform, "Daily", true).GetComponent<Button>().onClick.Invoke();
        GameWorld.Frames(16);                                        // the task rows are built half a second later
        // The only Button in a task row is TaskPlay, so the first one under the holder is the
        // first task's play button.
        holder.GetComponentInChildren<Button>().onClick.Invoke();
        Assert.Same(today, tasks.currentTask);
        GameManager game = SingleTon<GameManager>.Instance;
        Assert.Equal(GameMode.DailyChallenge, game.GameMode);
        // The first daily task is a batting one; the keeper scene is expected only for the next
        // task.
        Assert.NotEqual(Privador.GameConsts.Enums.Scenes.KeeperMode, game.SceneToLoad);
        GameWorld.Frames(1);
        Stadium();
        today.StartChallenge();
        Ball(6);
        Assert.Equal(ChallengeStatus.InProgress, today.challengeStatus);
        // 6 + 6 = 12 more runs reach the target of 112.
        Ball(6);
        Assert.Equal(ChallengeStatus.Completed, today.challengeStatus);
        GameWorld.Frames(2);
        GameComplete over = GameOverScreen();                        // records the win
        over.OnClick(Btn("Next"));                                   // the series' next task is a keeper's
        Assert.Equal(102, tasks.currentTask.challengeID);
        Assert.Equal(Privador.GameConsts.Enums.Scenes.KeeperMode, game.SceneToLoad);

        NextStart();
        // Seen through a new DailyTaskManager instance after the restart, so the win was kept.
        Assert.True(SingleTon<DailyTaskManager>.Instance.IsChallengeComplete(101));
    }

    [Fact]
    public void DominatorHitsItsSixesAgainstItsClockAndEndsWon()
    {
        FreshStart();
        DominatorModeManager dominator = SingleTon<DominatorModeManager>.Instance;
        Challenge sixes = dominator.GetDominatorChallenges()[0];   // SIX MACHINE: 5 sixes in 120 s
        // Sets the game mode and opens the batting order with the chosen style.
        dominator.StartDominatorMode(sixes);
        GameManager game = SingleTon<GameManager>.Instance;
        Assert.Equal(GameMode.Dominator, game.GameMode);
        Assert.Equal(7, sixes.playerOrderList[0]);                  // the chosen batting style opens
        GameWorld.Frames(1);
        Stadium();
        Assert.Equal(120f, game.timerModeCurrentTimeLimit);         // its overs limit is its clock
        sixes.StartChallenge();
        // Four sixes; the four in between is not counted toward the target of five.
        Ball(6); Ball(4); Ball(6); Ball(6); Ball(6);
        Assert.Equal(ChallengeStatus.InProgress, sixes.challengeStatus);
        // The fifth six meets the target and ends the challenge won.
        Ball(6);
        Assert.Equal(ChallengeStatus.Completed, sixes.challengeStatus);
        Assert.Equal(5, sixes.challengeProgressTracker.noOfSixes);
    }

    /// <summary>
    /// index picks which super-sixes challenge the manager starts. The returned challenge has
    /// already been started in a freshly built stadium.
    /// </summary>
    internal static SuperSixesChallenge StartSuperSixes(int index = 0)
    {
        FreshStart();
        SuperSixesModeManager manager = SingleTon<SuperSixesModeManager>.Instance;
        manager.CurrentChallengeindex = index;
        manager.StartSuperSixesMode();
        GameManager game = SingleTon<GameManager>.Instance;
        Assert.Equal(GameMode.HitSixer, game.GameMode);
        Assert.Equal(Privador.GameConsts.Enums.Scenes.InGameStadium_Ice, game.SceneToLoad);
        // One frame after switching mode and scene, before the stadium is built.
        GameWorld.Frames(1);
        Stadium();
        game.hitSixerRetryClicked = true;                           // a retry: no intro commentary line
        manager.currentChallenge.StartChallenge();
        return manager.currentChallenge;
    }

    [Fact]
    public void SuperSixesUsesUpItsChancesOnBallsNotHitFarAndEndsLost()
    {
        SuperSixesChallenge challenge = StartSuperSixes();          // 80 m, 6 balls
        Assert.Equal(1, challenge.challengeID);
        Assert.Equal(6, SuperSixesModeManager.Instance.GetTotalChance());
        // Each ball hit for one run uses a chance, so six such balls use all six.
        for (int i = 0; i < 6; i++) Ball(1);
        Assert.Equal(0, SuperSixesModeManager.Instance.GetRemainingChance());
        // Running out of chances alone does not end it; the result waits until the last ball is
        // finished.
        Assert.Equal(ChallengeStatus.InProgress, challenge.challengeStatus);
        GameMechanics.Instance.bowlingBallObj.SetActive(false);     // the last ball is done with
        GameWorld.Frames(2);
        Assert.Equal(ChallengeStatus.Failed, challenge.challengeStatus);
    }

    [Fact]
    public void AHitSixerBallThatLandsPastTheTargetWinsTheChallenge()
    {
        SuperSixesChallenge challenge = StartSuperSixes();
        GameObject ball = GameMechanics.Instance.bowlingBallObj;
        // The FAKEBALL tag and HitSixerModeBattingBall make this ball's flight count for distance.
        ball.tag = "FAKEBALL";
        ball.AddComponent<HitSixerModeBattingBall>();
        // Marks the ball as hit by the bat so its movement is tracked.
        GameMechanics.Instance._ballMovementScriptObj.curBallState = BallMovement.BallState.BAT_HIT;
        // With the batsman at the origin, the distance is how far the ball lands from zero: the
        // last point, 90 along z, passes 80.
        PlayerManagement.Instance.currentBatsman.transform.position = Vector3.zero;
        foreach (Vector3 at in new[] { new Vector3(0, 20, 50), new Vector3(0, 30, 70), new Vector3(0, 15, 84), new Vector3(0, 0, 90) })
        {
            ball.transform.position = at;                           // the flight, as physics would move it
            GameWorld.Frames(1);
        }
        Assert.True(challenge.Dist >= 80f);
        GameWorld.Frames(40);                                       // the win is called a second after landing
        Assert.Equal(ChallengeStatus.Completed, challenge.challengeStatus);
        // Winning makes the bonus available.
        Assert.True(SuperSixesModeManager.Instance.IsBonusAvalilable());
    }

    [Fact]
    public void ASuperSixesChallengeOfTwoLongHitsIsNotWonByOne()
    {
        // Challenge index 1 needs two hits, each landing at 90 and past 85.
        SuperSixesChallenge challenge = StartSuperSixes(1);         // 2 hits of 85 m in 8 balls
        GameObject ball = GameMechanics.Instance.bowlingBallObj;
        ball.tag = "FAKEBALL";
        ball.AddComponent<HitSixerModeBattingBall>();
        PlayerManagement.Instance.currentBatsman.transform.position = Vector3.zero;
        for (int hit = 1; hit <= 2; hit++)
        {
            GameMechanics.Instance._ballMovementScriptObj.curBallState = BallMovement.BallState.BAT_HIT;
            // Switching the ball off and on marks a new delivery, so each flight is measured on
            // its own.
            ball.SetActive(false); ball.SetActive(true);            // a new delivery
            foreach (Vector3 at in new[] { new Vector3(0, 20, 50), new Vector3(0, 30, 70), new Vector3(0, 0, 90) })
            {
                ball.transform.position = at;
                GameWorld.Frames(1);
            }
            GameWorld.Frames(40);
            // After one long hit the challenge is still in progress; the second completes it.
            Assert.Equal(hit == 1 ? ChallengeStatus.InProgress : ChallengeStatus.Completed, challenge.challengeStatus);
            // Moving the ball state to NONE and running a frame finishes the delivery before the
            // next one.
            GameMechanics.Instance._ballMovementScriptObj.curBallState = BallMovement.BallState.NONE;
            GameWorld.Frames(1);                                    // the ball is done with
        }
    }

    [Fact]
    public void TimerModeCountsDoubledRunsUnderTheBonusEndsOnTimeAndKeepsTheBestScore()
    {
        FreshStart();
        // A stored best of 10, below what the run will reach, so the check below shows it being
        // raised.
        SaveManager.SetInt(Privador.GameConsts.Prefs.timerModeBestScore, 10);
        GameManager game = SingleTon<GameManager>.Instance;
        game.GameMode = GameMode.TimerMode;
        // A short clock so the time runs out within the frames this test advances.
        game.timerModeCurrentTimeLimit = 2;
        new GameObject("TimerAudio_Slow").AddComponent<AudioSource>();
        new GameObject("TimerAudio_Fast").AddComponent<AudioSource>();
        GameObject particles = new GameObject("ParticleManager");
        particles.SetActive(false);
        Child(particles, "TapParticle").AddComponent<ParticleSystem>();
        particles.AddComponent<ParticleManager>();
        particles.SetActive(true);
        GameObject timer = new GameObject("TimerHUD");
        timer.SetActive(false);
        foreach (string t in new[] { "TimerTxt", "CountDownTimer", "YourScore", "WicketsInfo", "SixesInfo", "FoursInfo", "VCoins", "AddedTimeTxt", "BestScore" })
            Child(timer, t).AddComponent<Text>();
        Child(timer, "Filler").AddComponent<Image>();
        Child(timer, "Timer");
        Child(Child(timer, "ScorePopup"), "Score").AddComponent<Text>();
        Child(Child(timer, "Coins"), "Count").AddComponent<Text>();
        Child(timer, "PowerUP");
        TimerModeHUD hud = timer.AddComponent<TimerModeHUD>();
        // The timer HUD is placed under the stadium's HUD before being switched on.
        HUD screen = Stadium();
        timer.transform.SetParent(screen.transform, false);
        timer.SetActive(true);
        // A zero-length countdown; after 40 frames the timer is running.
        InGameManager.Instance.StartCoutnDown(0f);
        GameWorld.Frames(40);
        Assert.True(InGameManager.Instance.StartTimer);

        // 6 runs before the bonus.
        Ball(6);
        GameObject bonus = new GameObject("TimerBonus");
        Child(bonus, "Shadow");
        bonus.AddComponent<TimerBonus>();
        GameWorld.Frames(1);
        GameObject fake = new GameObject("FakeBall") { tag = "FAKEBALL" };
        // Calls the bonus's trigger handler directly with a FAKEBALL-tagged collider.
        bonus.SendMessage("OnTriggerEnter", fake.AddComponent<BoxCollider>());   // the ball flies through it
        Assert.True(hud.PowerupActivated);
        Assert.False(bonus.activeSelf);
        Ball(4);                                                    // doubled: 8
        Ball(0, WicketType.Bowled);                                 // a wicket costs 4
        // 6 + 8 - 4 = 10.
        Assert.Equal(10, hud.Score);
        Assert.Equal(3, InGameManager.Instance.TimerModeCoinsEarned);

        GameWorld.Frames(60);                                       // the clock runs out: coins join the score
        Assert.False(InGameManager.Instance.StartTimer);
        // The 3 coins are added once the clock ends: 10 + 3 = 13.
        Assert.Equal(13, hud.Score);
        // The best kept is the highest running score: 14 before the wicket's penalty, not the final 13.
        Assert.Equal(14, SaveManager.GetInt(Privador.GameConsts.Prefs.timerModeBestScore, 0));
        GameWorld.Frames(100);
        // The completion type is set only after another 100 frames.
        Assert.Equal(GameCompleteType.TimerModeComplete, InGameManager.Instance.GameCompleteType);
    }

    [Fact]
    public void TheKeeperMiniGameStartsOnItsHudAndEndsOnItsScoreScreen()
    {
        FreshStart();
        // A stored best of 7, shown on the score screen as the high score.
        PlayerPrefs.SetInt(Launcher.bestPrefKey, 7);
        GameObject root = new GameObject("MiniGameUI");
        root.SetActive(false);
        foreach (string s in new[] { "KeeperHUD", "PauseUI", "ComicPanel" }) Child(root, s);
        GameObject over = Child(root, "GameComplete");
        over.SetActive(false);
        Child(Child(over, "InfoTextBG"), "Text").AddComponent<Text>();
        Child(Child(over, "TitleBG"), "Text").AddComponent<Text>();
        foreach (string b in new[] { "Retry", "Menu", "Next" }) Child(over, b).AddComponent<Button>();
        over.AddComponent<MiniGameOverUI>();
        MiniGameUI ui = root.AddComponent<MiniGameUI>();
        // Rank 1 decides the title shown on the score screen.
        GameWorld.Add<Launcher>().Rank = 1;
        root.SetActive(true);
        GameWorld.Frames(1);
        // Going to the HUD state shows KeeperHUD.
        ui.GoToScreen(MiniGameUI.UIState.HUD);
        Assert.True(GlobalHelper.FindChildGameObject(root.transform, "KeeperHUD", true).activeSelf);
        GameWorld.Add<Bm_SoundKeeperMode>().PlayBowlingMachineAudio(0);   // the bowling machine's animation event

        // Going to game over hides the HUD and fills in the score screen.
        ui.GoToScreen(MiniGameUI.UIState.GAME_OVER);
        GameWorld.Frames(1);
        Assert.False(GlobalHelper.FindChildGameObject(root.transform, "KeeperHUD", true).activeSelf);
        // The high score is the stored 7; no points were scored, so the current score is 0.
        Assert.Equal(TextUtils.Get(Locale.HIGH_SCORE) + " : 7\n" + TextUtils.Get(Locale.CURRENT_SCORE) + " : 0",
            over.transform.Find("InfoTextBG").GetComponentInChildren<Text>().text);
        Assert.Equal(TextUtils.Get(Locale.STORY_RANK_ONE), over.transform.Find("TitleBG").GetComponentInChildren<Text>().text);
        // The Menu button sends the game back to the main menu scene.
        over.transform.Find("Menu").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(Privador.GameConsts.Enums.Scenes.MainMenu, SingleTon<GameManager>.Instance.SceneToLoad);
    }
}
