/*
 * Drives the game through launch, its options screen, locale texts and GameManager's pause and
 * scene loading. Tests that touch saved data call GameWorld.NewStart for a fresh data folder.
 * Persistence is checked with GameWorld.Restart, which quits and resets the engine on that same
 * folder. Options actions are pressed through Options.OnClick with throwaway buttons whose names
 * pick the action.
 */
using System.Linq;
using Privador;
using Privador.GameConsts.Enums;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FrameTests
{
    [Fact]
    public void TheGameStartsAtThePermissionGateAndReachesTheMenu()
    {
        GameWorld.NewStart();
        Program.Run(300);
        Assert.Equal(new[] { "EmptyScene", "Intro", "Menu" }, Program.ScenesReached.Take(3));

        // A second start takes the later-launch branch of the gate and still gets through.
        EngineLoop.Reset();
        // EngineLoop.Reset alone, unlike GameWorld.NewStart, leaves GAME_DATA_PATH unchanged, so
        // this run reads what the first run saved.
        Program.Run(300);
        Assert.Equal(new[] { "EmptyScene", "Intro", "Menu" }, Program.ScenesReached.Take(3));
    }

    /// <summary>
    /// The screen stays inactive while Options is added and its fields are set, so Unity's Awake
    /// and OnEnable only run once everything is assigned; the vibration toggle is only a named
    /// child, not a field.
    /// </summary>
    static Options BuildOptionsScreen()
    {
        new GameObject("AudioManager").AddComponent<AudioManager>();
        GameObject screen = new GameObject("Options");
        screen.SetActive(false);
        Options options = screen.AddComponent<Options>();
        options.SwipeTapToggle = Child(screen, "SwipeTapToggle");
        options.Difficulty = Child(screen, "Difficulty");
        options.MusicToggle = Child(screen, "MusicToggle").GetComponent<Scrollbar>();
        options.TutorialToggle = Child(screen, "TutorialToggle").GetComponent<Scrollbar>();
        options.CommentatorToggle = Child(screen, "CommentatorToggle").GetComponent<Scrollbar>();
        Child(screen, "Vibration_ON_OFF_Toggle");
        screen.SetActive(true);
        return options;
    }

    /// <summary>
    /// Every child gets a Scrollbar, Difficulty and SwipeTapToggle included, which is why the test
    /// can read Difficulty's Scrollbar value.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.AddComponent<Scrollbar>();
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    /// <summary>
    /// The button is unparented; only its GameObject name tells OnClick which action to take.
    /// </summary>
    static void Click(Options options, string buttonName)
    {
        options.OnClick(new GameObject(buttonName).AddComponent<Button>());
    }

    [Fact]
    public void OptionsChangesAreKeptAndReadBackOnTheNextStart()
    {
        GameWorld.NewStart();
        Options options = BuildOptionsScreen();
        // Marking Hindi commentary as downloaded lets the LanguageHindi click through; the refusal
        // test leaves it unset.
        SingleTon<GameManager>.Instance.isCommentaryDownloaded[(int)Language.Hindi] = true;

        Click(options, "Sound_Off");
        Click(options, "Vibration_Off");
        Click(options, "Tap_Input");
        Click(options, "HardBTN");
        Click(options, "LanguageHindi");

        GameWorld.Restart();
        GameWorld.Frames(1);
        Assert.True(new GameObject("AudioManager").AddComponent<AudioManager>().MuteSFX);
        GameManager game = SingleTon<GameManager>.Instance;
        Assert.False(game.DeviceVibration);
        Assert.Equal(BattingControlsType.Tap, game.BattingControlType);
        Assert.Equal(GameDiffulty.Hard, game.GameDifficulty);
        Assert.Equal(Language.Hindi, game.GameLanguage);

        // The options screen shows what was kept.
        options = BuildOptionsScreen();
        Assert.Equal(1f, options.MusicToggle.value);
        Assert.Equal(1f, options.Difficulty.GetComponent<Scrollbar>().value);
    }

    [Fact]
    public void HindiIsRefusedWithAPopupUntilItsCommentaryIsDownloaded()
    {
        GameWorld.NewStart();
        // The popup prefab is built by Scenes.BuildPrefab, so the refusal can open a real
        // UIPopupPanel.
        Resources.PrefabBuilder = Scenes.BuildPrefab;
        Options options = BuildOptionsScreen();
        Privador.UI.UIPopUpManager popups = GameWorld.Add<Privador.UI.UIPopUpManager>();
        Click(options, "LanguageHindi");
        Assert.Equal(Language.English, SingleTon<GameManager>.Instance.GameLanguage);
        Assert.NotNull(popups.GetComponentInChildren<Privador.UI.UIPopupPanel>());
    }

    [Fact]
    public void LocaleHandsOutItsTextsThroughTextUtils()
    {
        Text text = new GameObject("Label").AddComponent<Text>();
        TextUtils.Set(text, Locale.CONTINUE);
        Assert.Equal("CONTINUE", text.text);
        Assert.Equal(string.Format(Locale.SL_TIP_COINS, "$1"), TextUtils.Get(Locale.SL_TIP_COINS, "$1"));
    }

    [Fact]
    public void GameManagerPausesBackToItsStateAndLoadsTheChosenSceneThroughLoading()
    {
        GameWorld.NewStart();
        Program.Run(300);
        GameManager game = SingleTon<GameManager>.Instance;
        game.SetGameState(GameManager.GameState.Menu);
        game.Pause(true);
        // The second Pause(true) must not overwrite the remembered Menu state, or Pause(false)
        // below would return to Paused.
        game.Pause(true);
        Assert.Equal(GameManager.GameState.Paused, game.gameState);
        Assert.Equal(0f, Time.timeScale);
        game.Pause(false);
        Assert.Equal(GameManager.GameState.Menu, game.gameState);
        Assert.Equal(1f, Time.timeScale);

        int before = Program.ScenesReached.Count;
        game.LoadLevel(Privador.GameConsts.Enums.Scenes.InGameStadium_Galle);
        // At 1/30 s per frame, 30 frames give the Loading scene one simulated second to hand over.
        GameWorld.Frames(30);
        Assert.Equal(new[] { "Loading", "InGameStadium_Galle" }, Program.ScenesReached.Skip(before).Take(2));
    }
}
