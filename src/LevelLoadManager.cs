/*
 * Loads the scene named by GameManager's SceneToLoad asynchronously. Start keeps the loader alive,
 * starts the Load coroutine and sets the game state to Loading. Load waits one yield and then
 * reads the scene to load. LoadScene maps that enum value to a scene name, and LoadLevel polls the
 * resulting AsyncOperation once per frame until it reports done.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Privador;
using Privador.GameConsts;

public class LevelLoadManager : MonoBehaviour
{
    /// <summary>
    /// Holds the operation returned by SceneManager.LoadSceneAsync. It stays null until LoadLevel
    /// is given a non-empty name.
    /// </summary>
    private AsyncOperation async = null;
    public float Percentage;
    public RectTransform Ball;
    public float LoadingLevel;
    public bool LevelLoading;
    public bool LevelLoaded;
    public bool loadedLevel;

    // Use this for initialization
    private void Start()
    {
        // Keeps the loader from being destroyed when the new scene replaces the current one, so
        // its coroutines can run through the swap.
        DontDestroyOnLoad(this);
        // The coroutine is started by its name as a string, so renaming Load means changing this
        // string too.
        StartCoroutine("Load");
        Debug.Log("Scne To Load : " + SingleTon<GameManager>.Instance.SceneToLoad);
        // StartCoroutine has already run Load up to its first yield. This state change therefore
        // happens before LoadScene reads the target scene.
        SingleTon<GameManager>.Instance.SetGameState(GameManager.GameState.Loading);
    }

    private IEnumerator Load()
    {
        // LevelLoaded turns true as soon as Load starts, before any scene has loaded, and nothing
        // here sets it back.
        LevelLoaded = true;

        // Yields once, so the rest of Start finishes before the scene is chosen. The value of
        // SceneToLoad read below is the one current after that yield.
        yield return new WaitForSeconds(0f);

        Enums.Scenes sceneToLoad = SingleTon<GameManager>.Instance.SceneToLoad;

        LoadScene(sceneToLoad);
    }

    private void LoadScene(Enums.Scenes scene)
    {
        // Values not listed here start no load, and the game stays in the Loading state set by
        // Start. Several values share one scene: for example, BeachNight and InGameStadium_City
        // both load "InGameStadium_City".
        switch (scene)
        {
            case Enums.Scenes.MainMenu:
                StartCoroutine(LoadLevel("Menu"));
                break;

            case Enums.Scenes.Demo:
                StartCoroutine(LoadLevel("Demo"));
                break;

            case Enums.Scenes.Day:
            // The contest's rigs are stadium A's day ground, where its timer mode plays.
            case Enums.Scenes.RigA:
            case Enums.Scenes.RigAWkt:
            case Enums.Scenes.InGameStadiumA_DAY:
                StartCoroutine(LoadLevel("InGameStadiumA_DAY"));
                break;

            case Enums.Scenes.Night:
            case Enums.Scenes.InGameStadiumA_NIGHT:
                StartCoroutine(LoadLevel("InGameStadiumA_NIGHT"));
                break;

            case Enums.Scenes.Beach:
            case Enums.Scenes.InGameStadium_Beach:
                StartCoroutine(LoadLevel("InGameStadium_Beach"));
                break;

            case Enums.Scenes.BeachNight:
            case Enums.Scenes.InGameStadium_City:
                StartCoroutine(LoadLevel("InGameStadium_City"));
                break;

            case Enums.Scenes.PlayerProfileSystem:
                StartCoroutine(LoadLevel("PlayerProfileSystem"));
                break;

            case Enums.Scenes.KeeperMode:
                StartCoroutine(LoadLevel("MiniKeeperGame"));
                break;

            case Enums.Scenes.DragRace:
                StartCoroutine(LoadLevel("DragRace"));
                break;

            case Enums.Scenes.InGameStadium_Colombo:
                StartCoroutine(LoadLevel("InGameStadium_Colombo"));
                break;

            case Enums.Scenes.InGameStadium_Galle:
                StartCoroutine(LoadLevel("InGameStadium_Galle"));
                break;

            case Enums.Scenes.InGameStadium_Privador_Closed:
                StartCoroutine(LoadLevel("InGameStadium_Privador_Closed"));
                break;

            case Enums.Scenes.InGameStadium_Eden_Garden:
                StartCoroutine(LoadLevel("InGameStadium_Eden_Garden"));
                break;

            case Enums.Scenes.InGameStadium_Pune:
                StartCoroutine(LoadLevel("InGameStadium_Pune"));
                break;

            case Enums.Scenes.InGameStadium_Ice:
                StartCoroutine(LoadLevel("InGameStadium_Ice"));
                break;

            case Enums.Scenes.InGameStadium_Wankhede:
                StartCoroutine(LoadLevel("InGameStadium_Wankhede"));
                break;

            case Enums.Scenes.InGameStadium_Dubai:
                StartCoroutine(LoadLevel("InGameStadium_Dubai"));
                break;

            case Enums.Scenes.InGameStadium_Eden_Park:
                StartCoroutine(LoadLevel("InGameStadium_Eden_Park"));
                break;

            case Enums.Scenes.InGameStadium_Privador_Open:
                StartCoroutine(LoadLevel("InGameStadium_Privador_Open"));
                break;

            case Enums.Scenes.InGameStadium_3:
                StartCoroutine(LoadLevel("InGameStadium_3"));
                break;

            case Enums.Scenes.Bowling:
                StartCoroutine(LoadLevel("Bowling"));
                break;

            case Enums.Scenes.Stadium_Ralvozo_1_Day:
            case Enums.Scenes.Stadium_Ralvozo_1_Night:
            case Enums.Scenes.Stadium_Ralvozo_1_Cloudy:
            case Enums.Scenes.Stadium_Ralvozo_2_Day:
            case Enums.Scenes.Stadium_Ralvozo_2_Night:
            case Enums.Scenes.Stadium_Ralvozo_2_Cloudy:
            case Enums.Scenes.Stadium_Ralvozo_3_Day:
            case Enums.Scenes.Stadium_Ralvozo_3_Cloudy:
            case Enums.Scenes.Stadium_Ralvozo_3_Night:
                // The enum member's own name is used as the scene name. For example,
                // Stadium_Ralvozo_2_Night loads the scene "Stadium_Ralvozo_2_Night", so renaming
                // one of these members changes which scene is requested.
                StartCoroutine(LoadLevel(scene.ToString()));
                break;
        }
    }

    private IEnumerator LoadLevel(string name)
    {
        Debug.Log("Load Other Level");
        if (!string.IsNullOrEmpty(name))
        {
            async = SceneManager.LoadSceneAsync(name);
            while (!async.isDone)
            {
                // Yielding a plain bool makes Unity resume on the next frame, so the loop checks
                // isDone once per frame.
                yield return async.isDone;
            }
        }
        else
        {
            Debug.Log("No Level name provided to load");
        }

        // Runs after the load finishes, or right away when the name is empty, and sets the Loading
        // state again.
        SingleTon<GameManager>.Instance.SetGameState(GameManager.GameState.Loading);
        yield return async;
    }

    private void OnDisable()
    {
        StopCoroutine("LoadScene");
    }
}
