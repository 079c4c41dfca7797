/*
 * Tests the match's two sides end to end: each one rebuilds the world, builds the stadium with a
 * bowling-meter panel on the HUD, and runs the toss before anything else. After that it drives the
 * game with frames and simulated taps and checks the team sides and kits, the user choosing a
 * bowler and setting the bowling meters, the computer's bowler and batsman, and a catch.
 * StartStadium must run before OnTossSelected, because the toss acts on the players and HUD the
 * stadium creates. Tap relies on the frame loop to turn a press and a release into one tap.
 */
using System.Reflection;
using Privador;
using Privador.GameConsts.Enums;
using Privador.GameEvents;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Stadium;

public class MatchSidesTests
{
    /// <summary>The stadium (Stadium.MatchStadium) with the HUD's bowling meters and the given fielders.</summary>
    static void StartStadium(params Vector3[] fielders)
    {
        // Builds a bowling panel whose child names and components match the HUD's, complete before
        // MatchStadium receives it: the swing and speed meter images, the timing label, three
        // direction toggles and the tutorial parts.
        GameObject meters = new GameObject("BowlingControls");
        Child(Child(meters, "SwingMeter"), "Swinger").AddComponent<Image>();
        Child(Child(meters, "SpeedMeter"), "SpeedOverlay").AddComponent<Image>();
        Child(meters, "TimingLabel").AddComponent<Text>();
        foreach (string dir in new[] { "leftDr", "MidDir", "rightDr" }) Child(meters, dir).AddComponent<Toggle>();
        foreach (string part in new[] { "SideSelectionToggleGroup", "TutBg", "RightSwipe" }) Child(meters, part);
        Child(Child(meters, "TutorialMessage"), "Text").AddComponent<Text>();
        // The fielders array passes straight through; called with no arguments it is empty, and
        // the stadium gets no fielders.
        MatchStadium(onHud: meters.AddComponent<BowlingControls>(), fielders: fielders);
    }

    /// <summary>
    /// The press and the release each get a frame of their own, so the game sees the button go down
    /// and then come up. The mouse position is not set here, so the tap lands wherever the pointer
    /// last was.
    /// </summary>
    static void Tap()
    {
        Input.SimulateKey(KeyCode.Mouse0, true);
        GameWorld.Frames(1);
        Input.SimulateKey(KeyCode.Mouse0, false);
        GameWorld.Frames(1);
    }

    [Fact]
    public void AfterTheTossTheUsersTeamBatsInItsKitAgainstTheComputersBowler()
    {
        GameWorld.NewStart();
        StartStadium();
        // Passing true gives the user the bat, so the user's team, India, bats and Australia's
        // computer-controlled bowler bowls.
        InGameManager.Instance.OnTossSelected(true);

        SessionManager s = SessionManager.Instance;
        PlayerManagement players = PlayerManagement.Instance;
        Assert.Equal(Nation.India, s.GetCurrentBattingTeam());
        Assert.Equal(Nation.Australia, s.GetCurrentBowlingTeam());
        Assert.False(InGameManager.Instance.IsBowling);
        // Checks the opening pair (players 1 and 2) and the computer's bowler, player 28, all in
        // one assertion.
        Assert.Equal(new[] { 1, 2, 28 }, new[] { players.currentBatsman.PlayerId, players.Runner.PlayerId, s.ActiveBowlerID });
        Assert.Equal(28, players.currentBowler.Properties.ID);
        Assert.False(players.currentBatsman.IsAIPlayer());
        Assert.True(players.currentBowler.IsAIPlayer());
        // Each side wears its own kit: India's shirt on the batsmen, Australia's on the bowler and keeper.
        Texture Shirt(MyPlayer p) => p.body.GetComponent<Renderer>().material.mainTexture;
        Assert.Same(players.TeamA_shirtTexture, Shirt(players.currentBatsman));
        Assert.Same(players.TeamA_shirtTexture, Shirt(players.Runner));
        Assert.Same(players.TeamB_shirtTexture, Shirt(players.currentBowler));
        Assert.Same(players.TeamB_shirtTexture, Shirt(players.keeper));
        Assert.NotSame(players.TeamA_shirtTexture, players.TeamB_shirtTexture);
    }

