/*
 * Shows the mini game's game-over panel. Each time the panel is enabled it shows the stored best
 * score and the current score, then picks a title. In story mode it shows a won or lost message,
 * and a win also swaps Retry for Next and advances the story index. Otherwise it shows a message
 * by the launcher's rank. Buttons restart, return to the main menu or start the story, and Escape
 * opens the shared exit popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniGameOverUI : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
        Button[] buttons = GetComponentsInChildren<Button>(true);
        for (int i = 0; i < buttons.Length; i++)
        {
            Button b = buttons[i];
            buttons[i].onClick.AddListener(() =>
            {
                this.OnClick(b);
            });
        }
    }

    private void OnEnable()
    {
        Text infotext = GlobalHelper.FindChildGameObject(transform, "InfoTextBG", true).GetComponentInChildren<Text>();
        int bestScore = PlayerPrefs.GetInt(Launcher.bestPrefKey, 0);
        infotext.text = TextUtils.Get(Locale.HIGH_SCORE) + " : " + bestScore + "\n" +  TextUtils.Get(Locale.CURRENT_SCORE) + " : " + Launcher.Instance.GetScore();

        Text titletext = GlobalHelper.FindChildGameObject(transform, "TitleBG", true).GetComponentInChildren<Text>();

        if (Launcher.Instance.IsStoryMode)
        {
            if (Launcher.Instance.IsWon)
            {
                TextUtils.Set(titletext, Locale.STORY_WON);
                // On a win Next replaces Retry; nothing in this method switches them back, so the
                // swap stays until other code changes them.
                GlobalHelper.FindChildGameObject(transform, "Next", true).SetActive(true);
                GlobalHelper.FindChildGameObject(transform, "Retry", true).SetActive(false);
                SetStorymodeProgress();
            }
            else
            { 
                    TextUtils.Set(titletext, Locale.STORY_LOST);
            }
        }
        else
        {
        // Ranks 0 and 4 share the fourth-place text; any other rank leaves the title text
        // unchanged.
        switch (Launcher.Instance.Rank)
        {
            case 1:
                TextUtils.Set(titletext, Locale.STORY_RANK_ONE);
                break;
            case 2:
                TextUtils.Set(titletext, Locale.STORY_RANK_TWO);
                break;
            case 3:
                TextUtils.Set(titletext, Locale.STORY_RANK_THREE);
                break;
            case 0:
            case 4:
                TextUtils.Set(titletext, Locale.STORY_RANK_FOUR);
                break;
            default:
                break;
        }
        }
    }

    void SetStorymodeProgress()
    {
		int count =    SingleTon<StoryModeManager>.Instance.storyModeChallenges.Count;
        int index = PlayerPrefs.GetInt("S@Index");
        // Moves to the next challenge but never past the challenge count. With 5 challenges a
        // saved index of 2 gives 3 and a saved 4 gives 5; a missing key reads as 0 and gives 1.
        index = index + 1 < count ? index + 1 : count;
        SingleTon<StoryModeManager>.Instance.StoryModeCurrentIndex = index;
    }

    void OnClick(Button button)
    {
        switch (button.name)
        {
            case "Retry":
                if (Launcher.Instance.IsStoryMode)
                {
                    SingleTon<StoryModeManager>.Instance.StartStoryMode(true);
                }
                else
                {
                    SingleTon<Privador.GameManager>.Instance.RestartLevel();
                }
                break;
            case "Menu":
                SingleTon<Privador.GameManager>.Instance.LoadLevel(Privador.GameConsts.Enums.Scenes.MainMenu);
                break;
            case "Next":
                // Next and story-mode Retry make the same call; which challenge starts depends on
                // the index set in SetStorymodeProgress.
                SingleTon<StoryModeManager>.Instance.StartStoryMode(true);
                break;
        }
    }

    private void OnBackPressed()
    {
        // The popup's caption and restart flag are whatever SetMessage last set, since nothing is
        // set here.
        var exit = GlobalHelper.FindChildGameObject(MiniGameUI.Instance.transform, "ExitPopUp_e", true).GetComponent<MiniExit>();
        exit.gameObject.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackPressed();
        }
    }
}
