/*
 * Plays the drag-racing mini game through simulated input and checks what it shows and saves. Race
 * tests call PickCareerRace, which lets the bike panel save the bike and career race. BuildRace
 * then assembles the scene objects the race scripts find by name. Launch, ShiftOnTheGreenZone and
 * the RunUntil helpers play the race frame by frame with taps and shakes. Assertions read the
 * static singletons JohnPlayer.johnPlayer, AiPlayer.aiPlayer, IGameManager.igameManager and
 * IInputManager._Iinput, together with the PlayerPrefs and SaveManager keys the game writes.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using DragRacing;
using Privador;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The drag-racing mini game: the bike panel of the menu, the race scene (its scripts as Host/Scenes.cs lists them,
/// AI before the game manager, and the scene objects they look up), the result screen and the career.
/// </summary>
public class DragRaceTests : IDisposable
{
    // The particle prefabs under Resources/Particles carry their emitter, as the project's prefabs do.
    public DragRaceTests() { Resources.PrefabBuilder = (path, prefab) => { if (path.StartsWith("Particles/")) prefab.AddComponent<ParticleEmitter>(); }; }

    /// <summary>
    /// The prefab hook is static, so it is cleared here; otherwise prefabs loaded in other test
    /// classes would keep getting emitters.
    /// </summary>
    public void Dispose() { Resources.PrefabBuilder = null; }

    // ---------- the menu ----------

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        // Passing false keeps the child's local position at zero under its parent.
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    /// <summary>The bike panel as the menu holds it: five locks "Bike_1".."Bike_5" and the buy and play buttons.</summary>
    static BikesMenu BuildBikesPanel(Transform parent)
    {
        GameObject panel = new GameObject("BikesPanel");
        // The panel stays inactive until every lock, the buy and play buttons and BikesMenu exist,
        // so BikesMenu's start-up code finds all of them by name. Each bike's Lock child shows
        // through its active state whether the bike is locked.
        panel.SetActive(false);
        panel.transform.SetParent(parent, false);
        for (int i = 1; i <= 5; i++)
        {
            GameObject bike = Child(panel, "Bike_" + i);
            bike.AddComponent<Button>();
            bike.AddComponent<BikeLock>();
            Child(bike, "Lock");
        }
        Child(panel, "BikeBuy").AddComponent<Button>();
        Child(panel, "BikePlay").AddComponent<Button>();
        BikesMenu menu = panel.AddComponent<BikesMenu>();
        panel.SetActive(true);
        return menu;
    }

    static Button MenuButton(BikesMenu panel, string name)
    {
        return GlobalHelper.FindChildGameObject(panel.transform, name, true).GetComponent<Button>();
    }

    [Fact]
    public void ABikeBoughtWithCoinsIsPickedAndThePlayButtonStartsItsCareerRace()
    {
        GameWorld.NewStart();
        MainMenu mainMenu = GameWorld.ReachTheMenu();
        // The fresh start holds no coins, as the next test's 1000 check shows. Bike 2 therefore
        // costs 2000 - 500 = 1500.
        SingleTon<StoreManager>.Instance.AddCoins(2000);
        BikesMenu panel = BuildBikesPanel(mainMenu.transform);
        // One frame lets the panel run its start-up code.
        GameWorld.Frames(1);

        // Selecting a bike that is still locked hides Play.
        MenuButton(panel, "Bike_2").onClick.Invoke();
        Assert.False(MenuButton(panel, "BikePlay").gameObject.activeSelf);

        mainMenu.OnClick(MenuButton(panel, "BikeBuy"));
        Assert.Equal(500, SingleTon<StoreManager>.Instance.GetCoins());
        // One underscore-separated flag is saved per bike. Bike 1 starts unlocked, and bike 2 is
        // now unlocked as well.
        Assert.Equal("1_1_0_0_0", SaveManager.GetString("B@UnLocked"));
        Assert.False(GlobalHelper.FindChildGameObject(MenuButton(panel, "Bike_2").transform, "Lock", true).activeSelf);
        Assert.True(MenuButton(panel, "BikePlay").gameObject.activeSelf);
        Assert.Equal("bike2", PlayerPrefs.GetString("currBike"));
        Assert.Equal("career", PlayerPrefs.GetString("raceMode"));
        Assert.Equal("race1", PlayerPrefs.GetString("raceNum"));

        // Only the scenes reached after the Play click are compared.
        int before = Program.ScenesReached.Count;
        mainMenu.OnClick(MenuButton(panel, "BikePlay"));
        // Thirty frames give the load time to pass through Loading into DragRace.
        GameWorld.Frames(30);
        Assert.Equal(new[] { "Loading", "DragRace" }, Program.ScenesReached.Skip(before).Take(2));
    }

    [Fact]
    public void ALockedBikeIsNotSoldForTooFewCoinsAndCannotBeRaced()
    {
        GameWorld.NewStart();
        SingleTon<StoreManager>.Instance.AddCoins(1000);
        BikesMenu panel = BuildBikesPanel(new GameObject("Menu").transform);
        GameWorld.Frames(1);

        MenuButton(panel, "Bike_3").onClick.Invoke();
        // The panel has no MainMenu here, so the purchase is called directly. Bike 3 costs more
        // than the 1000 coins held, so nothing changes.
        panel.BuyBike();
        Assert.Equal(1000, SingleTon<StoreManager>.Instance.GetCoins());
        Assert.Equal("1_0_0_0_0", SaveManager.GetString("B@UnLocked"));
        Assert.True(GlobalHelper.FindChildGameObject(MenuButton(panel, "Bike_3").transform, "Lock", true).activeSelf);
        Assert.False(MenuButton(panel, "BikePlay").gameObject.activeSelf);
        // The race keeps the last unlocked bike picked.
        Assert.Equal("bike1", PlayerPrefs.GetString("currBike"));
    }

    // ---------- the race scene ----------

    static T Part<T>(GameObject parent, string name) where T : Component
    {
        return Child(parent, name).AddComponent<T>();
    }

    /// <summary>A bike prefab "bikeNB": animated, with its body mesh, wheels and dust anchors.</summary>
    static GameObject BikePrefab(string name)
    {
        GameObject bike = new GameObject(name);
        bike.AddComponent<Animation>();
        GameObject mesh = Child(bike, "mesh");
        Part<MeshRenderer>(mesh, "body");
        Child(Part<WheelsRotation1>(mesh, "backwheel").gameObject, "dust");
        Child(Part<WheelsRotation>(mesh, "frontwheel").gameObject, "dust1");
        return bike;
    }

    static GameObject RiderPrefab()
    {
        GameObject rider = new GameObject("John");
        rider.AddComponent<Animation>();
        Part<Animation>(rider, "Helmet_base_wear").gameObject.AddComponent<MeshRenderer>();
        Part<SkinnedMeshRenderer>(rider, "Helmet_geo");
        return rider;
    }

    static GameObject AiRiderPrefab()
    {
        GameObject rider = new GameObject("AiRider");
        rider.AddComponent<Animation>();
        GameObject bone = Child(rider, "Root_J");
        bone.AddComponent<SkinnedMeshRenderer>();
        // Each pass replaces bone, so the joints form a chain and the helmet ends up under Neck_J,
        // five levels below the rider.
        foreach (string joint in new[] { "Spline_01_J", "Spline_02_J", "Chest_J", "Neck_J" }) bone = Child(bone, joint);
        Part<MeshRenderer>(bone, "Helmet_base_wear1");
        return rider;
    }

    /// <summary>The result screen, shown by the game manager once the race has faded out.</summary>
    static GameObject ResultScreen()
    {
        GameObject screen = new GameObject("GameOver");
        // The screen starts inactive; the game manager shows it after the race.
        screen.SetActive(false);
        foreach (string text in new[] { "Title", "TimeTxt", "TopSpeedTxt", "0TO100Txt" }) Part<Text>(screen, text);
        Part<Image>(screen, "BikeImg");
        GameObject bottom = Child(screen, "BottomButtonContainer");
        foreach (string button in new[] { "Retry", "Next", "MainMenu" }) Part<Button>(bottom, button);
        Part<Button>(screen, "ClaimRewards");
        screen.AddComponent<DragRaceComplete>();
        GameOverStat stat = screen.AddComponent<GameOverStat>();
        // Every public TextMesh field of GameOverStat gets a child TextMesh named after the field,
        // which is how Shown can later find win_prize.
        foreach (FieldInfo f in typeof(GameOverStat).GetFields().Where(f => f.FieldType == typeof(TextMesh))) f.SetValue(stat, Part<TextMesh>(screen, f.Name));
        stat.continue_plane = Part<MeshRenderer>(screen, "continue").gameObject;
        stat.Replay_plane = Part<MeshRenderer>(screen, "replay").gameObject;
        stat.playerbike = Child(screen, "playerbike");
        stat.aibike = Child(screen, "aibike");
        return screen;
    }

    /// <summary>
    /// The "DragRace" scene: the scripts Host/Scenes.cs lists (AI, player, game manager), the race's own managers and
    /// the objects they find by name, with the player's choice of shake controls saved.
    /// </summary>
    static void BuildRace()
    {
        ResourceContainer resources = new GameObject("ResourceContainer").AddComponent<ResourceContainer>();
        // The prefabs are named bike1B to bike5B, one per bike, in order.
        resources.bikePrefabs = Enumerable.Range(1, 5).Select(i => BikePrefab("bike" + i + "B")).ToArray();
        resources.playerPrefab = RiderPrefab();
        GameObject track = new GameObject("Track");

        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        foreach (Type part in new[] { typeof(Camera), typeof(Animation), typeof(StartCameraAnimation) }) cam.AddComponent(part);
        // The dynamic and end camera scripts start disabled, alongside the always-on start
        // animation.
        cam.AddComponent<Dynamic_Camera>().enabled = false;
        EndCameraAnimation endCam = cam.AddComponent<EndCameraAnimation>();
        endCam.enabled = false;

        new GameObject("IGameInfo").AddComponent<IGameInfo>();
        GameObject world = new GameObject("GAMEWORLD");
        world.AddComponent<Tutorial>().hintText = Part<TextMesh>(world, "Hint");
        world.AddComponent<GameStats>();
        Child(world, "START_LINE");
        Child(world, "WIN_LINE");
        new GameObject("Stone_01").AddComponent<ParticleEmitter>();
        GameObject fade = new GameObject("fadeout");
        fade.AddComponent<MeshRenderer>();
        fade.AddComponent<FadeIn>();
        fade.AddComponent<Fadeout>().enabled = false;
        new GameObject("SFXManager").AddComponent<SFXManager>();
        new GameObject("Timer").AddComponent<DragRacing.Timer>();
        RaceTree tree = new GameObject("RaceTree").AddComponent<RaceTree>();
        // The seven light fields are set by name through reflection, each to a child object of the
        // same name.
        for (int i = 1; i <= 7; i++) typeof(RaceTree).GetField("light_" + i).SetValue(tree, Part<MeshRenderer>(tree.gameObject, "light_" + i).gameObject);
        new GameObject("Helmet").AddComponent<Helmet>();
        new GameObject("Input").AddComponent<IInputManager>().hudcamera = new GameObject("HudCamera").AddComponent<Camera>();

        AiPlayer ai = new GameObject("AiPlayer").AddComponent<AiPlayer>();
        // The AI rider is offset 3 units sideways from the player's start.
        ai.transform.position = new Vector3(3, 0, 0);
        ai._prefabPlayer = AiRiderPrefab();
        JohnPlayer john = new GameObject("JohnPlayer").AddComponent<JohnPlayer>();
        endCam.johnface = Child(john.gameObject, "face").transform;
        endCam.leftside = Child(john.gameObject, "leftside").transform;
        endCam.leftside.localPosition = new Vector3(-2, 1, 0);
        new GameObject("GameManager").AddComponent<DragRacing.GameManager>();
        PlayerPrefs.SetInt("shakeState", 1);
        GameObject managerObject = new GameObject("IGameManager");
        // IGameManager is added while its object is inactive, so the fade, result screen and
        // environment are assigned before its start-up code runs.
        managerObject.SetActive(false);
        IGameManager manager = managerObject.AddComponent<IGameManager>();
        manager._fadeout = fade;
        manager._gameover = ResultScreen();
        manager._environment = new[] { track };
        managerObject.SetActive(true);
        // One frame lets the scene's scripts start.
        GameWorld.Frames(1);
    }

    /// <summary>What the menu's bike panel saves for the race: the first bike and the career race of the rank.</summary>
    static void PickCareerRace()
    {
        BuildBikesPanel(new GameObject("Menu").transform);
        GameWorld.Frames(1);
        // The restart brings up a fresh world while PlayerPrefs keep what the panel saved, as the
        // later race2 check depends on.
        GameWorld.Restart();
    }

    /// <summary>A tap on the screen, as Unity hands it to the input manager's OnGUI.</summary>
    static void Tap()
    {
        // OnGUI is private, so it is invoked by reflection. A MouseDown followed by a MouseUp on
        // Event.current makes one complete tap.
        MethodInfo onGui = typeof(IInputManager).GetMethod("OnGUI", BindingFlags.Instance | BindingFlags.NonPublic);
        foreach (EventType type in new[] { EventType.MouseDown, EventType.MouseUp })
        {
            Event.current.type = type;
            onGui.Invoke(IInputManager._Iinput, null);
        }
    }

    /// <summary>A shake of the phone, then the half second the input manager waits before it takes another.</summary>
    static void Shake()
    {
        // Toggling z between 0 and 1 means every call changes the reading from the previous one,
        // so consecutive shakes all register.
        Input.acceleration = new Vector3(0, 0, Input.acceleration.z == 0 ? 1 : 0);
        GameWorld.Frames(17);
    }

    static bool RunUntil(Func<bool> done, int maxFrames)
    {
        // The condition is checked before each frame and once more at the end. The method returns
        // true if the condition already holds or comes true within maxFrames frames, and false
        // otherwise.
        for (int i = 0; i < maxFrames && !done(); i++) GameWorld.Frames(1);
        return done();
    }

    static JohnPlayer John { get { return JohnPlayer.johnPlayer; } }

    /// <summary>Taps through the intro, revs with a shake, and launches with a shake at the green light.</summary>
    static void Launch()
    {
        Assert.Equal(JohnPlayer.GAMESTATES.ANIMATION, John._gameState);
        // The tap ends the intro animation and leaves the rider idle.
        Tap();
        GameWorld.Frames(1);
        Assert.Equal(JohnPlayer.GAMESTATES.IDLE, John._gameState);
        Shake();
        Assert.Equal(JohnPlayer.GAMESTATES.PRELAUNCH, John._gameState);
        // The countdown is given up to 200 frames to reach the race start.
        Assert.True(RunUntil(() => IGameManager.igameManager._gameState == IGameManager.GAMESTATES.RACESTART, 200));
        // The shaken engine revs up through the countdown, to the peak as the light turns green.
        Assert.InRange(John._rpm, John._rpmPeak - 250f, John._rpmPeak + 250f);
        // The second shake, at the green light, launches the bike.
        Shake();
        Assert.Equal(JohnPlayer.GAMESTATES.ONGAME, John._gameState);
    }

    /// <summary>Shifts up each time the revs reach the gear's green zone, until top gear.</summary>
    static void ShiftOnTheGreenZone()
    {
        // The loop stops at top gear (6), or as soon as the race is no longer ONGAME.
        while (JohnPlayer._Gear < 6 && John._gameState == JohnPlayer.GAMESTATES.ONGAME)
        {
            // _greenZone is indexed by the current gear. Waiting for _rpmDrop to clear skips the
            // rev fall that follows a shift.
            Assert.True(RunUntil(() => !John._rpmDrop && John._rpm >= John._greenZone[JohnPlayer._Gear], 300));
            int gear = JohnPlayer._Gear;
            float acceleration = John._autoAcceleration;
            Shake();
            Assert.Equal(gear + 1, JohnPlayer._Gear);
            // Each perfect shift adds exactly _perfectChangeRate, compared to 3 decimal places.
            Assert.Equal(acceleration + John._perfectChangeRate, John._autoAcceleration, 3);
        }
    }

    static T Shown<T>(string name) where T : Component
    {
        return GlobalHelper.FindChildGameObject(IGameManager.igameManager._gameover.transform, name, true).GetComponent<T>();
    }

    /// <summary>Runs until the race has faded out to the result screen, and one more frame for the screen's own.</summary>
    static bool RaceToTheResultScreen()
    {
        // The game manager is given up to 2000 frames to activate the result screen.
        bool shown = RunUntil(() => IGameManager.igameManager._gameover.activeSelf, 2000);
        GameWorld.Frames(2);
        return shown;
    }

    [Fact]
    public void TheCareerRaceRunsFromTheTapThroughShiftsToTheFinishAgainstTheLevelsRider()
    {
        GameWorld.NewStart();
        PickCareerRace();
        BuildRace();

        // The rider of career race 1 (career.xml): a 1200 track, its engine and prize.
        AiPlayer ai = AiPlayer.aiPlayer;
        Assert.Equal(1200f, IGameManager.igameManager._trackLength);
        Assert.Equal(1200f, GameObject.Find("WIN_LINE").transform.position.z);
        Assert.Equal(IGameManager.TRACKS.HALFMILE, IGameManager.igameManager._tracks);
        // The upgrade test shows the pattern: base acceleration minus weight/100 for a 190 weight.
        // This gives 87 - 1.9 = 85.1 for the rider.
        Assert.Equal(87f - 190f / 100f, ai._autoAcceleration, 3);
        Assert.Equal(400f, ai._winprize);

        Launch();
        // A launch at the peak revs (the green light comes as the revs reach it) is a perfect one.
        Assert.Equal(95f - 190f / 100f + John._perfectChangeRate, John._autoAcceleration, 3);
        Assert.Equal(AiPlayer.GAMESTATES.ONGAME, ai._gameState);
        ShiftOnTheGreenZone();

        // The race is given up to 1500 frames to leave EVALUATION.
        Assert.True(RunUntil(() => IGameManager.igameManager._raceResult != IGameManager.RACERESULT.EVALUATION, 1500));
        Assert.Equal(IGameManager.RACERESULT.WIN, IGameManager.igameManager._raceResult);
        Assert.True(John.transform.position.z >= 1200f);
        Assert.True(ai.transform.position.z < John.transform.position.z);
        Assert.True(AiPlayer._Gear > 1);
        Assert.Equal("win", PlayerPrefs.GetString("raceResult"));
    }

    [Fact]
    public void AWonCareerRaceShowsItsStatsKeepsRankAndMoneyAndOpensTheNextRace()
    {
        GameWorld.NewStart();
        PickCareerRace();
        BuildRace();
        Launch();
        ShiftOnTheGreenZone();
        Assert.True(RaceToTheResultScreen());
        Assert.Equal(IGameManager.RACERESULT.WIN, IGameManager.igameManager._raceResult);

        float playerTime = John._timer;
        Assert.Equal("YOU WIN", Shown<Text>("Title").text);
        // The time is shown with the default float formatting followed by " s".
        Assert.Equal(playerTime + " s", Shown<Text>("TimeTxt").text);
        // Top speed is rounded to two decimal places, with midpoints rounded away from zero.
        Assert.Equal(Math.Round(John._maxSpeed, 2, MidpointRounding.AwayFromZero) + " KMPH", Shown<Text>("TopSpeedTxt").text);
        // A win lowers the saved rank to 9; the read would return 10 if the key were absent.
        Assert.Equal(9, SaveManager.GetInt("D@R@Rank", 10));
        // The bonus is 20 per second of gap between the two times, rounded. For example, a gap of
        // 1.3 s gives 26.
        int bonus = Mathf.RoundToInt(Mathf.Abs(playerTime - AiPlayer.aiPlayer._timer) * 20f);
        Assert.Equal("$ 400", Shown<TextMesh>("win_prize").text);
        // The screen shows the bare 400 prize, while the saved winPrize includes the bonus.
        Assert.Equal((400 + bonus).ToString(), PlayerPrefs.GetString("winPrize"));
        Assert.Contains("tRaces#1", PlayerPrefs.GetString("overview"));
        Assert.Contains("tVict#1", PlayerPrefs.GetString("overview"));
        Assert.Contains("tDist#1200", PlayerPrefs.GetString("bike1Stats"));

        int coins = SingleTon<StoreManager>.Instance.GetCoins();
        Shown<Button>("ClaimRewards").onClick.Invoke();
        // Claiming the reward adds 50 coins.
        Assert.Equal(coins + 50, SingleTon<StoreManager>.Instance.GetCoins());
        Assert.True(Shown<Button>("Next").gameObject.activeSelf);
        Assert.False(Shown<Button>("Retry").gameObject.activeSelf);

        // Next start: the menu picks career race 2, whose rider races a 1800 track, and the prize is in the purse.
        GameWorld.Restart();
        PickCareerRace();
        Assert.Equal("race2", PlayerPrefs.GetString("raceNum"));
        BuildRace();
        Assert.Equal(1800f, IGameManager.igameManager._trackLength);
        Assert.Equal(500f, AiPlayer.aiPlayer._winprize);
        // The purse holds 90000 before this race's prize, with the 400 and the bonus added to it.
        Assert.Equal((90000 + 400 + bonus).ToString(), PlayerPrefs.GetString("playerMoney"));
        Assert.Equal(2, PlayerPrefs.GetInt("activeRace"));
    }

    [Fact]
    public void ARaceLostToTheRiderKeepsTheRankAndOffersARetry()
    {
        GameWorld.NewStart();
        PickCareerRace();
        BuildRace();
        Launch();
        // Never shifting out of first gear.
        Assert.True(RaceToTheResultScreen());
        Assert.Equal(IGameManager.RACERESULT.LOSE, IGameManager.igameManager._raceResult);
        Assert.True(AiPlayer.aiPlayer._timer < John._timer);
        Assert.Equal("YOU LOSE", Shown<Text>("Title").text);
        // A loss never writes the rank key.
        Assert.False(SaveManager.HasKey("D@R@Rank"));
        Assert.True(Shown<Button>("Retry").gameObject.activeSelf);
        Assert.False(Shown<Button>("Next").gameObject.activeSelf);
        Assert.False(Shown<Button>("ClaimRewards").gameObject.activeSelf);
        int bonus = Mathf.RoundToInt(Mathf.Abs(John._timer - AiPlayer.aiPlayer._timer) * 20f);
        // A loss saves a fifth of the prize plus the same time bonus: 400 / 5 = 80, plus the
        // bonus.
        Assert.Equal((400 / 5 + bonus).ToString(), PlayerPrefs.GetString("winPrize"));
        Assert.Contains("tVict#0", PlayerPrefs.GetString("overview"));
        Assert.Equal(0, PlayerPrefs.GetInt("streak"));
    }

    [Fact]
    public void OnACommaDecimalDeviceTheRiderRacesAsTheFilesSayAndTheBestTimeIsTheFastest()
    {
        CultureInfo device = CultureInfo.CurrentCulture;
        // de-DE writes decimals with a comma. The race must still read its data correctly and save
        // times in invariant form.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            GameWorld.NewStart();
            PickCareerRace();
            BuildRace();
            Launch();
            Assert.True(RaceToTheResultScreen());
            Assert.Equal(IGameManager.RACERESULT.LOSE, IGameManager.igameManager._raceResult);

            // The same race again, now shifting on the green zone: the faster time is the best one.
            GameWorld.Restart();
            PickCareerRace();
            BuildRace();
            Launch();
            ShiftOnTheGreenZone();
            Assert.True(RaceToTheResultScreen());
            Assert.Equal(IGameManager.RACERESULT.WIN, IGameManager.igameManager._raceResult);
            Assert.Contains("tRaces#2", PlayerPrefs.GetString("overview"));
            // The faster second run becomes the best half-mile time. It is saved with a decimal
            // point and followed by a comma that separates the entries.
            Assert.Contains("fHalf#" + John._timer.ToString(CultureInfo.InvariantCulture) + ",", PlayerPrefs.GetString("overview"));
            Assert.Contains("fHalf#" + John._timer.ToString(CultureInfo.InvariantCulture) + ",", PlayerPrefs.GetString("bike1Stats"));
        }
        finally
        {
            // Restoring the culture keeps other tests unaffected.
            CultureInfo.CurrentCulture = device;
        }
    }

    [Fact]
    public void ShiftsTooEarlyOrTooLateCostAcceleration()
    {
        GameWorld.NewStart();
        PickCareerRace();
        BuildRace();
        Launch();
        // Just after launch the revs are more than 500 below gear 1's green zone, so shifting now
        // counts as early.
        Assert.True(John._rpm < John._greenZone[1] - 500f);
        float acceleration = John._autoAcceleration;
        Shake();
        Assert.Equal(2, JohnPlayer._Gear);
        Assert.Equal(acceleration + John._earlyChangeRate, John._autoAcceleration, 3);

        // More than 500 above gear 2's green zone counts as late.
        Assert.True(RunUntil(() => !John._rpmDrop && John._rpm > John._greenZone[2] + 500f, 400));
        acceleration = John._autoAcceleration;
        Shake();
        Assert.Equal(3, JohnPlayer._Gear);
        Assert.Equal(acceleration + John._lateChangeRate, John._autoAcceleration, 3);
    }

    /// <summary>The bike's speed 20 frames after a launch, with nitro pressed or not, and whether the flames came on.</summary>
    static float SpeedAfterLaunch(string upgrades, bool pressNitro, out bool flames)
    {
        GameWorld.NewStart();
        PickCareerRace();
        // The upgrades are saved before BuildRace, so the raced bike is built with them.
        PlayerPrefs.SetString("bike1Upg", upgrades);
        BuildRace();
        Launch();
        // What a tap on the NOS button sets (the stand-in's raycast hits no button).
        IInputManager._Iinput._nitroShift = pressNitro;
        GameWorld.Frames(20);
        // The Fire_Pup clone sits under the bike, and its emitter's emit flag shows whether flames
        // are on.
        flames = GlobalHelper.FindChildGameObject(John._bike.transform, "Fire_Pup(Clone)", true).GetComponent<ParticleEmitter>().emit;
        return JohnPlayer._BikeSpeed;
    }

    [Fact]
    public void NitroBoostsOnlyABikeWithTheNitroUpgrade()
    {
        // Nitro is at level 1 here. The string used later differs only in having nitro at level 0.
        const string withNitro = "engine#0#1,turbo#0#1,trans#0#1,ecu#0#1,nitro#1#1,wheels#0#1,frame#0#1";
        bool flames;
        float boosted = SpeedAfterLaunch(withNitro, true, out flames);
        Assert.True(flames);
        float plain = SpeedAfterLaunch(withNitro, false, out flames);
        Assert.False(flames);
        // The message shows both speeds if the check fails.
        Assert.True(boosted > plain + 1f, boosted + " vs " + plain);

        SpeedAfterLaunch("engine#0#1,turbo#0#1,trans#0#1,ecu#0#1,nitro#0#1,wheels#0#1,frame#0#1", true, out flames);
        Assert.False(John._nitroEnable);
        Assert.False(flames);
    }

    [Fact]
    public void SavedUpgradesChangeTheRacedBikeByTheUpgradeTable()
    {
        GameWorld.NewStart();
        PickCareerRace();
        // Engine level 2 (e2: speed +3 a level), wheels level 1 (w1: grip +10, wheel +0.01), frame 1 (f1: weight -5, grip +5).
        PlayerPrefs.SetString("bike1Upg", "engine#2#3,turbo#0#1,trans#0#1,ecu#0#1,nitro#0#1,wheels#1#1,frame#1#1");
        BuildRace();
        // The frame upgrade takes the weight from 190 to 185.
        Assert.Equal(185f, John._weight);
        Assert.Equal(0.915f, John._grip, 4);
        // The base diameter of 0.60 plus w1's 0.01 gives 0.61.
        Assert.Equal(0.61f, John._wheelDiameter, 4);
        // Two engine levels add 3 each, giving 95 + 6 = 101. Subtracting 185 / 100 = 1.85 gives
        // 99.15.
        Assert.Equal(95f + 6f - 185f / 100f, John._autoAcceleration, 3);
        Assert.False(John._nitroEnable);
    }
}
