using System.Reflection;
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
    /// <summary>ChallengeTests' fresh start, stadium (HUD given back), ball and super-sixes start, used as they are.</summary>
    static object InChallengeTests(string name, params object[] args)
    {
        return typeof(ChallengeTests).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
    }

    static HUD StadiumHud()
    {
        return (HUD)InChallengeTests("Stadium", (object)new string[0]);
    }

    static void Ball(int runs)
    {
        InChallengeTests("Ball", runs, WicketType.None, 1, BallType.Valid);
    }

    static Text Label(GameObject parent, string name)
    {
        return Child(parent, name).AddComponent<Text>();
    }

    static Button Find(Component root, string name)
    {
        return GlobalHelper.FindChildGameObject(root.transform, name, true).GetComponent<Button>();
    }

    [Fact]
    public void ADominatorCategoryAndTaskArePickedOnItsScreenAndItsCountersMoveWithEachBoundary()
    {
        InChallengeTests("FreshStart");
        GameObject root = new GameObject("DominatorScreen");
        root.SetActive(false);
        Child(Child(root, "CategoryView"), "FlagsHolder");
        Child(Child(root, "PlayerView"), "starPlayerHolder");
        Child(root, "FBImg").AddComponent<RawImage>();
        Child(root, "RegisterFB");
        DominatorScreen screen = root.AddComponent<DominatorScreen>();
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
        GameWorld.Frames(1);

        Assert.Equal("MIDDLE ORDER", GlobalHelper.FindChildGameObject(root.transform, "MIDDLE ORDER", true).GetComponentInChildren<Text>().text);
        Find(GlobalHelper.FindChildGameObject(root.transform, "OPENERS", true).transform, "categoryBtn").onClick.Invoke();
        Assert.Equal(new[] { "India Player 1", "India Player 2" }, screen.listOfChampionModePlayers);
        Assert.False(Find(root.transform, "2").interactable);    // the second player's task waits for the first
        Find(root.transform, "1").onClick.Invoke();
        DominatorModeManager dominator = SingleTon<DominatorModeManager>.Instance;
        Assert.Equal(1, dominator.currentChallenge.challengeID);  // 5 sixes in 120 s
        Assert.Equal(GameMode.Dominator, SingleTon<GameManager>.Instance.GameMode);

        GameWorld.Frames(1);
        HUD hud = StadiumHud();
        new GameObject("TimerAudio_Slow").AddComponent<AudioSource>();
        new GameObject("TimerAudio_Fast").AddComponent<AudioSource>();
        GameObject counters = new GameObject("DominatorHUD");
        counters.SetActive(false);
        foreach (string t in new[] { "TimerTxt", "CountDownTimer", "WicketsInfo", "SixesInfo", "FoursInfo", "VCoins", "AddedTimeTxt" }) Label(counters, t);
        Child(counters, "Filler").AddComponent<Image>();
        Child(counters, "Timer");
        Child(counters, "PowerUP");
        Label(Child(counters, "ScorePopup"), "Score");
        Label(Child(counters, "Coins"), "Count");
        foreach (string c in new[] { "SixesCount", "FoursCount" })
        {
            GameObject holder = Child(counters, c);
            Label(holder, c + "Txt");
            Child(holder, "dominatedImg");
        }
        counters.AddComponent<DominatorModeHUD>();
        counters.transform.SetParent(hud.transform, false);
        counters.SetActive(true);
        Text sixes = GlobalHelper.FindChildGameObject(counters.transform, "SixesCountTxt", true).GetComponent<Text>();
        GameObject dominated = GlobalHelper.FindChildGameObject(sixes.transform.parent, "dominatedImg", true);

        dominator.currentChallenge.StartChallenge();
        Ball(6);
        Assert.Equal("01/05", sixes.text);
        Ball(4); Ball(6); Ball(6); Ball(6);
        Assert.Equal("04/05", sixes.text);
        Assert.False(dominated.activeSelf);
        Ball(6);
        Assert.Equal("05/05", sixes.text);
        Assert.True(dominated.activeSelf);
        Assert.False(GlobalHelper.FindChildGameObject(counters.transform, "FoursCount", true).activeSelf);   // no fours goal
    }
}
