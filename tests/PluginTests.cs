using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Facebook.Unity;
using GooglePlayGames;
using MeldeLia;
using Privador;
using Privador.Plugins;
using Privador.UI;
using PluginManager;
using UnityEngine;
using UnityEngine.UI;
using WnE.Plugins;
using Xunit;

/// <summary>
/// The plugins: ads picked by the server and shown from the menu, Facebook, Google Play Games, analytics and the
/// version check with its file downloads, against a local stand-in of the game's static server.
/// </summary>
public class PluginTests : IDisposable
{
    // The ad manager, the Facebook account and the sign-in switch live for the whole process, as the SDKs do on a device.
    public void Dispose()
    {
        AdManager.Instance.StopShowingAds = false;
        AdManager.Instance.Init("{}");
        AdManager.Instance.OnInterstitialClosed = null;
        AdManager.Instance.OnVideoComplete = null;
        FB.LogInTestUser(null, null);
        FB.LogOut();
        PlayGamesPlatform.SignInSucceeds = false;
        PlayGamesPlatform.Instance.SignOut();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    /// <summary>The ad networks that AdManager holds for one kind of ad, in the order it tries them.</summary>
    static List<IAdBase> Networks(string kind)
    {
        object holder = typeof(AdManager).GetField("adNetworksHolder", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(AdManager.Instance);
        return (List<IAdBase>)typeof(AdNetworksFactory).GetMethod("GetAdNetworksFor" + kind).Invoke(holder, null);
    }

    // ---------- ads ----------

    [Fact]
    public void ARewardedVideoWatchedToItsRewardFromTheMenuPaysTheCoinsAndASkippedOnePaysNothing()
    {
        GameWorld.NewStart();
        MainMenu menu = GameWorld.ReachTheMenu();
        AdManager.Instance.Init("{\"VideoAds\":[\"zedo\"]}");
        WnEReward zedoSdk = new WnEReward();
        Button watch = new GameObject("WatchVideoBtn").AddComponent<Button>();
        StoreManager store = SingleTon<StoreManager>.Instance;
        int reward = SingleTon<GameManager>.Instance.ProjectSettings.WatchVideoRewardCoins;
        int coins = store.GetCoins();
        Assert.True(reward > 0);

        // No video loaded yet: the tap does nothing.
        menu.OnClick(watch);
        Assert.False(AdManager.Instance.IsVideoAdAvailable());

        zedoSdk.onAdLoaded();
        Assert.True(AdManager.Instance.IsVideoAdAvailable());
        menu.OnClick(watch);
        Assert.False(NormetixZedo.instance.IsVideoAvailable);
        zedoSdk.onVideoStarted();
        zedoSdk.onRewarded();
        zedoSdk.onAdClosed();
        Assert.Equal(coins + reward, store.GetCoins());

        // A player who leaves the video before its reward gets nothing.
        zedoSdk.onAdLoaded();
        menu.OnClick(watch);
        zedoSdk.onAdLeftApplication();
        zedoSdk.onAdClosed();
        Assert.Equal(coins + reward, store.GetCoins());
    }

    class QuitProbe : MonoBehaviour
    {
        public int quits;
        void OnApplicationQuit() { quits++; }
    }

    [Fact]
    public void QuittingFromTheMenuShowsTheFirstReadyInterstitialOfThePriorityAndQuitsWhenItCloses()
    {
        GameWorld.NewStart();
        MainMenu menu = GameWorld.ReachTheMenu();
        AdManager.Instance.Init("{\"Interstitial\":[\"admob\",\"nosuchnetwork\",\"unityads\"]}");
        List<IAdBase> interstitials = Networks("Interstitial");
        Assert.Equal(new[] { typeof(NormetixAdMob), typeof(NormetixUnityAds) }, interstitials.Select(n => n.GetType()));
        QuitProbe probe = GameWorld.Add<QuitProbe>();
        Button yes = new GameObject("Yes").AddComponent<Button>();

        // No interstitial ready: the exit popup's Yes quits at once.
        menu.OnClick(yes);
        Assert.Equal(1, probe.quits);

        // The ready one (second in priority) is shown and used up; its close quits the game.
        interstitials[1].IsInterstitialAvailable = true;
        menu.OnClick(yes);
        Assert.Equal(2, probe.quits);
        Assert.False(interstitials[1].IsInterstitialAvailable);

        // With ads turned off nothing shows, however ready.
        interstitials[0].IsInterstitialAvailable = true;
        AdManager.Instance.StopShowingAds = true;
        Assert.False(AdManager.Instance.IsInterstitialAvailable());
        AdManager.Instance.ShowInterstitial();
        Assert.True(interstitials[0].IsInterstitialAvailable);
    }

    // ---------- Facebook ----------

    [Fact]
    public void FacebookLogInLearnsThePlayersIdAndAnInviteSentThroughFBManagerReachesTheFriend()
    {
        GameWorld.NewStart();
        Program.Run(300);
        PrivadorFb fb = PrivadorFb.GetInstance();

        // No account on the device: log-in fails.
        bool? loggedIn = null;
        fb.CallFBLogin(ok => loggedIn = ok);
        Assert.False(loggedIn);
        Assert.Equal(string.Empty, fb.GetImageURl());

        FB.LogInTestUser("10001", "Asha");
        FB.LogOut();
        fb.CallFBLogin(ok => loggedIn = ok);
        Assert.True(loggedIn);
        Assert.True(fb.IsLoggedIn());
        Assert.Equal("https://graph.facebook.com/10001/picture?type=large", fb.GetImageURl());

        // PrivadorFb's invite opens the friend picker: the logged-in player's invite is sent.
        bool? invited = null;
        fb.StartCoroutine(fb.FBInvite(ok => invited = ok));
        GameWorld.Frames(2);
        Assert.True(invited);

        // The photo post (PostScreenShot's share) reaches its callback, posted for the logged-in player.
        bool? posted = null;
        fb.PostImageData(new Texture2D(4, 2, TextureFormat.RGB24, false), ok => posted = ok);
        Assert.True(posted);

        // An invite to a known friend through FBManager (MPRequestsUI's way) is kept for that friend.
        FBManager manager = SingleTon<FBManager>.Instance;
        manager.AppRequest("Acnoldgement", "ACK", "match-7", "20002");
        Assert.StartsWith("Success", manager.Status);
        string requestId = SimpleJSON.JSON.Parse(manager.LastResponse.Substring(manager.LastResponse.IndexOf('{')))["request"];

        FB.LogInTestUser("20002", "Ravi");
        manager.GetRequests();
        Assert.Contains("\"data\":\"match-7\"", manager.LastResponse);
        Assert.Contains("\"name\":\"Asha\"", manager.LastResponse);
        manager.DeleteRequest("\"" + requestId + "\"");
        Assert.StartsWith("Success", manager.Status);
        manager.GetRequests();
        Assert.DoesNotContain("match-7", manager.LastResponse);
    }

    // ---------- Google Play Games ----------

    static GPGSScreen BuildGpgsScreen()
    {
        GameObject go = new GameObject("GPGSScreen");
        go.SetActive(false);
        GPGSScreen screen = go.AddComponent<GPGSScreen>();
        Func<Sprite> sprite = () => Sprite.Create(new Texture2D(2, 2, TextureFormat.RGBA32, false), new Rect(0, 0, 2, 2), Vector2.zero);
        screen.buttonNormal = sprite();
        screen.buttonDisabled = sprite();
        Child(go, "gpgsInfoMessage").AddComponent<Text>();
        Child(go, "Overlay");
        foreach (string name in new[] { "LeaderboardBtn", "AchievementsBtn" })
        {
            GameObject button = Child(go, name);
            button.AddComponent<Image>();
            button.AddComponent<Button>();
        }
        go.SetActive(true);
        return screen;
    }

    [Fact]
    public void TheGooglePlayScreenSignsInOnATapThenAchievementsAndScoresArePosted()
    {
        GameWorld.NewStart();
        PrivadorGPGS gpgs = GameWorld.Add<PrivadorGPGS>();
        GPGSScreen screen = BuildGpgsScreen();
        Text info = GlobalHelper.FindChildGameObject(screen.transform, "gpgsInfoMessage", true).GetComponent<Text>();
        Button achievements = GlobalHelper.FindChildGameObject(screen.transform, "AchievementsBtn", true).GetComponent<Button>();
        GameWorld.Frames(1);
        Assert.Equal(string.Empty, info.text);
        Assert.Same(screen.buttonDisabled, achievements.image.sprite);

        // Offline, the screen covers itself with its overlay and asks to check the connection.
        Application.internetReachability = NetworkReachability.NotReachable;
        GameWorld.Frames(1);
        Assert.True(GlobalHelper.FindChildGameObject(screen.transform, "Overlay", true).activeSelf);
        Assert.Equal(Locale.CHECK_INTERNET, info.text);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        GameWorld.Frames(1);
        Assert.Equal(string.Empty, info.text);

        PlayGamesPlatform.SignInSucceeds = true;
        screen.OnClick(achievements);
        GameWorld.Frames(2);
        Assert.True(gpgs.isLoggedIn());
        Assert.Equal(Locale.GPG_ENABLED, info.text);
        Assert.Same(screen.buttonNormal, achievements.image.sprite);

        // The game reports through PluginController: an incremental achievement adds 5 steps, a score is posted.
        PlayGamesPlatform platform = PlayGamesPlatform.Instance;
        int steps = platform.ReportedSteps.Count, scores = platform.ReportedScores.Count;
        AchievementTracker tracker = SingleTon<AchievementTracker>.Instance;
        PluginController.CallAchivementID(Privador.GameConsts.Enums.AchievementNames.Conqueror, true);
        PluginController.CallLeaderBoardID(Privador.GameConsts.Enums.LeaderboardNames.TotalScore, 250);
        GameWorld.Frames(1);
        Assert.Equal(new[] { new KeyValuePair<string, int>(tracker.achievemnts["Conqueror"], 5) }, platform.ReportedSteps.Skip(steps));
        Assert.Equal(new[] { new KeyValuePair<string, long>(SingleTon<LeaderboardTracker>.Instance.leaderboards["TotalScore"], 250) }, platform.ReportedScores.Skip(scores));
    }

    // ---------- analytics ----------

    [Fact]
    public void TheIntroStartsTheFlurrySessionAndTheLoadingScreenHandsItsEventToFlurry()
    {
        GameWorld.NewStart();
        Analytics.Flurry flurry = Analytics.Flurry.Instance;
        Program.Run(300);
        PrivadorAnalytics analytics = PrivadorAnalytics.GetInstance();
        Assert.True(flurry.IsSessionStarted);
        Assert.Equal(analytics.android_flurryKey, flurry.ApiKey);
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, flurry.UserId);

        // The loading screen as the scene holds it.
        int before = flurry.Events.Count;
        GameObject loading = new GameObject("LoadingTips");
        loading.SetActive(false);
        Child(loading, "TipsTxt").AddComponent<Text>();
        Child(loading, "ItemImage").AddComponent<Image>();
        Child(loading, "ItemName").AddComponent<Text>();
        loading.AddComponent<LoadingTips>();
        loading.SetActive(true);
        Assert.Equal(new[] { "GalroTroU: Animated Logo in Loading Screen" }, flurry.Events.Skip(before).Select(e => e.Name));
    }

    // ---------- version check and downloads ----------

    const string StoreLink = "https://play.google.com/store/apps/details?id=com.game.cricket";

    /// <summary>The menu's version popup as the scene holds it, under the screen manager.</summary>
    static VersionCheckerUI BuildVersionPopup()
    {
        GameObject go = new GameObject("VersionCheckerUI");
        go.SetActive(false);
        go.transform.SetParent(UIScreenManager.Instance.transform, false);
        GameObject popup = Child(go, "VersionChecker_SriLanka");
        popup.SetActive(false);
        GameObject update = Child(popup, "UpdatePopup");
        GameObject soon = Child(popup, "ComingSoonPopup");
        foreach (GameObject panel in new[] { update, soon })
        {
            panel.SetActive(false);
            Child(panel, "BG").AddComponent<Image>();
            Child(panel, "Message_Txt").AddComponent<Text>();
        }
        Child(update, "ForceUpdate").AddComponent<Button>();
        Child(update, "Skip").AddComponent<Button>();
        Child(soon, "ComingSoonOk").AddComponent<Button>();
        VersionCheckerUI ui = go.AddComponent<VersionCheckerUI>();
        go.SetActive(true);
        return ui;
    }

    static GameObject Find(Component root, string name) => GlobalHelper.FindChildGameObject(root.transform, name, true);

    static string[] Fetched(params string[] files) => new[] { "/static.cricketstudio.example/Srilankan/VersionControl/2.9/versionControl.json" }.Concat(files.Select(n => "/static.cricketstudio.example/Srilankan/GameData/" + n + ".json")).ToArray();

    /// <summary>What the game has asked of its static server after the stand-in's first requests (before), in a fixed order.</summary>
    static string[] Asked(int before) => WebServer.Start().Served().Skip(before).Where(p => p.StartsWith("/static.cricketstudio.example/Srilankan/")).OrderBy(p => p.Contains("GameData") ? 1 : 0).ThenBy(p => p).ToArray();

    [Fact]
    public void TheVersionCheckFetchesTheNewerFilesPicksTheAdNetworksAndAsksForAnUpdateWhenTheBuildIsOlder()
    {
        string dataDir = GameWorld.NewStart();
        string version = Environment.GetEnvironmentVariable("GAME_VERSION");
        Environment.SetEnvironmentVariable("GAME_ANDROID_STORE_LINK", StoreLink);   // the store link Intro's checker holds
        int before = WebServer.Start().Served().Length;
        try
        {
            GameWorld.ReachTheMenu();

            // The start's check: the version file, then every file whose server version is newer; DownloadManager, with no config URL, asks for nothing.
            Assert.Equal(Fetched("ChallengeModePlayers", "DailyRewards", "PlayerProps", "TeamProps"), Asked(before));
            string kept = Path.Combine(dataDir, "GameData", "DailyRewards");
            Assert.Equal(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "WebServer", "static.cricketstudio.example", "Srilankan", "GameData", "DailyRewards.json")), File.ReadAllText(kept));
            Assert.DoesNotContain(true, SingleTon<GameManager>.Instance.isCommentaryDownloaded);

            // The server's ad priority: one network object per name, in several lists.
            Assert.Equal(new[] { typeof(NormetixAdMob), typeof(NormetixUnityAds) }, Networks("Interstitial").Select(n => n.GetType()));
            Assert.Equal(new[] { typeof(NormetixUnityAds), typeof(NormetixAdMob), typeof(NormetixZedo) }, Networks("Video").Select(n => n.GetType()));
            Assert.Same(Networks("Interstitial")[0], Networks("Video")[1]);

            // Build 1.0 is older than the server's 3.0 and not below its forced 1.0: an update that can be skipped.
            VersionCheckerUI ui = BuildVersionPopup();
            GameWorld.Frames(2);
            Assert.True(Find(ui, "UpdatePopup").activeInHierarchy);
            Assert.Equal("A NEW VERSION IS AVAILABLE", Find(ui, "UpdatePopup").transform.Find("Message_Txt").GetComponent<Text>().text);
            Assert.True(Find(ui, "Skip").activeSelf);

            // Skipping moves on to the coming-soon news, shown once.
            Find(ui, "Skip").GetComponent<Button>().onClick.Invoke();
            Assert.False(Find(ui, "UpdatePopup").activeSelf);
            Assert.True(Find(ui, "ComingSoonPopup").activeInHierarchy);
            Assert.Equal("NEW TOURNAMENTS ARE COMING SOON", Find(ui, "ComingSoonPopup").transform.Find("Message_Txt").GetComponent<Text>().text);
            Assert.Equal(1, PlayerPrefs.GetInt("comingSoonLastShowenVersion"));
            Find(ui, "ComingSoonOk").GetComponent<Button>().onClick.Invoke();
            Assert.False(Find(ui, "VersionChecker_SriLanka").activeSelf);
            Assert.False(ui.enabled);

            // Next start, on a build below the forced version: files already current are kept as they are.
            File.WriteAllText(kept, "[]");
            GameWorld.Restart();
            Environment.SetEnvironmentVariable("GAME_VERSION", "0.5");
            before = WebServer.Start().Served().Length;
            GameWorld.ReachTheMenu();
            Assert.Equal(Fetched(), Asked(before));
            Assert.Equal("[]", File.ReadAllText(kept));

            // Forced: no Skip, Escape does not close it, and the update button opens the store.
            ui = BuildVersionPopup();
            GameWorld.Frames(2);
            Assert.False(Find(ui, "Skip").activeSelf);
            Input.SimulateKey(KeyCode.Escape, true);
            GameWorld.Frames(1);
            Input.SimulateKey(KeyCode.Escape, false);
            Assert.True(Find(ui, "UpdatePopup").activeInHierarchy);
            Find(ui, "ForceUpdate").GetComponent<Button>().onClick.Invoke();
            Assert.Equal(StoreLink, Application.lastOpenedURL);
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_VERSION", version);
            Environment.SetEnvironmentVariable("GAME_ANDROID_STORE_LINK", null);
        }
    }
}
