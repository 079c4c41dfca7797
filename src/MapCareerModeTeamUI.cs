/*
 * Map screen that starts story mode. Start leaves only the opponent nation's map item active and
 * labels it "player vs opponent". It hides every button except Back. Touches are raycast against
 * layer 10, and the MapItem that is hit drives a two-tap choice: the first tap selects a country
 * through the animator, and a second tap on it starts story mode. Escape and Back first clear a
 * selection, then close the screen. While this screen is enabled, the current MainMenu's
 * dontCallOnEscape is set true so that Escape is handled here.
 */
using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.UI;
using Privador.GameConsts;

public class MapCareerModeTeamUI : MonoBehaviour
{
    /// <summary>
    /// Animator integer that mirrors the selected country.
    /// </summary>
    const string ANIMATOR_PARAM_COUNTRY = "country";

    Camera camera;
    Animator animator;
    /// <summary>
    /// Selected nation; None means nothing is selected.
    /// </summary>
    Enums.StoryModeNations currentCountry;

    ButtonSound _audioObject;

    // Use this for initialization
    void Start()
    {
        // If AudioManager has no ButtonSound, this is null and PlayAudio does nothing.
        _audioObject = GameObject.Find("AudioManager").GetComponent<ButtonSound>();
        
        camera = GlobalHelper.FindChildGameObject(transform, "MapCamera").GetComponent<Camera>();
        animator = gameObject.GetComponentInChildren<Animator>();
        // Starts the selection from the animator's current state so the two agree.
        currentCountry = (Enums.StoryModeNations)animator.GetInteger("country");
        MapItem[] allCountries = gameObject.GetComponentsInChildren<MapItem>();

        foreach (MapItem item in allCountries)
        {
            if (item.country == SingleTon<StoryModeManager>.Instance.GetOpponentNation_BeforeStaroyModeStart())
            {
                // Both nations go through ConvertTeamName before being joined with " vs ".
                string opponent = SingleTon<GameManager>.Instance.ConvertTeamName(SingleTon<StoryModeManager>.Instance.GetPlayerNation_BeforeStaroyModeStart().ToString()) + " vs " + SingleTon<GameManager>.Instance.ConvertTeamName(item.country.ToString());

                item.gameObject.GetComponentInChildren<TextMesh>().text = opponent;
                item.gameObject.SetActive(true);
            }
            else
            {
                item.gameObject.SetActive(false);
            }


        }
        Button[] AllButtons = GetComponentsInChildren<Button>(true);
        foreach (Button b in AllButtons)
        {
            Button passVal = b;
            // Every button gets a listener, but only Back stays visible.
            if (b.name != "Back")
            {
                b.gameObject.SetActive(false);
            }
            b.onClick.AddListener(delegate { OnClick(passVal); });
        }
    }

    void OnEnable()
    {
        // Done on each enable so that the main menu ignores Escape while this screen handles it.
        UIScreenManager.Instance.GetCurrentScreen().GetComponent<MainMenu>().dontCallOnEscape = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnEscape();
        }
        if (Input.touchCount > 0)
        {           
            foreach (var touch in Input.touches)
            {
                // Only touches that begin this frame count, so holding a finger does not repeat
                // the tap.
                if (touch.phase == TouchPhase.Began)
                {
                    RaycastHit hit;
                    var ray = camera.ScreenPointToRay(touch.position);
                    // The ray reaches at most 100 units and hits only layer 10; the collider's
                    // object is expected to carry a MapItem.
                    if (Physics.Raycast(ray, out hit, 100, 1 << 10))
                    {
                        OnCountryClick(hit.collider.gameObject.GetComponent<MapItem>().country);
                    }
                }

            }
        }
    }

    void OnCountryClick(Enums.StoryModeNations country)
    {
        PlayAudio(0);
        // A second tap on the selected country confirms it.
        if (country == currentCountry)
        {
            // Story mode starts only if the network is reachable or OfflineMode was bought.
            if (OnlinedConnectivity.Instance.IsNetReachable() || SingleTon<StoreManager>.Instance.IsAlreadyPurchased(StoreManager.StoreItems.OfflineMode))
            {
                SingleTon<StoryModeManager>.Instance.StartStoryMode(false);
            }
            // The animator goes back to None whether or not story mode started, while
            // currentCountry keeps its value.
            animator.SetInteger(ANIMATOR_PARAM_COUNTRY, (int)Enums.StoryModeNations.None);
        }
        else
        {
            // Tapping a different country only moves the selection.
            currentCountry = country;
            animator.SetInteger(ANIMATOR_PARAM_COUNTRY, (int)country);
        }
    }
    void OnEscape()
    {
        // With no selection, Escape closes the screen and gives Escape back to the main menu;
        // otherwise it only clears the selection.
        if (currentCountry == Enums.StoryModeNations.None)
        {
            gameObject.SetActive(false);
            UIScreenManager.Instance.GetCurrentScreen().GetComponent<MainMenu>().dontCallOnEscape = false;
        }
        else
        {
            currentCountry = Enums.StoryModeNations.None;
            animator.SetInteger(ANIMATOR_PARAM_COUNTRY, (int)currentCountry);
            UIScreenManager.Instance.GetCurrentScreen().GetComponent<MainMenu>().dontCallOnEscape = true;
        }
    }

    void OnClick(Button button)
    {
        switch (button.name)
        {
            // Mirrors OnEscape and also plays click sound 0.
            case "Back":
                PlayAudio(0);
                if (currentCountry == Enums.StoryModeNations.None)
                {
                    gameObject.SetActive(false);
                    UIScreenManager.Instance.GetCurrentScreen().GetComponent<MainMenu>().dontCallOnEscape = false;
                }
                else
                {
                    currentCountry = Enums.StoryModeNations.None;
                    animator.SetInteger(ANIMATOR_PARAM_COUNTRY, (int)currentCountry);
                    UIScreenManager.Instance.GetCurrentScreen().GetComponent<MainMenu>().dontCallOnEscape = true;
                }

                break;
            default:
                break;
        }
    }

    private void PlayAudio(int id)
    {
        if (_audioObject != null)
        {
            _audioObject.playButtonClip(id);
        }
    }
}
