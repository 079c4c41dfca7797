using UnityEngine;

/// <summary>
/// Per-build settings, loaded by GameManager from the "ProjectSettings" resource. The values below
/// stand in for that asset: a Sri Lanka build with the replay system.
/// </summary>
public class ProjectConfiguration : ScriptableObject
{
    public enum GameType
    {
        Srilanka,
        Ralvozo,
        Pelriren,
        MSD,
        Slam,
        WorldCup
    }

    public GameType gameType = GameType.Srilanka;
    public bool allowReplaySystem = true;
    public bool enableBallTrailAlways = false;
    public int specificPlayerId = -1;
    public int WatchVideoRewardCoins = 50;

    public float ballSpeedSpinMin = 20f;
    public float ballSpeedSpinMax = 25f;
    public float ballSpeedMediumMin = 28f;
    public float ballSpeedMediumMax = 34f;
    public float ballSpeedPaceMin = 34f;
    public float ballSpeedPaceMax = 40f;
    public float ballFriction = 0.1f;
    public float RunningSpeed = 5f;

    public bool OneStarPlayers = false;
    public bool TwoStarPlayers = false;
    public bool ThreeStarPlayers = true;
    public bool ProShotPurchaseCheck = true;

    public int TwoOvers = 20;
    public int ThreeOvers = 30;
    public int FiveOvers = 50;
    public int TenOvers = 100;
    public int TwentyOvers = 200;
    public int ThirtyOvers = 300;
    public int FiftyOvers = 500;
}
