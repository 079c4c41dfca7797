using UnityEngine;

/// <summary>
/// Entry of the mini game: holds the round's result for the game-over screen. Instance is the
/// Launcher in the current scene, or null when the scene has none.
/// </summary>
public class Launcher : MonoBehaviour
{
    public const string bestPrefKey = "MiniGameBestScore";

    public static Launcher Instance { get; private set; }

    public bool IsStoryMode { get; set; }
    public bool IsWon { get; set; }
    public int Rank { get; set; }

    private int _score;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public int GetScore()
    {
        return _score;
    }
}
