/*
 * Switches between the mini game's four UI screens. Start finds the screens by child name in the
 * order of UIState, and GoToScreen activates only the one whose index matches the state. The
 * static Instance is the last object to run Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniGameUI : MonoBehaviour {

    /// <summary>
    /// Order matters: each value's integer is its index in screens.
    /// </summary>
    public enum UIState
    {
        HUD,
        GAME_OVER,
        PAUSE,
        COMICPANEL
    }

    public GameObject[] screens;
    UIState currentState;


    public UIState CurrentState
    {
        get
        {
            return currentState;
        }
    }

    static MiniGameUI _instance = null;
    private void Awake()
    {
        _instance = this;
    }

    public static MiniGameUI Instance
    {
        get
        {
            return _instance;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Replaces any screens assigned in the Inspector, so the child names decide the array
        // contents.
        screens = new GameObject[4];
        screens[0] = GlobalHelper.FindChildGameObject(transform, "KeeperHUD", true);
        screens[1] = GlobalHelper.FindChildGameObject(transform, "GameComplete", true);
        screens[2] = GlobalHelper.FindChildGameObject(transform, "PauseUI", true);
        screens[3] = GlobalHelper.FindChildGameObject(transform, "ComicPanel", true);
    }

    public void GoToScreen(UIState state)
    {
        currentState = state;

        int index = (int)state;
        // Every screen is visited, so calling this for the already active state still hides all
        // the others.
        for (int i = 0; i < screens.Length; ++i)
        {
            screens[i].SetActive(i == index);
        }

    }

    // Update is called once per frame
    void Update()
    {

    }
}