    /// <summary>The bowler-selection screen as the stadium holds it: a list of rows, one toggle per bowler.</summary>
    static BowlerSelectionUI BowlerScreen()
    {
        // One row template with a Toggle and twelve Text items under "Group"; ListItem copies it
        // into one row per bowler.
        GameObject row = new GameObject("Row", typeof(Toggle));
        row.AddComponent<RectTransform>();
        GridTemplate template = row.AddComponent<GridTemplate>();
        template.group = Child(row, "Group");
        for (int i = 0; i < 12; i++) Child(template.group, "Item" + i).AddComponent<Text>();
        GameObject go = new GameObject("BowlerSelection");
        go.SetActive(false);
        ListItem list = go.AddComponent<ListItem>();
        list.gridTemplate = row;
        list.parentPanel = Child(go, "Grid");
        list.next = Child(go, "BowlerNext").AddComponent<Button>();
        // Starts the list with no properties, so the screen supplies its own rows when it is
        // enabled.
        list.Properties = new int[0];
        BowlerSelectionUI screen = go.AddComponent<BowlerSelectionUI>();
        screen.BowlerSelectionText = Child(go, "Title").AddComponent<Text>();
        return screen;
    }

    [Fact]
    public void TheUserBowlsTheChosenBowlerWithTheLineOnTheMarkerAndThePaceStoppedOnTheMeter()
    {
        GameWorld.NewStart();
        StartStadium();
        InGameManager.Instance.OnTossSelected(false);
        SessionManager s = SessionManager.Instance;
        PlayerManagement players = PlayerManagement.Instance;
        Assert.Equal(Nation.Australia, s.GetCurrentBattingTeam());
        Assert.True(InGameManager.Instance.IsBowling);
        Assert.True(players.currentBatsman.IsAIPlayer());
        Assert.False(players.currentBowler.IsAIPlayer());
        Assert.True(InGameManager.Instance.ScreensToDisplay.ContainsKey(Privador.UI.UIEnums.UIScreenID.BowlerSelection));

        // The screen preselects a bowler: the user unticks him, picks India's player 10 from the list and goes on.
        BowlerSelectionUI screen = BowlerScreen();
        // The screen is activated only after every part is attached, so its setup on the first
        // frame finds the title, the list and the next button.
        screen.gameObject.SetActive(true);
        GameWorld.Frames(1);
        ListItem list = screen.GetComponent<ListItem>();
        Assert.Equal(Locale.SELECT_BOWLER, screen.BowlerSelectionText.text);
        // The rows are found by the bowler's player ID as the child name, so "10" is India's
        // player 10.
        Transform pick = list.parentPanel.transform.Find("10");
        Assert.True(pick.GetComponent<Toggle>().interactable);
        // Every row is unticked first, including the preselected one, so the selection ends up as
        // exactly {10} and not two bowlers.
        foreach (Toggle row in list.parentPanel.GetComponentsInChildren<Toggle>()) row.isOn = false;
        pick.GetComponent<Toggle>().isOn = true;
        Assert.Equal(new[] { 10 }, list.SelectedItems);
        screen.OnClick(list.next);
        Assert.Equal(10, s.ActiveBowlerID);
        Assert.Equal(10, players.currentBowler.Properties.ID);

        // The delivery: the user has dragged the marker to a good length outside off; the swing meter runs until a
        // tap, then the speed meter until a second tap, then the bowler runs in and lets go.
        Vector3 line = new Vector3(-9.3f, 0f, 4.5f);
        BowlingMarker.Instance.transform.position = line;
        players.currentBowler.SetStateTo(MyPlayer.PlayerAction.PA_BowlingIdle);
        // Thirty-two frames take the bowler from idle into direction selection before the meters
        // start.
        GameWorld.Frames(32);
        Assert.Equal(MyPlayer.PlayerAction.PA_DirectionSelection, players.currentBowler.CurrentPlayerAction);
        BowlingControls meters = HUD.Instance.BowlingCtrls;
        Assert.False(meters.IsStateStopped);
        GameWorld.Frames(10);
        // The first tap stops the swing meter and moves the bowler on to the speed meter. The
        // marker position is read at that moment.
        Tap();
        Assert.Equal(MyPlayer.PlayerAction.PA_BowlingMeter, players.currentBowler.CurrentPlayerAction);
        Assert.Equal(line, GameMechanics.Instance.MarkerPos);
        float swing = meters.SwingValue;
        GameWorld.Frames(12);
        Assert.True(meters.SpeedValue > 0f);
        Tap();

        GameMechanics gm = GameMechanics.Instance;
        // After twelve frames the speed meter is still low. For example, a stop at 0.4 stays below
        // the 0.72 limit, so the ball is a valid delivery.
        Assert.InRange(gm.BowlingMeterVal, 0.01f, 0.72f);
        Assert.Equal(meters.SpeedValue, gm.BowlingMeterVal);
        Assert.Equal(BallType.Valid, gm.BallType);
        // The swing is centred on 0.5 and then scaled. For example, a meter stop at 0.8 with a
        // spinFactor of 2 gives (0.8 - 0.5) * 2 = 0.6, compared to three decimal places.
        Assert.Equal((swing - 0.5f) * gm.spinFactor, gm.Swing, 3);
        Assert.True(gm.bowlingBallObj.activeSelf);
        Assert.Equal(MyPlayer.PlayerAction.PA_FieldingIdle, players.currentBowler.CurrentPlayerAction);
        // The computer's batsman has chosen its shot from those the ball's cell allows.
        Assert.Equal(MyPlayer.PlayerAction.PA_ReadyToBat, players.currentBatsman.CurrentPlayerAction);
        Assert.Contains(InGameManager.Instance.PreviousDirection, new[] { SwipeDirection.Up, SwipeDirection.Right });
    }

