using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>The start as `dotnet run --project Host` runs it, with the stand-in of the game's web servers (stubs/WebServer).</summary>
public class StartTests
{
    [Theory]
    [InlineData("en-US")]
    [InlineData("fr-FR")]   // decimal comma: the build's version "1.0" is no number there
    [InlineData("th-TH")]   // Buddhist calendar: the server's year is read 543 years early
    public void TheStartChecksTheVersionUpdatesTheDataFilesTakesTheServerTimeAndOffersTheDailyReward(string locale)
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo(locale);
        try
        {
            string dataDir = GameWorld.NewStart();
            // As in a new process, neither the version check nor the server time is done yet.
            BundleVersionInfo.Instance.IsFilesVersionCheckDone = false;
            ServerTimerInfo.Instance.IsTimeGettingDone = false;
            int before = WebServer.Start().Served().Length;
            Program.Run(300);

            Assert.Equal(new[] { "EmptyScene", "Intro", "Menu" }, Program.ScenesReached);
            string[] asked = WebServer.Start().Served().Skip(before).ToArray();
            Assert.Contains("/static.cricketstudio.example/Srilankan/VersionControl/2.9/versionControl.json", asked);
            Assert.Contains("/ServerTime", asked);
            // A data file newer on the server is kept on the device.
            string served = Path.Combine(AppContext.BaseDirectory, "WebServer", "static.cricketstudio.example", "Srilankan", "GameData", "TeamProps.json");
            Assert.Equal(File.ReadAllText(served), File.ReadAllText(Path.Combine(dataDir, "GameData", "TeamProps")));
            Assert.InRange(ServerTimerInfo.Instance.ServerDateTimeAtLaunch.Value, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow);
            // The first day's reward, due from that server time on a first start.
            Assert.Equal(1, SingleTon<DailyRewardManager>.Instance.GetTodayReward.day);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }
}
