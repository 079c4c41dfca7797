/*
 * Plays the game's career modes end to end (a series match, a World Cup tournament, a story
 * chapter and the custom-team screen) and checks what each one keeps. Each test begins with
 * FreshStart, then drives managers and screens by calling their methods and pressing buttons
 * through OnClick. It advances the simulated world with GameWorld.Frames so that queued events and
 * frame code run. Ball feeds single deliveries to a running challenge. NextStart stands for the
 * app starting again, so every check made after it reads what a new start would find rather than
 * objects the test still holds.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Privador;
using Privador.GameConsts.Enums;
using Privador.GameEvents;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Stadium;

public class CareerModesTests
{
    /// <summary>A new process: the tournament is a plain static object, made anew when the app starts again.</summary>
    static void NextStart()
    {
        GameWorld.Restart();
        // The field name must match WorldCup's private static field exactly. If it is renamed,
        // GetField returns null and the SetValue call throws a NullReferenceException.
        typeof(WorldCup).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    internal static void FreshStart()
    {
        // NewStart runs first, then everything NextStart does, so a tournament instance left by an
        // earlier test does not reach this one.
        GameWorld.NewStart();
        NextStart();
        EngineLoop.SceneBuilder = null;   // a scene load only clears the world: the test builds what the scene holds
    }

    /// <summary>
    /// Plays one valid delivery that scores the given runs and takes no wicket (WicketType.None,
    /// index -1), queued as a BallCompleted event. The two frames let the queue be processed, so a
    /// challenge counting balls has seen this one by the time Ball returns.
    /// </summary>
    static void Ball(int runs)
    {
        BallData ball = new BallData();
        ball.SetBallData(28, BallType.Valid, false);
        ball.SetBattingData(1, Vector3.zero, Vector3.zero, 1f);
        ball.SetScoreInfo(runs, 0);
        ball.SetWicketsInfo(WicketType.None, -1);
        EventManager.Instance.QueueEvent(new BallCompleted(ball));
        GameWorld.Frames(2);
    }

    /// <summary>
    /// activeSelf is the object's own flag, so a child that is switched on counts as shown even
    /// while a parent is hidden.
    /// </summary>
    static bool Shown(Component screen, string name)
    {
        return GlobalHelper.FindChildGameObject(screen.transform, name, true).activeSelf;
    }

    [Fact]
    public void EachWonSeriesMatchAdvancesTheSavedSeriesIndexAndNextPlaysTheFollowingMatch()
    {
        FreshStart();
        SeriesModeManager series = SingleTon<SeriesModeManager>.Instance;
        series.SetSeriesMode(SeriesModeConfig.SeriesName.IndVsAus);   // what the menu's series tile does
        Assert.Equal(5, series.TotalSeriesChallanges());
        Assert.Equal(0, series.SeriesModeCurrentIndex);
        series.StartSeriesMode();
        GameManager game = SingleTon<GameManager>.Instance;
        Assert.Equal(GameMode.Series, game.GameMode);
        Assert.Equal(Nation.Australia, game.TeamB);
        GameWorld.Frames(1);
        LoadTeams(SingleTon<GameManager>.Instance);
        ScoringStadium();
        Challenge first = series.currentSeriesChallenges;
        Assert.Equal(1, first.challengeID);                      // 30 more runs on the 120 already made
        first.StartChallenge();
        // Five sixes make 30 runs, exactly the 30 more the first challenge asks for, so it
        // completes on the fifth ball.
        for (int i = 0; i < 5; i++) Ball(6);
        Assert.Equal(ChallengeStatus.Completed, first.challengeStatus);
        // The completion only reaches InGameManager's GameCompleteType after further frames have
        // run.
        GameWorld.Frames(2);
        Assert.Equal(GameCompleteType.SeriesModeChallengeCompleted, InGameManager.Instance.GameCompleteType);

        int coins = StoreManager.Instance.GetCoins();
        GameComplete over = GameOverScreen();
        // The index is already 1 once the game-over screen is up, before any reward is claimed or
        // Next is pressed.
        Assert.Equal(1, series.SeriesModeCurrentIndex);
        Assert.True(Shown(over, "ClaimReward"));
        over.OnClick(Btn("ClaimReward"));
        // The first series challenge pays 100 coins, added to the balance read just before the
        // game-over screen appeared.
        Assert.Equal(coins + 100, StoreManager.Instance.GetCoins());
        Assert.True(Shown(over, "Next"));
        over.OnClick(Btn("Next"));
        // Next moves straight on to the series' following match, challenge 2.
        Assert.Equal(2, series.currentSeriesChallenges.challengeID);

        // After the restart a series must be chosen again before its saved index is read. IndVsAus
        // reads back 1, and IndVsNZ, never played, reads 0.
        NextStart();
        series = SingleTon<SeriesModeManager>.Instance;
        series.SetSeriesMode(SeriesModeConfig.SeriesName.IndVsAus);
        Assert.Equal(1, series.SeriesModeCurrentIndex);
        series.SetSeriesMode(SeriesModeConfig.SeriesName.IndVsNZ);   // each series keeps its own place
        Assert.Equal(0, series.SeriesModeCurrentIndex);
    }

    [Fact]
    public void AfterARestartTheTournamentScreenOffersToContinueTheSavedTournament()
    {
        FreshStart();
        GameManager game = SingleTon<GameManager>.Instance;
        SingleTon<DataManager>.Instance.GetAvailableTeamsCount();
        WorldCup.currentTournament = WorldCup.TournamentType.WorldCup;
        WorldCup.Instance.StartTournament(Nation.India, 1);
        // India wins the first match and the result goes through OnMatchComplete, which leaves the
        // following opponent in game.TeamB.
        WorldCup.MatchResult won = new WorldCup.MatchResult();
        won.SetWinnerDetails(Nation.India, 20, 2, 6, false);
        won.SetLooserDetails(game.TeamB, 10, 5, 6, true);
        WorldCup.Instance.OnMatchComplete(won);
        // next holds that opponent, which Continue must restore from saved data after the restart.
        Nation next = game.TeamB;

        NextStart();
        game = SingleTon<GameManager>.Instance;
        Tournament screen = TournamentScreen();
        Assert.True(screen.modeSelection.activeSelf);
        // With a tournament saved, the World Cup button leads to the Continue/Start choice and not
        // to the IPL screen.
        screen.OnClick(Btn("worldCupBtn"));
        Assert.True(screen.TournamentSelection.activeSelf);        // Continue and Start, not the new-tournament description
        Assert.False(screen.iplScreen.activeSelf);
        Assert.Equal(Nation.India, game.TeamA);                     // looking does not set up the saved match
        Assert.Equal(Nation.Australia, game.TeamB);

        // Continue restores the mode, the saved opponent, the league stage and India's one win in
        // pool A.
        screen.OnClick(Btn("Continue"));
        Assert.Equal(GameMode.Tournament, game.GameMode);
        Assert.Equal(next, game.TeamB);
        Assert.Equal(WorldCup.Stage.Leauges, WorldCup.Instance.CurrentState);
        Assert.Equal(1, WorldCup.Instance.PoolATable[Nation.India].matchesWon);
    }

    [Fact]
    public void AWonStoryMatchAdvancesTheSavedStoryIndexAndOffersThePlayerUpgradeOnReachingItsChapter()
    {
        FreshStart();
        SingleTon<GameManager>.Instance.ProjectSettings.gameType = ProjectConfiguration.GameType.Ralvozo;   // the builds with upgrades
        StoryModeManager story = SingleTon<StoryModeManager>.Instance;
        story.StoryModeCurrentIndex = 4;                          // four chapters won before: the fifth, 25 more without a wicket
        // Before the fifth chapter is won, the player is on upgrade level 1 and no upgrade offer
        // is due.
        Assert.Equal(1, story.playerUpgradeData.CurrentUpgradedLevel);
        Assert.False(story.playerUpgradeData.CanShowUpgradeScreen());
        // The upgrade screen is a child named StoryModeUpgrade under a UIScreenManager object. It
        // starts hidden, so the later check proves that winning the chapter made it active.
        GameObject menus = new GameObject("UIScreenManager");
        menus.AddComponent<Privador.UI.UIScreenManager>();
        GameObject upgrade = Child(menus, "StoryModeUpgrade");
        upgrade.SetActive(false);
        menus.AddComponent<Privador.UI.UIPopUpManager>();
        // The menus object is kept out of the scene loads that clear the world, so it is still
        // there when the match ends.
        Object.DontDestroyOnLoad(menus);

        story.StartStoryMode();
        GameManager game = SingleTon<GameManager>.Instance;
        Assert.Equal(GameMode.Story, game.GameMode);
        GameWorld.Frames(1);
        LoadTeams(SingleTon<GameManager>.Instance);
        ScoringStadium();
        Challenge chapter = story.currentStoryChallenge;
        Assert.Equal(5, chapter.challengeID);
        chapter.StartChallenge();
        // Four sixes make 24 runs, one short of the chapter's 25, so the chapter is still in
        // progress. The single on the fifth ball makes 25 and completes it.
        for (int i = 0; i < 4; i++) Ball(6);
        Assert.Equal(ChallengeStatus.InProgress, chapter.challengeStatus);
        Ball(1);
        Assert.Equal(ChallengeStatus.Completed, chapter.challengeStatus);
        GameWorld.Frames(2);
        Assert.Equal(GameCompleteType.StoryModeChallengeCompleted, InGameManager.Instance.GameCompleteType);

        int coins = StoreManager.Instance.GetCoins();
        GameComplete over = GameOverScreen();
        // The story index is 5 as soon as the game-over screen is up, before the reward is
        // claimed.
        Assert.Equal(5, story.StoryModeCurrentIndex);
        over.OnClick(Btn("ClaimReward"));
        Assert.Equal(coins + 200, StoreManager.Instance.GetCoins());   // the chapter's own coin reward
        Assert.True(upgrade.activeSelf);                                // chapter five earns the second level, bought on that screen
        Assert.Equal(1, story.playerUpgradeData.CurrentUpgradedLevel);
        over.OnClick(Btn("Next"));
        // Next goes straight on to chapter 6.
        Assert.Equal(6, story.currentStoryChallenge.challengeID);

        NextStart();
        // The game type is set again on the GameManager of the new start, as on the first, before
        // the story manager is read.
        SingleTon<GameManager>.Instance.ProjectSettings.gameType = ProjectConfiguration.GameType.Ralvozo;
        story = SingleTon<StoryModeManager>.Instance;
        Assert.Equal(5, story.StoryModeCurrentIndex);
        Assert.True(story.playerUpgradeData.CanShowUpgradeScreen());    // the offer stands until it is bought
    }

    /// <summary>
    /// Builds a list-row template: a Toggle on a RectTransform, two Text children named by the
    /// caller, and Type and Flag images. It is left inactive. The pool row uses
    /// PlayerName/PlayerRating and the squad row uses Name/Rating.
    /// </summary>
    static GameObject Row(string name, string nameText, string ratingText)
    {
        GameObject row = new GameObject(name);
        row.AddComponent<RectTransform>();
        row.AddComponent<Toggle>();
        Child(row, nameText).AddComponent<Text>();
        Child(row, ratingText).AddComponent<Text>();
        Child(row, "Type").AddComponent<Image>();
        Child(row, "Flag").AddComponent<Image>();
        row.SetActive(false);
        return row;
    }

    /// <summary>The custom-team screen with TeamMaker, its pools, squad list, swap prompt and name editor, as the menu holds it.</summary>
    static CustomMenuUI CustomTeamScreen()
    {
        // Forty sprites made with no texture serve as the team images and the player images, and
        // the first six serve as the player-type images.
        Sprite[] sprites = Enumerable.Range(0, 40).Select(i => Sprite.Create(null, new Rect(), Vector2.zero)).ToArray();
        new GameObject("Resources").AddComponent<ResourceItems>().TeamImages_Edge = sprites;
        GameObject go = new GameObject("CustomTeam");
        // The object stays inactive while it is assembled, so its components' enable and start
        // code waits until SetActive(true) below, when every child and field is in place.
        go.SetActive(false);
        go.AddComponent<TeamMaker>();
        foreach (string name in new[] { "PlayerName_BuyWindow", "Currency", "poolInfo" }) Child(go, name).AddComponent<Text>();
        foreach (string name in new[] { "MyContent", "TeamContent" }) Child(go, name).AddComponent<ToggleGroup>();
        GameObject popup = Child(go, "Popup");
        popup.AddComponent<Image>();
        foreach (string name in new[] { "Swap", "swapCancel" }) Child(popup, name).AddComponent<Button>();
        foreach (string name in new[] { "txtMyPlayer", "txtTeamPlayer" }) Child(popup, name).AddComponent<Text>();
        GameObject message = Child(go, "MessagePopup");
        Child(message, "msgCancel").AddComponent<Button>();
        foreach (string name in new[] { "TutorialPanel", "TutorialPoolPlayersPanel", "poolATip", "poolCTip", "DonePopup", "PoolAPanel", "PoolBPanel", "PoolCPanel", "YourTeamTut", "ArrowAnim" }) Child(go, name);
        foreach (string name in new[] { "doneBtn", "TeamNamePanel", "Edit" }) Child(go, name).AddComponent<Button>();
        foreach (string name in new[] { "PoolA_Tog", "PoolB_Tog", "PoolC_Tog" }) Child(go, name).AddComponent<Toggle>();
        CustomMenuUI screen = go.AddComponent<CustomMenuUI>();
        screen.NextButton = Child(go, "Next");
        screen.CloseButton = Child(go, "Close");
        screen.BackToPoolSelectionBTN = Child(go, "BackToPoolSelectionBTN");
        screen.EditTeamWindow = Child(go, "EditTeam");
        screen.InputName = Child(screen.EditTeamWindow, "Input").AddComponent<InputField>();
        Child(screen.InputName.gameObject, "ErrorText").AddComponent<Text>();
        screen.TeamName_Panel = Child(go, "TeamName");
        screen.TeamName_Panel.AddComponent<Text>();
        screen.PlayerPools = new[] { Child(go, "Pools"), Child(go, "PoolList") };
        screen.StarPanels = new[] { Child(go, "ThreeStar"), Child(go, "TwoStar"), Child(go, "OneStar") };
        screen.PlayerBuyWindow = Child(go, "PlayerBuyWindow");
        screen.CustumTeamWindow = Child(go, "CustomTeamWindow");
        screen.BuyCoinsPopUp = Child(go, "BuyCoins");
        screen.PurchasePopUp = Child(go, "Purchase");
        screen.playerTemplate = Row("PoolRow", "PlayerName", "PlayerRating");
        screen.selectedPlayerTemplate = Row("SquadRow", "Name", "Rating");
        screen.PlayerTypeImages = sprites.Take(6).ToArray();
        screen.playersImages_Edge = sprites;
        // Nine objects, Tut0 to Tut8, each holding a Text child named Text, fill Txt in that
        // order.
        screen.Txt = Enumerable.Range(0, 9).Select(i => Child(Child(go, "Tut" + i), "Text").AddComponent<Text>()).ToArray();
        go.SetActive(true);
        // One frame passes so the Start methods have run before the screen is handed to the test.
        GameWorld.Frames(1);
        return screen;
    }

    [Fact]
    public void SkippingTheCustomTeamTourAtItsFirstStepLeavesTheNameEditorAndTheButtonsInView()
    {
        FreshStart();
        WorldCup.currentTournament = WorldCup.TournamentType.WorldCup;
        CustomMenuUI screen = CustomTeamScreen();                 // a first visit: the tour lifts Edit onto its panel
        GameObject edit = GlobalHelper.FindChildGameObject(screen.transform, "Edit", true);
        // On a first visit the tour has moved Edit under TutorialPanel.
        Assert.Equal("TutorialPanel", edit.transform.parent.name);
        screen.OnClick(Btn("CloseTutorial"));
        // activeInHierarchy is checked, not activeSelf, so Edit and all of its parents must be
        // active again.
        Assert.True(edit.activeInHierarchy);
        Assert.Same(screen.transform, screen.NextButton.transform.parent);
        Assert.True(screen.CloseButton.activeInHierarchy);
    }

    /// <summary>
    /// Finds a row by the player id it is named with, among every Toggle under the named list,
    /// inactive ones included. First throws InvalidOperationException when no row has that name.
    /// </summary>
    static Toggle ListRow(CustomMenuUI screen, string list, string playerId)
    {
        return GlobalHelper.FindChildGameObject(screen.transform, list, true).GetComponentsInChildren<Toggle>(true).First(t => t.name == playerId);
    }

    [Fact]
    public void ACustomTeamNamedAndChangedOnItsScreenIsKeptAndOfferedForPlay()
    {
        FreshStart();
        SaveManager.SetInt("CusTe@mTutD0ne", 7);                 // the guided tour was taken before
        WorldCup.currentTournament = WorldCup.TournamentType.WorldCup;
        GameWorld.Add<Privador.UI.UIPopUpManager>();
        DataManager data = SingleTon<DataManager>.Instance;
        Assert.Equal(46, data.CustomMembers[0]);                  // the default squad until one is made
        CustomMenuUI screen = CustomTeamScreen();

        screen.OnClick(Btn("Edit"));
        Assert.True(screen.EditTeamWindow.activeSelf);
        screen.InputName.text = "Tig";
        screen.OnClick(Btn("Ok"));                                // too short: the name is refused
        Assert.True(screen.EditTeamWindow.activeSelf);
        Assert.NotEqual("Tig", SingleTon<GameManager>.Instance.GetTeamDisplayName(Nation.Custom));
        // Six letters are accepted, and Ok closes the editor.
        screen.InputName.text = "Tigers";
        screen.OnClick(Btn("Ok"));
        Assert.False(screen.EditTeamWindow.activeSelf);

        // The three-star pool opens with the screen: India's player 1 (88) takes the first squad place, held by 46.
        Assert.True(ListRow(screen, "TeamContent", "1").gameObject.activeSelf);
        // Turning on pool row 1 and squad row 46 opens the swap prompt. Swap then puts player 1
        // into the first custom slot in place of 46.
        ListRow(screen, "TeamContent", "1").isOn = true;
        ListRow(screen, "MyContent", "46").isOn = true;
        GameObject prompt = GlobalHelper.FindChildGameObject(screen.transform, "Popup", true);
        Assert.True(prompt.activeSelf);
        // Calling onClick.Invoke directly skips the active and interactable checks that a pointer
        // click through OnPointerClick would apply.
        prompt.transform.Find("Swap").GetComponent<Button>().onClick.Invoke();
        Assert.False(prompt.activeSelf);
        Assert.Equal(1, data.CustomMembers[0]);
        Assert.False(ListRow(screen, "TeamContent", "1").gameObject.activeSelf);   // in the squad, out of the pool
        // Done is pressed before the restart, so the checks after it show whether the squad change
        // and the new name were kept.
        screen.OnClick(Btn("doneBtn"));

        NextStart();
        data = SingleTon<DataManager>.Instance;
        GameManager game = SingleTon<GameManager>.Instance;
        Assert.Equal(1, data.CustomMembers[0]);
        // The custom team's player ids are read back from the new start's DataManager.
        List<int> squad = data.GetPlayerIDsInTeam(Nation.Custom, false);
        Assert.Contains(1, squad);
        Assert.DoesNotContain(46, squad);
        Assert.Equal(Nation.Custom, data.GetAvailableTeams()[0]);             // the exhibition's teams
        Assert.Contains(Nation.Custom, game.GetCurrentTournamentTeams(true));   // the World Cup's teams
        Assert.Equal("Tigers", game.GetTeamDisplayName(Nation.Custom));
    }
}
