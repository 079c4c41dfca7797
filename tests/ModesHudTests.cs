/*
 * Builds the HUD pieces of the Dominator, Story and Super Sixes modes by hand, starts each mode
 * through its screen or manager, and plays balls with ChallengeTests.Ball to watch counters,
 * hearts, the recommended-bat text and the distance marker change. The stadium's HUD comes from
 * ChallengeTests.Stadium or HUD.Instance. Each test begins with ChallengeTests.FreshStart or
 * ChallengeTests.StartSuperSixes. Where a script's GameObject is kept inactive, it is activated
 * only after its children and fields exist, so the script's setup sees them.
 */
using Privador;
using Privador.GameConsts.Enums;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Stadium;

/// <summary>
/// The modes' displays on the stadium's HUD, each reached from the screen's handler or the event the stadium raises.
/// </summary>
public class ModesHudTests
{
    /// <summary>
    /// Plays one ball for the given runs the same way ChallengeTests does.
    /// </summary>
    static void Ball(int runs)
    {
        ChallengeTests.Ball(runs);
    }

    /// <summary>
    /// Adds a named child carrying a Text, which is the form every counter and caption takes here.
    /// </summary>
    static Text Label(GameObject parent, string name)
    {
        return Child(parent, name).AddComponent<Text>();
    }

    /// <summary>
    /// Finds a named descendant of root through GlobalHelper and returns its Button.
    /// </summary>
    static Button Find(Component root, string name)
    {
        return GlobalHelper.FindChildGameObject(root.transform, name, true).GetComponent<Button>();
    }