    [Fact]
    public void APaceMeterLeftToRunPastItsOverstepMarkIsANoBall()
    {
        GameWorld.NewStart();
        StartStadium();
        InGameManager.Instance.OnTossSelected(false);
        InGameManager.Instance.OnBowlerSelected(10);
        MyPlayer bowler = PlayerManagement.Instance.currentBowler;
        bowler.SetStateTo(MyPlayer.PlayerAction.PA_BowlingIdle);
        GameWorld.Frames(32);
        Tap();
        // Ninety frames without a tap let the speed meter run to its top value of 1, and it holds
        // there. The tap after that yields a no-ball.
        GameWorld.Frames(90);                                   // the meter fills to the top and stops there
        Assert.True(HUD.Instance.IsStateStopped);
        Tap();

        GameMechanics gm = GameMechanics.Instance;
        Assert.Equal(MyPlayer.PlayerAction.PA_FieldingIdle, bowler.CurrentPlayerAction);
        Assert.Equal(1f, gm.BowlingMeterVal);
        Assert.Equal(BallType.LegNoBall, gm.BallType);
    }

    [Fact]
    public void TheComputersBowlerPicksItsPitchingPointBetweenTheLengthMarkersAndBowls()
    {
        GameWorld.NewStart();
        StartStadium();
        InGameManager.Instance.OnTossSelected(true);
        PlayerManagement players = PlayerManagement.Instance;

        players.currentBowler.SetStateTo(MyPlayer.PlayerAction.PA_BowlingIdle);
        GameWorld.Frames(32);
        Vector3 pitch = GameMechanics.Instance.MarkerPos;
        // ShortLength and FullLength are stadium points. The pitching point's z must fall between
        // them, and its x must sit just off the batting stumps.
        Assert.InRange(pitch.z, ShortLength.z, FullLength.z);
        Assert.InRange(pitch.x, BattingStumps.x - 0.5f, BattingStumps.x - 0.1f);   // a right-arm pacer's line to a right-hander
        Assert.Equal(BowlingMarker.MarkerState.MS_TRANSLATE, BowlingMarker.Instance.markerState);   // sent there
        Assert.True(GameMechanics.Instance.bowlingBallObj.activeSelf);
        Assert.Equal(MyPlayer.PlayerAction.PA_ReadyToBat, players.currentBatsman.CurrentPlayerAction);
    }

