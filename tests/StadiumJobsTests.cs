using System;
using System.Collections.Generic;
using System.Linq;
using Privador;
using Privador.GameConsts.Enums;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Stadium;

public class StadiumJobsTests
{
    static readonly Vector3[] NineFielders = Enumerable.Range(0, 9).Select(i => new Vector3(-30f + 5f * i, 0f, 30f)).ToArray();

    [Fact]
    public void ALeftHanderAndARightHanderInTurnBatOnTheirOwnSideOfTheGrid()
    {
        GameWorld.NewStart();
        MatchStadium(true, true, fielders: NineFielders);   // India's squad as shipped: its openers are a right-hander (1) and a left-hander (2)
        InGameManager.Instance.OnTossSelected(true);
        PlayerManagement players = PlayerManagement.Instance;
        Transform offCell = GameMechanics.Instance.gridPosList[3];      // the good-length cell outside off stump
        // Before each ball the stadium (IGS_GamePlay) lines the striker up; a single hands the strike over.
        BattingStyle[] strikers = { BattingStyle.RightHand, BattingStyle.LeftHand, BattingStyle.LeftHand, BattingStyle.RightHand };
        int[] runs = { 1, 0, 1, 0 };
        for (int ball = 0; ball < strikers.Length; ball++)
        {
            players.OnCompleteSequence();
            Assert.Equal(strikers[ball], players.currentBatsman.Properties.battingStyle);
            // A right-hander's off side is towards -x, a left-hander's towards +x.
            Assert.Equal(strikers[ball] == BattingStyle.RightHand ? -0.3f : 0.3f, offCell.position.x - BattingStumps.x, 3);
            Bowl(runs[ball]);
        }
    }

    /// <summary>The joystick of the HUD as the stadium holds it: its preset buttons, text, direction, ground and map of fielders.</summary>
    static JoystickControl Joystick()
    {
        GameObject go = new GameObject("Joystick");
        go.SetActive(false);
        Child(go, "Setup").AddComponent<RectTransform>();
        foreach (string side in new[] { "Left", "Right" }) Child(go, side).AddComponent<Button>();
        Child(go, "Direction").AddComponent<Image>();
        Child(go, "PresetInfoTxt").AddComponent<Text>();
        Child(go, "Ground");
        GameObject map = Child(go, "UIFielders");
        map.AddComponent<RectTransform>();
        for (int i = 0; i < 11; i++) Child(map, "Dot" + i).AddComponent<RectTransform>();
        return go.AddComponent<JoystickControl>();
    }

    [Fact]
    public void TheJoysticksPresetButtonSetsTheNextField()
    {
        GameWorld.NewStart();
        JoystickControl joystick = Joystick();
        MatchStadium(true, true, onHud: joystick, fielders: NineFielders);
        InGameManager.Instance.OnTossSelected(false);            // the user bowls and sets the field
        joystick.gameObject.SetActive(true);
        PlayerManagement players = PlayerManagement.Instance;
        Vector3[] before = Array.ConvertAll(players.Fielders, f => f.transform.position);

        joystick.transform.Find("Right").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(Presets.PresetType.P2, players.CurrentPreset);
        Vector3 centre = ScoreManager.Instance.scoringCenter.position;
        for (int i = 0; i < players.Fielders.Length; i++)
        {
            Vector3 at = players.Fielders[i].transform.position;
            Assert.NotEqual(before[i], at);
            Assert.InRange(Vector3.Distance(at, centre), 5f, ScoreManager.Instance.fourRadius);   // off the pitch, inside the rope
            Assert.Equal(MyPlayer.PlayerAction.PA_FieldingIdle, players.Fielders[i].CurrentPlayerAction);
        }
    }

    [Fact]
    public void ADeliveryThatBowlsTheBatsmanIsRecordedAndPlayedBackAfterIt()
    {
        GameWorld.NewStart();
        MatchStadium(true, true, fielders: NineFielders);
        InGameManager.Instance.OnTossSelected(true);
        GameWorld.Frames(5);                                     // the stadium's first frames put the players on their marks
        GameMechanics gm = GameMechanics.Instance;
        gm.MarkerPos = new Vector3(-9f, 0f, 5f);                  // on middle stump: the batsman misses and is bowled
        gm.ReleaseTheBall(new Vector3(-9f, 2f, -12f));
        Transform ball = gm.bowlingBallObj.transform;
        List<Vector3> flight = new List<Vector3> { ball.position };
        for (int i = 0; i < 200 && gm.bowlingBallObj.activeSelf; i++)
        {
            GameWorld.Frames(1);
            flight.Add(ball.position);
        }
        Assert.Equal(WicketType.Bowled, gm.WicketType);
        Assert.False(gm.bowlingBallObj.activeSelf);               // the delivery is over
        Assert.True(ReplaySystem.IsRecorded);
        Assert.False(ReplaySystem.IsRecording());

        // The umpire gives the batsman out; once his signal is over, the replay.
        for (int i = 0; i < 400 && !ReplaySystem.IsReplay(); i++) GameWorld.Frames(1);
        Assert.Equal(InGameManager.InGameStateType.IGS_Replay, InGameManager.Instance.CurrentState);
        Assert.True(ReplaySystem.IsReplay());
        List<Vector3> replayed = new List<Vector3>();
        for (int i = 0; i < 200 && ReplaySystem.IsReplay(); i++)
        {
            replayed.Add(ball.position);
            GameWorld.Frames(1);
        }
        Assert.False(ReplaySystem.IsReplay());
        Assert.True(replayed.Count > 10);
        Assert.All(replayed, p => Assert.Contains(p, flight));
        Assert.Equal(flight[flight.Count - 1], ball.position);     // played to the end of the delivery
        Assert.False(ReplaySystem.IsRecorded);                     // a recording is played once
        GameWorld.Frames(1);
        Assert.NotEqual(InGameManager.InGameStateType.IGS_Replay, InGameManager.Instance.CurrentState);
    }
}
