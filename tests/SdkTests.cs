using System;
using Facebook.Unity;
using GreedyGame.Runtime;
using MeldeLia;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The host's scenes and the SDKs' stand-ins as the game's screens meet them: the keeper mini game's Launcher, Facebook
/// sharing and invites, and GreedyGame's branded textures.
/// </summary>
public class SdkTests : IDisposable
{
    // The Facebook account and the SDKs' ads live for the whole process, as the SDKs do on a device.
    public void Dispose()
    {
        FB.LogInTestUser(null, null);
        FB.LogOut();
        FB.Shared.Clear();
        GreedyGameAgent.Instance.Textures.Clear();
    }

    static GameObject Find(Component root, string name)
    {
        return GlobalHelper.FindChildGameObject(root.transform, name, true);
    }

    /// <summary>The keeper game's screens under the scene's MiniGameUI: the HUD, pause, comic panel and the hidden game-over screen.</summary>
    static void LayOutKeeperScreens()
    {
        GameObject ui = GameObject.Find("MiniGameUI");
        foreach (string s in new[] { "KeeperHUD", "PauseUI", "ComicPanel" }) Stadium.Child(ui, s);
        GameObject over = Stadium.Child(ui, "GameComplete");
        over.SetActive(false);
        foreach (string s in new[] { "InfoTextBG", "TitleBG" }) Stadium.Child(Stadium.Child(over, s), "Text").AddComponent<Text>();
        over.AddComponent<MiniGameOverUI>();
    }

    [Fact]
    public void TheKeeperGameStartedFromTheMenuHoldsItsLauncherSoItsGameOverScreenShowsTheRound()
    {
        GameWorld.NewStart();
        MainMenu menu = GameWorld.ReachTheMenu();
        Action<string> build = EngineLoop.SceneBuilder;
        EngineLoop.SceneBuilder = name => { build(name); if (name == "MiniKeeperGame") LayOutKeeperScreens(); };
        menu.OnClick(new GameObject("KeepingPlay").AddComponent<Button>());
        GameWorld.Frames(30);
        Assert.Contains("MiniKeeperGame", Program.ScenesReached);

        // No script of the keeper game ends its round yet: the screen opens as the round's end would open it.
        MiniGameUI.Instance.GoToScreen(MiniGameUI.UIState.GAME_OVER);
        GameObject over = Find(MiniGameUI.Instance, "GameComplete");
        Assert.True(over.activeSelf);
        Assert.Equal(TextUtils.Get(Locale.HIGH_SCORE) + " : 0\n" + TextUtils.Get(Locale.CURRENT_SCORE) + " : 0", Find(over.transform, "InfoTextBG").GetComponentInChildren<Text>().text);
        Assert.Equal(TextUtils.Get(Locale.STORY_RANK_FOUR), Find(over.transform, "TitleBG").GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void TheMatchScreenshotIsPostedForALoggedInPlayerAndNotWithoutAnAccount()
    {
        GameWorld.NewStart();
        GameWorld.Add<PrivadorFb>();
        Stadium.Mechanics().gameObject.SetActive(true);             // the stadium's, whose score the screen shows

        GameObject go = new GameObject("PostScreenShot");
        go.SetActive(false);
        Stadium.Child(go, "ScoreText").AddComponent<Text>();
        Button share = Stadium.Child(go, "FBShare").AddComponent<Button>();
        share.gameObject.SetActive(false);
        PostScreenShot screen = go.AddComponent<PostScreenShot>();
        go.SetActive(true);
        GameWorld.Frames(5);                                        // the screenshot is taken, its share button shown
        Assert.True(share.gameObject.activeSelf);

        screen.OnClick(share);                                      // logged out, no account: log-in fails
        Assert.Empty(FB.Shared);
        Assert.True(share.gameObject.activeSelf);

        FB.LogInTestUser("10001", "Asha");
        screen.OnClick(share);
        Assert.Equal(new[] { "me/photos" }, FB.Shared);
        Assert.False(share.gameObject.activeSelf);
    }

    [Fact]
    public void TheRewardsScreenInvitesAndSharesTheGameForALoggedInPlayerAndNotWithoutAnAccount()
    {
        GameWorld.NewStart();
        FB.LogInTestUser("10001", "Asha");
        RewardsUI screen = EconomyRewardsTests.BuildRewardsScreen();
        GameWorld.Frames(1);
        Button invite = Find(screen, "FBInvite").GetComponent<Button>();
        Button share = Find(screen, "FBShare").GetComponent<Button>();
        Assert.True(invite.gameObject.activeSelf);
        screen.OnClick(invite);
        screen.OnClick(share);
        GameWorld.Frames(1);
        string link = "https://play.google.com/store/apps/details?id=" + Application.identifier;
        Assert.Equal(new[] { "Come and play Cricket Fever with me!", link }, FB.Shared);

        // Logged out on another screen, with no account to log in again: neither goes out.
        FB.LogInTestUser(null, null);
        PrivadorFb.GetInstance().LogOut();
        screen.OnClick(invite);
        screen.OnClick(share);
        GameWorld.Frames(2);
        Assert.Equal(2, FB.Shared.Count);
    }

    [Fact]
    public void BrandedTexturesOfTheGreedyGameSdkReachTheElementsShowingTheirUnits()
    {
        GameWorld.NewStart();
        Texture2D floatAd = new Texture2D(8, 4, TextureFormat.RGBA32, false);
        Texture2D nativeAd = new Texture2D(16, 8, TextureFormat.RGBA32, false);
        GreedyGameAgent.Instance.Textures["float-unit"] = floatAd;
        GreedyGameAgent.Instance.Textures["native-unit"] = nativeAd;
        Program.Run(300);                                           // the Intro holds PrivadorGreedyGame

        GameObject tile = new GameObject("GreedyFloat");
        tile.SetActive(false);
        Image image = tile.AddComponent<Image>();
        tile.AddComponent<PrivadorGreedyElement>().unitID = "float-unit";
        GameObject board = new GameObject("GreedyBoard");
        board.SetActive(false);
        PrivadorGreedyElement boardAd = board.AddComponent<PrivadorGreedyElement>();
        boardAd.unitID = "native-unit";
        boardAd.material = board.AddComponent<MeshRenderer>().material;
        tile.SetActive(true);
        board.SetActive(true);
        GameWorld.Frames(1);
        Assert.Same(floatAd, image.sprite.texture);
        Assert.True(image.enabled);
        Assert.Same(nativeAd, boardAd.material.mainTexture);
    }
}