    [Fact]
    public void ADominatorCategoryAndTaskArePickedOnItsScreenAndItsCountersMoveWithEachBoundary()
    {
        ChallengeTests.FreshStart();
        GameObject root = new GameObject("DominatorScreen");
        // Inactive until the child views and both prefabs are set on the screen.
        root.SetActive(false);
        Child(Child(root, "CategoryView"), "FlagsHolder");
        Child(Child(root, "PlayerView"), "starPlayerHolder");
        Child(root, "FBImg").AddComponent<RawImage>();
        Child(root, "RegisterFB");
        DominatorScreen screen = root.AddComponent<DominatorScreen>();
        // The screen makes rows from these two prefabs, one per category and one per player task,
        // so their parts are built here.
        screen.categoryPrefab = new GameObject("Category");
        Child(screen.categoryPrefab, "categoryBtn").AddComponent<Button>();
        Child(screen.categoryPrefab, "categoryImage").AddComponent<Image>();
        Label(screen.categoryPrefab, "categoryName");
        screen.playerTaskPrefab = new GameObject("Task");
        screen.playerTaskPrefab.AddComponent<Button>();
        Child(screen.playerTaskPrefab, "PlayerImg").AddComponent<Image>();
        Label(Child(screen.playerTaskPrefab, "TaskPlay"), "Text");
        Child(screen.playerTaskPrefab, "DominatedImg");
        Child(screen.playerTaskPrefab, "lock");
        root.SetActive(true);
        // One frame lets the activated screen lay out its category rows.
        GameWorld.Frames(1);

        // Category rows are named after their categories, which is how the rows are looked up
        // here.
        Assert.Equal("MIDDLE ORDER", GlobalHelper.FindChildGameObject(root.transform, "MIDDLE ORDER", true).GetComponentInChildren<Text>().text);
        // Choosing OPENERS lists its two players on the screen.
        Find(GlobalHelper.FindChildGameObject(root.transform, "OPENERS", true).transform, "categoryBtn").onClick.Invoke();
        Assert.Equal(new[] { "India Player 1", "India Player 2" }, screen.listOfChampionModePlayers);
        Assert.False(Find(root.transform, "2").interactable);    // the second player's task waits for the first
        // Picking the first player's task starts that challenge and switches the game mode.
        Find(root.transform, "1").onClick.Invoke();
        DominatorModeManager dominator = SingleTon<DominatorModeManager>.Instance;
        Assert.Equal(1, dominator.currentChallenge.challengeID);  // 5 sixes in 120 s
        Assert.Equal(GameMode.Dominator, SingleTon<GameManager>.Instance.GameMode);

        GameWorld.Frames(1);
        HUD hud = ChallengeTests.Stadium();
        new GameObject("TimerAudio_Slow").AddComponent<AudioSource>();
        new GameObject("TimerAudio_Fast").AddComponent<AudioSource>();
        GameObject counters = new GameObject("DominatorHUD");
        // Inactive until every label, holder and image below exists under it.
        counters.SetActive(false);
        foreach (string t in new[] { "TimerTxt", "CountDownTimer", "WicketsInfo", "SixesInfo", "FoursInfo", "VCoins", "AddedTimeTxt" }) Label(counters, t);
        Child(counters, "Filler").AddComponent<Image>();
        Child(counters, "Timer");
        Child(counters, "PowerUP");
        Label(Child(counters, "ScorePopup"), "Score");
        Label(Child(counters, "Coins"), "Count");
        // Each count holder has a label named after the holder plus "Txt" and a dominatedImg that
        // shows once that goal is met.
        foreach (string c in new[] { "SixesCount", "FoursCount" })
        {
            GameObject holder = Child(counters, c);
            Label(holder, c + "Txt");
            Child(holder, "dominatedImg");
        }
        counters.AddComponent<DominatorModeHUD>();
        // Parented to the HUD with worldPositionStays false, so it keeps its local placement.
        counters.transform.SetParent(hud.transform, false);
        counters.SetActive(true);
        Text sixes = GlobalHelper.FindChildGameObject(counters.transform, "SixesCountTxt", true).GetComponent<Text>();
        GameObject dominated = GlobalHelper.FindChildGameObject(sixes.transform.parent, "dominatedImg", true);

        // The challenge is started before any ball, so the balls that follow are counted.
        dominator.currentChallenge.StartChallenge();
        Ball(6);
        // Sixes so far over the five needed, written as two digits each.
        Assert.Equal("01/05", sixes.text);
        // The four leaves the sixes count alone: 1 + 3 more sixes makes 04/05.
        Ball(4); Ball(6); Ball(6); Ball(6);
        Assert.Equal("04/05", sixes.text);
        Assert.False(dominated.activeSelf);
        Ball(6);
        Assert.Equal("05/05", sixes.text);
        // The dominated image appears only once the fifth six is hit.
        Assert.True(dominated.activeSelf);
        Assert.False(GlobalHelper.FindChildGameObject(counters.transform, "FoursCount", true).activeSelf);   // no fours goal
    }

    [Fact]
    public void AStoryChaptersGoalCounterShowsOnTheHud()
    {
        ChallengeTests.FreshStart();
        StoryModeManager story = SingleTon<StoryModeManager>.Instance;
        story.StoryModeCurrentIndex = 1;                          // the second chapter: 25 more without a wicket
        story.StartStoryMode();
        GameWorld.Frames(1);
        HUD hud = ChallengeTests.Stadium();
        GameObject goals = Child(hud.gameObject, "Goals");
        // Inactive until the counters and partnership labels exist, so DisplayBoundaries finds
        // them when it starts.
        goals.SetActive(false);
        foreach (string c in new[] { "SixesCount", "FoursCount", "BoundariesCount" }) Label(Child(goals, c), c + "Txt");
        GameObject partnership = Child(goals, "PartershipScore");
        Label(partnership, "Title");
        Label(partnership, "targetCountTxt");
        goals.AddComponent<DisplayBoundaries>();
        goals.SetActive(true);
        story.currentStoryChallenge.StartChallenge();
        // The partnership counter starts at 00 of the chapter's 25.
        Assert.Equal("00/25", partnership.transform.Find("targetCountTxt").GetComponent<Text>().text);
        Ball(6); Ball(4);
        Assert.Equal("P:", partnership.transform.Find("Title").GetComponent<Text>().text);
        // 6 + 4 = 10 runs of partnership, giving 10/25 under the "P:" title.
        Assert.Equal("10/25", partnership.transform.Find("targetCountTxt").GetComponent<Text>().text);
        Assert.False(goals.transform.Find("SixesCount").gameObject.activeSelf);   // no sixes goal
    }

