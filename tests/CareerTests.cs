/*
 * Exercises the cricket game's career modes from start to finish: a World Cup from the pool stage
 * through the knock-outs, a test match played over several days, and story-mode progress. Each
 * test begins with GameWorld.NewStart and reads the game's singletons. A match is played either
 * ball by ball through the scoring stadium, using Bowl and StartInnings from the statically
 * imported Stadium, or by passing a result straight to WorldCup.OnMatchComplete through UserMatch.
 * Screens are built inactive with the named children their components look up. NextStart and
 * GameWorld.Restart act as a later launch of the app, to check what is kept between starts.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Privador;
using Privador.GameConsts;
using Privador.GameConsts.Enums;
using Privador.GameEvents;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Stadium;

public class CareerTests
{
    /// <summary>
    /// The object stays inactive while build adds children and T is attached. Unity delays Awake
    /// and OnEnable on an inactive object until it is activated, so callers can assign fields
    /// before calling SetActive(true), and the component then finds every child it looks up.
    /// </summary>
    static T Screen<T>(string name, System.Action<GameObject> build) where T : Component
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        build(go);
        T screen = go.AddComponent<T>();
        return screen;
    }

    static void AllOut()
    {
        // Ten dismissals for no runs end the innings. The two frames let the game process the last
        // wicket before the next step.
        for (int i = 0; i < 10; i++) Bowl(0, WicketType.Bowled);
        GameWorld.Frames(2);
    }

    /// <summary>A new process: the tournament is a plain static object, gone when the app quits.</summary>
    static void NextStart()
    {
        GameWorld.Restart();
        // _instance is private and static, so reflection is the only way to clear it. Later reads
        // of WorldCup.Instance then do not get the tournament object held in memory, and any state
        // seen afterwards must have been saved.
        typeof(WorldCup).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    static TournamentMatchComplete MatchCompleteScreen()
    {
        TournamentMatchComplete screen = Screen<TournamentMatchComplete>("TournamentMatchComplete", go =>
        {
            Child(go, "UserTeamFlag").AddComponent<Image>();
        });
        // The windows are ordered won, lost, tie; the league test checks index 0 after a win.
        // Windows, buttons and reward text are assigned before activation so that the screen's
        // start-up code sees them.
        screen.Windows = new[] { Child(screen.gameObject, "Won"), Child(screen.gameObject, "Lost"), Child(screen.gameObject, "Tie") };
        screen.buttons = new[] { Child(screen.gameObject, "Claim"), Child(screen.gameObject, "Next"), Child(screen.gameObject, "Menu") };
        screen.RewardText = Child(screen.gameObject, "RewardText").AddComponent<Text>();
        screen.gameObject.SetActive(true);
        return screen;
    }

    static Tournament_PointsTableUI PointsTable()
    {
        Tournament_PointsTableUI table = Screen<Tournament_PointsTableUI>("PointTable", go =>
        {
            // Each pool gets six rows of eight texts and a flag. A pool has five teams, so the
            // sixth row is the one the league test expects to be hidden.
            foreach (string name in new[] { "PoolB", "Back", "Next", "PoolAText", "Header_NoGroups", "Header_Groups" }) Child(go, name);
            foreach (string pool in new[] { "PoolA", "PoolB" })
            {
                for (int i = 1; i <= 6; i++)
                {
                    GameObject row = Child(go, pool + "_PointsInfo_" + i);
                    for (int t = 0; t < 8; t++) Child(row, "T" + t).AddComponent<Text>();
                    Child(row, "Flag").AddComponent<Image>();
                }
            }
        });
        table.gameObject.SetActive(true);
        return table;
    }

    static string[] Row(Tournament_PointsTableUI table, string name)
    {
        // GetComponentsInChildren returns the texts in hierarchy order, T0 to T7, and the flag
        // carries no Text. Index 1 is therefore the team-name column that the assertions read.
        return GlobalHelper.FindChildGameObject(table.transform, name, true).GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
    }

    [Fact]
    public void ALeagueWinInTheStadiumPaysTheLeagueRewardAndThePointsTableRanksTheTeams()
    {
        GameWorld.NewStart();
        GameManager game = SingleTon<GameManager>.Instance;
        SingleTon<DataManager>.Instance.GetAvailableTeamsCount();
        new GameObject("UIScreenManager").AddComponent<Privador.UI.UIScreenManager>();
        WorldCup.currentTournament = WorldCup.TournamentType.WorldCup;
        game.numberOfOvers = 1;
        // India is always the user's side, so the fixture list follows from its place at the head
        // of pool A.
        WorldCup.Instance.StartTournament(Nation.India, game.numberOfOvers);   // what the Tournament screen's ShowLeagues does
        WorldCup cup = WorldCup.Instance;
        Assert.Equal(5, cup.PoolATeamList.Count);
        Assert.Equal(5, cup.PoolBTeamList.Count);
        Assert.Equal(Nation.India, cup.PoolATeamList[0]);
        Assert.Equal(Nation.India, game.TeamA);
        Nation opponent = cup.PoolATeamList[1];
        Assert.Equal(opponent, game.TeamB);

        game.GameMode = GameMode.Tournament;
        // The opponent bats first and loses all ten wickets for no runs, so a single run by India
        // wins the chase.
        ScoringStadium();
        StartInnings(opponent);
        AllOut();
        StartInnings(Nation.India);
        Bowl(1);
        GameWorld.Frames(2);
        Assert.Equal(GameCompleteType.TournamentMatchComplete, InGameManager.Instance.GameCompleteType);
        Assert.Equal(Nation.India, InGameManager.Instance.worldCupMatchResult.WinnerTeam.team);

        // The coin count is read before the screen opens, so the Claim step can be checked as an
        // exact increase.
        int coins = StoreManager.Instance.GetCoins();
        TournamentMatchComplete done = MatchCompleteScreen();
        Assert.True(done.Windows[0].activeSelf);
        Assert.Equal(Consts.tournametLeagueReward.ToString(), done.RewardText.text);
        done.OnClick(Btn("Claim"));
        Assert.Equal(coins + Consts.tournametLeagueReward, StoreManager.Instance.GetCoins());
        done.OnClick(Btn("Next"));

        // The win is in the table; the beaten side, the only one with a negative run rate, is last of the pool.
        Tournament_PointsTableUI table = PointsTable();
        // Skip(2).Take(5) reads T2 to T6 of India's row. A single win there reads 1, 1, 0, 0, 2.
        Assert.Equal(new[] { "1", "1", "0", "0", "2" }, Row(table, "PoolA_PointsInfo_1").Skip(2).Take(5));
        Assert.Equal(game.GetTeamDisplayName(Nation.India), Row(table, "PoolA_PointsInfo_1")[1]);
        Assert.Equal(game.GetTeamDisplayName(opponent), Row(table, "PoolA_PointsInfo_5")[1]);
        Assert.False(GlobalHelper.FindChildGameObject(table.transform, "PoolA_PointsInfo_6", true).activeSelf);
        Assert.Equal(cup.PoolATeamList[2], game.TeamB);            // the user's next fixture is set up
    }

    static WorldCup.MatchResult Result(Nation winner, Nation loser)
    {
        // Every call produces the same scoreline, winner 20 and loser 10 with the same remaining
        // arguments, so only who won changes between results.
        WorldCup.MatchResult r = new WorldCup.MatchResult();
        r.SetWinnerDetails(winner, 20, 2, 6, false);
        r.SetLooserDetails(loser, 10, 5, 6, true);
        return r;
    }

    /// <summary>The user's match as the match-complete screens hand it over: TeamA against the fixture's TeamB.</summary>
    static void UserMatch(bool won)
    {
        GameManager game = SingleTon<GameManager>.Instance;
        // The result always names the current TeamA and TeamB, so it depends on the tournament
        // having set up the user's fixture first.
        WorldCup.Instance.OnMatchComplete(won ? Result(game.TeamA, game.TeamB) : Result(game.TeamB, game.TeamA));
    }

    [Fact]
    public void WinningEveryMatchLeadsThroughQuarterAndSemiFinalsToTheCupWhichIsKeptBetweenStarts()
    {
        GameWorld.NewStart();
        GameManager game = SingleTon<GameManager>.Instance;
        SingleTon<DataManager>.Instance.GetAvailableTeamsCount();
        WorldCup.currentTournament = WorldCup.TournamentType.WorldCup;
        WorldCup.Instance.StartTournament(Nation.India, 1);
        // Four wins cover India's four pool games, since a pool holds five teams.
        for (int i = 0; i < 4; i++) UserMatch(true);

        // Every league match is played; the top four of each pool meet crosswise, first of A against first of B.
        WorldCup cup = WorldCup.Instance;
        Assert.Equal(WorldCup.Stage.Quarters, cup.CurrentState);
        Assert.Equal(2 * 20, cup.PoolATable.Values.Concat(cup.PoolBTable.Values).Sum(t => t.matchesPlayed));   // 10 + 10 matches, two sides each
        // Four wins at two points each give 8.
        Assert.Equal(8, cup.PoolATable[Nation.India].points);
        Assert.Equal(cup.PoolATable.Keys.Take(4).Concat(cup.PoolBTable.Keys.Take(4)), cup.Quarters);
        Assert.Equal(Nation.India, cup.Leauges[0].teamA);
        // Quarters lists pool A's top four and then pool B's, so Quarters[4] is the first team of
        // pool B.
        Assert.Equal(cup.Quarters[4], cup.Leauges[0].teamB);
        Assert.Equal(cup.Quarters[4], game.TeamB);
        UserMatch(true);

        Assert.Equal(WorldCup.Stage.SemiFinals, cup.CurrentState);
        Assert.Equal(4, cup.Semifinals.Length);
        // India's semi-final opponent is the second entry of Semifinals.
        Assert.Equal(new[] { Nation.India, cup.Semifinals[1] }, new[] { cup.Leauges[0].teamA, cup.Leauges[0].teamB });

        // The semi-finals screen shows the two pairings' flags.
        Sprite[] flags = Enumerable.Range(0, 40).Select(i => Sprite.Create(null, new Rect(), Vector2.zero)).ToArray();
        new GameObject("Resources").AddComponent<ResourceItems>().TeamImages_Edge = flags;
        SemiFinalsDisplay semis = Screen<SemiFinalsDisplay>("SemiFinals", go =>
        {
            for (int i = 1; i <= 4; i++) Child(go, "Flag_" + i).AddComponent<Image>();
        });
        semis.gameObject.SetActive(true);
        Nation[] shown = { cup.Leauges[0].teamA, cup.Leauges[0].teamB, cup.Leauges[1].teamA, cup.Leauges[1].teamB };
        for (int i = 0; i < 4; i++)
        {
            // A nation's flag is the sprite at index (int)nation - 1. For example, a nation with
            // value 3 gets flags[2].
            Assert.Same(flags[(int)shown[i] - 1], GlobalHelper.FindChildGameObject(semis.transform, "Flag_" + (i + 1), true).GetComponent<Image>().sprite);
        }

        // Quitting here: the next start finds the semi-final where it was, and continuing plays it.
        List<Nation> semiTeams = cup.Semifinals.ToList();
        NextStart();
        Assert.Equal(WorldCup.Stage.SemiFinals, WorldCup.Instance.CurrentState);
        // The semi-final stage is already restored before this call. Calling ContinueTournament is
        // what sets TeamB to India's opponent, Semifinals[1].
        WorldCup.Instance.ContinueTournament();
        cup = WorldCup.Instance;
        Assert.Equal(WorldCup.Stage.SemiFinals, cup.CurrentState);
        Assert.Equal(semiTeams, cup.Semifinals);
        Assert.Equal(semiTeams[1], SingleTon<GameManager>.Instance.TeamB);
        UserMatch(true);

        Assert.Equal(WorldCup.Stage.Finals, cup.CurrentState);
        Assert.Single(cup.Leauges);
        Assert.Equal(Nation.India, cup.Leauges[0].teamA);
        UserMatch(true);
        Assert.Equal(WorldCup.Stage.Completed, cup.CurrentState);
        Assert.Equal(new[] { Nation.India }, cup.WinningTeams);
        Assert.False(cup.IsUserInWorldCup());
    }

    [Fact]
    public void ALostQuarterFinalKnocksTheUserOutAndTheOthersFinishTheCup()
    {
        GameWorld.NewStart();
        SingleTon<DataManager>.Instance.GetAvailableTeamsCount();
        WorldCup.currentTournament = WorldCup.TournamentType.WorldCup;
        WorldCup.Instance.StartTournament(Nation.India, 1);
        for (int i = 0; i < 4; i++) UserMatch(true);
        // After four pool wins, the user loses the first quarter-final.
        UserMatch(false);

        WorldCup cup = WorldCup.Instance;
        // Once the user is out, the remaining knock-out matches need no further calls, so the cup
        // is already complete with one winner.
        Assert.Equal(WorldCup.Stage.Completed, cup.CurrentState);
        Assert.False(cup.IsUserInWorldCup());
        Assert.Single(cup.WinningTeams);
        Assert.NotEqual(Nation.India, cup.WinningTeams[0]);
        Assert.DoesNotContain(Nation.India, cup.Semifinals);
    }

    [Fact]
    public void ATestMatchInningsRunsOnOverTheDaysAndTheMatchResultIsDecided()
    {
        GameWorld.NewStart();
        GameManager game = SingleTon<GameManager>.Instance;
        game.GameMode = GameMode.TestMatch;
        game.TeamA = Nation.India;
        game.TeamB = Nation.Australia;
        game.numberOfOvers = 1;                                   // overs a day, from the over selection
        SessionManager s = ScoringStadium();
        TestMatchData.Instance.StartTestMatch(game.numberOfOvers); // what the stadium's start state does for a new test match
        StartInnings(Nation.India);
        // Six one-run balls complete the only over of day one while India is still batting.
        for (int i = 0; i < 6; i++) Bowl(1);
        GameWorld.Frames(2);

        // The day is over, the innings is not: it goes on on day two.
        Assert.Equal(2, TestMatchData.Instance.Day);
        Assert.True(InGameManager.Instance.IsJustDayCompleted);
        Assert.True(InGameManager.Instance.ScreensToDisplay.ContainsKey(Privador.UI.UIEnums.UIScreenID.SessionOver));
        // India's first innings is still going.
        Assert.False(s.IsSecondSession());
        Assert.Equal(1, TestMatchData.Instance.OversLimitPerDay);

        // India is all out on day two with 6 runs, which makes Australia's innings the second.
        AllOut();
        Assert.True(s.IsSecondSession());
        StartInnings(Nation.Australia);
        // Two fours make 8, which passes India's 6, so the result recorded is LOST.
        Bowl(4);
        Bowl(4);
        GameWorld.Frames(2);
        Assert.Equal(TestMatchData.WinningCondition.LOST, TestMatchData.Instance.Result);
        Assert.Equal(GameCompleteType.TestMatchComplete, InGameManager.Instance.GameCompleteType);
    }

    [Fact]
    public void TheStoryIndexIsKeptBetweenStartsAndTheComicPanelOfThatChapterShows()
    {
        GameWorld.NewStart();
        StoryModeManager story = SingleTon<StoryModeManager>.Instance;
        Assert.Equal(0, story.StoryModeCurrentIndex);
        story.StoryModeCurrentIndex = 1;             // what the game-over screen's progress step writes after a won chapter
        // After the restart, both the saved key and the reloaded manager must show index 1.
        GameWorld.Restart();
        Assert.Equal(1, SaveManager.GetInt(Prefs.storyModeCurrentIndex, 0));
        Assert.Equal(1, SingleTon<StoryModeManager>.Instance.StoryModeCurrentIndex);

        Sprite[] panels = Enumerable.Range(0, 3).Select(i => Sprite.Create(null, new Rect(), Vector2.zero)).ToArray();
        ComicPanelScreen comic = Screen<ComicPanelScreen>("ComicPanel", go =>
        {
            // The Loading text sits under Image and should be hidden once the chapter's panel is
            // shown.
            Child(Child(go, "Image").AddComponent<Image>().gameObject, "Loading").AddComponent<Text>();
        });
        comic.comicPanelImgs = panels;
        comic.gameObject.SetActive(true);
        Image image = GlobalHelper.FindChildGameObject(comic.transform, "Image", true).GetComponent<Image>();
        // Of the three panels, the one at story index 1 is displayed.
        Assert.Same(panels[1], image.sprite);
        Assert.False(image.GetComponentInChildren<Text>(true).gameObject.activeSelf);
    }
}
