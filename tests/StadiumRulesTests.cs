using System;
using System.Collections.Generic;
using System.Reflection;
using Privador;
using Privador.GameConsts.Enums;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Stadium;

public class StadiumRulesTests
{
    /// <summary>
    /// The game started to its menu by the host; each stadium the game then loads is the host's scene with the
    /// content a match reads that the host leaves out: the players (faces in blank art) and the umpire with his
    /// animator under PlayerManagement, the commentary voice, the score popup that shows the umpire's calls,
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
            foreach (string p in new[] { "Batsman", "Bowler", "Keeper", "Runner" }) AddPlayer(players, p, Vector3.zero);
            GameObject umpire = Child(players, "Umpire");
            umpire.AddComponent<Animator>();
            umpire.AddComponent<Umpire>();
            GameObject.Find("InGameManager").AddComponent<Commentator>();
            new GameObject("ScoreDisplay").AddComponent<ScoreDisplay>().scorePopUpText = new GameObject("ScorePopUp").AddComponent<Text>();
            GameMechanics gm = GameObject.Find("GameMechanics").GetComponent<GameMechanics>();
            Child(gm.gameObject, "PlayerStats").AddComponent<PlayerStats>();
            gm._ballMovementScriptObj = gm.bowlingBallObj.AddComponent<BallMovement>();
            new GameObject("BowlingMarker");
            SceneData art = GameObject.Find("SceneData").GetComponent<SceneData>();
            art.faceTextures = Blank(8);
            art.numTextures = Blank(10);
        };
        GameManager game = SingleTon<GameManager>.Instance;
        game.TeamA = Nation.India;
        game.TeamB = Nation.Australia;
        LoadTeams(game);
        return game;
    }

    [Fact]
    public void TheComputerBowlsTheBallsItsMatchMarkedAsNoBallsEachGivingAnExtraRunAndAFreeHit()
    {
        GameManager game = StartGame();
        game.GameMode = GameMode.Exibition;
        game.numberOfOvers = 10;                                    // three balls drawn to be no-balls (repeats drop out)
        game.LoadLevel(Privador.GameConsts.Enums.Scenes.InGameStadium_Galle);
        GameWorld.Frames(30);
        // The user won the toss and bats: the toss hands over the sides, and the computer's bowler bowls.
        StartInnings(Nation.India);
        PlayerManagement players = PlayerManagement.Instance;
        players.EnableBowlerAI(true);
        List<int> marked = new List<int>(((Dictionary<int, bool>)typeof(InGameManager)
            .GetField("noBallList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(InGameManager.Instance)).Keys);
        Assert.NotEmpty(marked);

        SessionManager s = SessionManager.Instance;
        GameMechanics gm = GameMechanics.Instance;
        int noBalls = 0;
        while (marked.Count > 0 || InGameManager.Instance.IsFreeHit)
        {
            int ball = s.GetNumberOfBallsBowled();
            players.currentBowler.SetStateTo(MyPlayer.PlayerAction.PA_BowlingIdle);   // back at his mark
            for (int i = 0; i < 40 && players.currentBowler.CurrentPlayerAction == MyPlayer.PlayerAction.PA_BowlingIdle; i++) GameWorld.Frames(1);
            Assert.Equal(MyPlayer.PlayerAction.PA_FieldingIdle, players.currentBowler.CurrentPlayerAction);   // the ball is bowled
            bool noBall = marked.Remove(ball);
            Assert.Equal(noBall ? BallType.LegNoBall : BallType.Valid, gm.BallType);
            // The ball goes through to the keeper: the delivery's end hands its outcome over, and the umpire's state
            // signals it and passes it to the scoring.
            gm.SetBallData();
            InGameManager.Instance.SetStateTo(InGameManager.InGameStateType.IGS_Umpire);
            for (int i = 0; i < 300 && InGameManager.Instance.CurrentState == InGameManager.InGameStateType.IGS_Umpire; i++) GameWorld.Frames(1);
            noBalls += noBall ? 1 : 0;
            Assert.Equal(noBall ? ball : ball + 1, s.GetNumberOfBallsBowled());   // a no-ball is bowled again
            Assert.Equal(noBalls, s.GetCurrentBattingTeamScore());                 // one extra run each, dot balls else
            Assert.Equal(noBall, InGameManager.Instance.IsFreeHit);                // the next ball is a free hit
        }
        Assert.InRange(noBalls, 1, 3);
    }

    [Fact]
    public void AnExhibitionMatchThenAChallengeMatchEachReachTheirEnd()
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

        // The menu's Challenges, the first challenge picked (20 runs in 2 overs), and its Play loads a stadium.
        game.GameMode = GameMode.Challenge;
        Challenge challenge = ChallengeManager.Instance.challenges[0];
        ChallengeManager.Instance.currentChallenge = challenge;
        game.numberOfOvers = challenge.primaryConditions.oversLimit;
        game.LoadLevel(game.GetRandomStadium());
        GameWorld.Frames(30);
        Assert.Equal(new[] { "Loading", "InGameStadium_Galle", "Loading", game.SceneToLoad.ToString() }, Program.ScenesReached.GetRange(3, 4));
        StartInnings(Nation.India);
        challenge.StartChallenge();
        SessionManager s = SessionManager.Instance;
        int partner = s.RunnerBatsmanID;
        for (int i = 0; i < 6; i++) Bowl(0);
        GameWorld.Frames(2);
        // The batsmen change ends once at the over's end: the first stadium's manager no longer hears the match.
        Assert.Equal(partner, s.ActiveBatsmanID);
        for (int i = 0; i < 4; i++) Bowl(6);
        GameWorld.Frames(2);
        Assert.Equal(ChallengeStatus.Completed, challenge.challengeStatus);
        Assert.Equal(GameCompleteType.ChallengeCompleted, InGameManager.Instance.GameCompleteType);
    }
}
