using System;
using Privador;
using Privador.GameConsts.Enums;
using UnityEngine;
using Xunit;
using static Stadium;

public class StadiumRulesTests
{
    /// <summary>
    /// The game started to its menu by the host; each stadium the game then loads is the host's scene with the
    /// content a match's scoring reads, which the host leaves out: the players and the umpire under PlayerManagement,
    /// PlayerStats under GameMechanics, the match ball's movement and the bowling marker.
    /// </summary>
    static GameManager StartGame()
    {
        GameWorld.NewStart();
        Program.Run(300);
        Action<string> host = EngineLoop.SceneBuilder;
        EngineLoop.SceneBuilder = name =>
        {
            host(name);
            if (!name.StartsWith("InGameStadium")) return;
            GameObject players = GameObject.Find("PlayerManagement");
            foreach (string p in new[] { "Batsman", "Bowler", "Keeper", "Runner" }) Player(players.transform, p);
            Child(players, "Umpire").AddComponent<Umpire>().enabled = false;
            GameMechanics gm = GameObject.Find("GameMechanics").GetComponent<GameMechanics>();
            Child(gm.gameObject, "PlayerStats").AddComponent<PlayerStats>();
            gm._ballMovementScriptObj = gm.bowlingBallObj.AddComponent<BallMovement>();
            new GameObject("BowlingMarker");
        };
        GameManager game = SingleTon<GameManager>.Instance;
        game.TeamA = Nation.India;
        game.TeamB = Nation.Australia;
        LoadTeams(game);
        return game;
    }

    [Fact]
    public void AnExhibitionMatchThenASuperSixesMatchEachReachTheirEnd()
    {
        GameManager game = StartGame();
        game.GameMode = GameMode.Exibition;
        game.numberOfOvers = 1;
        game.LoadLevel(Privador.GameConsts.Enums.Scenes.InGameStadium_Galle);
        GameWorld.Frames(30);
        StartInnings(Nation.India);
        for (int i = 0; i < 6; i++) Bowl(0);
        GameWorld.Frames(2);                                        // the innings is over
        StartInnings(Nation.Australia);
        Bowl(6);
        GameWorld.Frames(2);
        Assert.Equal(GameCompleteType.ExhibitionMatchComplete, InGameManager.Instance.GameCompleteType);

        // The super sixes screen's play starts the mode, which loads its own stadium through Loading.
        SuperSixesModeManager manager = SingleTon<SuperSixesModeManager>.Instance;
        manager.CurrentChallengeindex = 0;
        manager.StartSuperSixesMode();
        GameWorld.Frames(30);
        Assert.Equal(new[] { "Loading", "InGameStadium_Galle", "Loading", "InGameStadium_Ice" }, Program.ScenesReached.GetRange(3, 4));
        game.hitSixerRetryClicked = true;                           // a retry: no intro commentary line
        manager.currentChallenge.StartChallenge();
        for (int i = 0; i < 6; i++) Bowl(1);                        // six balls not hit far: its chances are used up
        GameMechanics.Instance.bowlingBallObj.SetActive(false);
        GameWorld.Frames(2);
        Assert.Equal(ChallengeStatus.Failed, manager.currentChallenge.challengeStatus);
        Assert.Equal(GameCompleteType.TimerModeComplete, InGameManager.Instance.GameCompleteType);
    }
}