    static int[] TimingCounts(MyPlayer batsman, int seed)
    {
        // Seeding before each run makes the easy and hard runs see the same random draws, so any
        // difference comes from the difficulty alone.
        Random.InitState(seed);
        // The counts are indexed by the timing's integer value and have seven slots; 400 draws are
        // spread across them.
        int[] counts = new int[7];
        for (int i = 0; i < 400; i++) counts[(int)batsman.GetBatsmanTiming()]++;
        return counts;
    }

    [Fact]
    public void TheComputersBatsmanTimesMoreBallsPerfectlyOnHardThanOnEasy()
    {
        GameWorld.NewStart();
        GameManager.Instance.GameDifficulty = GameDiffulty.Easy;
        StartStadium();
        InGameManager.Instance.OnTossSelected(false);            // the computer bats
        MyPlayer batsman = PlayerManagement.Instance.currentBatsman;
        Assert.True(batsman.IsAIPlayer());
        int[] easy = TimingCounts(batsman, 7);

        // The difficulty is read when a batsman comes in: the same draws on Hard.
        GameManager.Instance.GameDifficulty = GameDiffulty.Hard;
        // Selecting the same batsmen again makes the game read the difficulty anew, which is the
        // only change between the two runs.
        InGameManager.Instance.OnBatsmanSelected(SessionManager.Instance.ActiveBatsmanID, SessionManager.Instance.RunnerBatsmanID);
        int[] hard = TimingCounts(batsman, 7);

        int perfect = (int)GameMechanics.ShotTiming.PERFECT, miss = (int)GameMechanics.ShotTiming.MISS;
        Assert.True(hard[perfect] > easy[perfect], "perfect: easy " + easy[perfect] + ", hard " + hard[perfect]);
        // With the same seed, the miss count staying equal shows that the miss band does not
        // depend on difficulty. Only the perfect band grows on Hard.
        Assert.Equal(easy[miss], hard[miss]);                     // the miss band is the same on both
        Assert.True(easy[miss] > 0);
    }

    [Fact]
    public void ABallHitInTheAirToAFielderIsCaught()
    {
        GameWorld.NewStart();
        // A single fielder at (-40, 0, 10), square on the off side, where the lofted shot is
        // aimed.
        StartStadium(new Vector3(-40f, 0f, 10f));
        InGameManager.Instance.OnTossSelected(true);             // the user bats, the computer fields
        PlayerManagement players = PlayerManagement.Instance;
        MyPlayer fielder = players.Fielders[0];
        GameMechanics gm = GameMechanics.Instance;
        // The bat meets the ball: lofted square on the off side, towards the fielder.
        BallMovement ball = HitAtTheCrease(SwipeDirection.Right, 35f, 19f);
        // The loop runs at most 150 frames and stops as soon as any wicket is recorded, so a ball
        // that is not caught fails the assertion that follows.
        for (int i = 0; i < 150 && gm.WicketType == WicketType.None; i++) GameWorld.Frames(1);

        Assert.Equal(WicketType.Caught, gm.WicketType);
        Assert.Same(fielder, players.SelectedPlayer);
        Assert.Equal(MyPlayer.PlayerAction.PA_FieldingCatch, fielder.CurrentPlayerAction);
        Assert.Equal(BallMovement.BallState.FIELDER_HANDS, ball.curBallState);
        // The catch is also checked through the ball's state: it is in the fielder's hands, and
        // its first-bounce flag is unset.
        Assert.False(ball.IsFirstBounce);
    }
}