    /// <summary>ChallengeTests' super-sixes start (80 m, 6 balls, bat 0 recommended), with the HUD's hearts, bat popup and distance marker.</summary>
    static SuperSixesChallenge SuperSixes(out LivesDisplay hearts, out Text batText, out DistanceMarker marker)
    {
        SuperSixesChallenge challenge = ChallengeTests.StartSuperSixes();
        GameObject hud = HUD.Instance.gameObject;
        GameObject lives = new GameObject("Lives");
        // Inactive until the heart prefab and the container are set on the display.
        lives.SetActive(false);
        hearts = lives.AddComponent<LivesDisplay>();
        hearts._heartBase = new GameObject("Heart");
        Child(hearts._heartBase, "Full");
        hearts._heartsContainer = Child(lives, "Hearts");
        lives.transform.SetParent(hud.transform, false);
        lives.SetActive(true);
        GameObject popup = Child(hud, "RecommendedBat");
        batText = Label(popup, "Text");
        // The popup's text field is wired directly to the label made above.
        popup.AddComponent<RecommendedBatPopup>()._recommendedBatText = batText;
        GameObject at = Child(hud, "DistanceMarker");
        marker = at.AddComponent<DistanceMarker>();
        marker._distanceText = Label(at, "Text");
        // The marker is given an Animator on its own object for its transition.
        marker._transitionAnim = at.AddComponent<Animator>();
        return challenge;
    }

    [Fact]
    public void TheSuperSixesHeartsFallWithEachChanceUsed()
    {
        SuperSixes(out LivesDisplay hearts, out _, out _);
        Assert.Equal(5, hearts._hearts.FindAll(h => h.activeSelf).Count);   // five slots for six chances
        // 6 chances − 2 used leaves 4, and four hearts show; after the third ball, 3 are left.
        Ball(1); Ball(1);
        Assert.Equal(4, hearts._hearts.FindAll(h => h.activeSelf).Count);
        Ball(1);
        Assert.Equal(3, hearts._hearts.FindAll(h => h.activeSelf).Count);
    }

    [Fact]
    public void TheSuperSixesRecommendedBatIsNamedWhenAnotherIsEquipped()
    {
        SuperSixes(out _, out Text batText, out _);
        SingleTon<StoreManager>.Instance.EquippedBatId = 10;     // Classic Bat 2, equipped for the session as the store does
        // One frame lets the popup react to the newly equipped bat.
        GameWorld.Frames(1);
        Assert.True(batText.gameObject.activeInHierarchy);
        Assert.Equal("Its recommended to use a Classic Bat for this challenge", batText.text);
    }

    [Fact]
    public void TheHitSixersLandingDistanceIsShown()
    {
        SuperSixesChallenge challenge = SuperSixes(out _, out _, out DistanceMarker marker);
        GameObject ball = GameMechanics.Instance.bowlingBallObj;
        ball.AddComponent<HitSixerModeBattingBall>();
        // In the BAT_HIT state the ball is treated as hit, so its flight is followed from here.
        GameMechanics.Instance._ballMovementScriptObj.curBallState = BallMovement.BallState.BAT_HIT;
        // The batsman stands at the origin, the point the flight positions below are given from.
        PlayerManagement.Instance.currentBatsman.transform.position = Vector3.zero;
        foreach (Vector3 flight in new[] { new Vector3(0, 20, 40), new Vector3(0, 0, 60) })
        {
            ball.transform.position = flight;                       // the flight, as physics would move it: it lands short
            GameWorld.Frames(1);
        }
        Assert.True(marker.gameObject.activeSelf);
        // The marker shows the challenge's distance rounded down to whole metres.
        Assert.Equal(Mathf.Floor(challenge.Dist).ToString(), marker._distanceText.text);
        // Only that the distance passes the first position's 40 is checked, not an exact value.
        Assert.True(challenge.Dist > 40f);
    }
}
