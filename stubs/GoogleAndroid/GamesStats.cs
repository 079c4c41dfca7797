// Stand-in for the Google Play services Java bindings: the player-statistics result object.
namespace Com.Google.Android.Gms.Games.Stats
{
    // The Java binding implements Stats_LoadPlayerStatsResult; that interface lives in src/, so the
    // stand-in cannot.
    public class Stats_LoadPlayerStatsResultObject
    {
    }
}
