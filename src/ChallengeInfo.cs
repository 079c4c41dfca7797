/*
 * Fills a pre-match briefing screen from whichever manager owns the current game mode, then starts
 * the match when Next is pressed. Awake caches named child widgets. Through SetUpElements it shows
 * the story panel for Story and Series, or the challenge panel for DailyChallenge and every other
 * mode. It then writes titles, descriptions, star conditions, rewards and icons from
 * StoryModeManager, SeriesModeManager, DailyTaskManager or ChallengeManager. OnClick reads the
 * same GameMode and the batting flag of the matching challenge to call
 * InGameManager.OnTossSelected, while OnEnable and OnDisable install and remove the escape
 * handler.
 */
using Privador;
using Privador.GameConsts;
using Privador.UI;
using UnityEngine;
using UnityEngine.UI;

public class ChallengeInfo : UIScreen
{
    /// <summary>
    /// Shown in ChallengeTypeImg when the current challenge is a batting challenge;
    /// bowlingChallengeSprite is used otherwise.
    /// </summary>
    public Sprite battingChallengeSprite;
    public Sprite bowlingChallengeSprite;
    private Text _challengeTitle;
    private Text _challengeDesc;
    private Text _challengeStarInfo;
    private Text _challengeRewardInfo;
    private Text _challengeIDTxt;
    private Text _storyDescTxt;
    private Text _storyGameplayTxt;
    /// <summary>
    /// The three star toggles in order; a toggle is on when its index is below the number of stars
    /// achieved, and the parent of the first toggle is treated as the whole star row.
    /// </summary>
    private Toggle[] _stars;
    private Image _challengeTypeImg;
    private GameObject _seriesImg;
    private GameObject _storyImage;
    private GameObject _storyModeInfo;
    private GameObject _challengeModeInfo;

    public override void Awake()
    {
        base.Awake();
        // Widgets are looked up once by child name, so the prefab hierarchy must keep these names;
        // a child that exists but lacks the component leaves the field null, which the later null
        // checks tolerate.
        _challengeTitle = GlobalHelper.FindChildGameObject(transform,"Title",true).GetComponent<Text>();
        _challengeDesc = GlobalHelper.FindChildGameObject(transform,"ChallengeDesc",true).GetComponent<Text>();
        _challengeStarInfo = GlobalHelper.FindChildGameObject(transform,"StarDescription",true).GetComponent<Text>();
        _challengeRewardInfo = GlobalHelper.FindChildGameObject(transform,"RewardsTxt", true).GetComponent<Text>();
        _challengeIDTxt = GlobalHelper.FindChildGameObject(transform,"ChallengeIDTxt",true).GetComponent<Text>();
        _challengeTypeImg = GlobalHelper.FindChildGameObject(transform,"ChallengeTypeImg",true).GetComponent<Image>();
        _storyDescTxt = GlobalHelper.FindChildGameObject(transform,"StoryDesc",true).GetComponent<Text>();
        _storyGameplayTxt = GlobalHelper.FindChildGameObject(transform,"StoryGamePlayTxt",true).GetComponent<Text>();
        _storyModeInfo = GlobalHelper.FindChildGameObject(transform, "StoryModeInfo", true);
        _challengeModeInfo = GlobalHelper.FindChildGameObject(transform, "ChallengeInfo", true);
        if (_storyModeInfo.gameObject != null)
        {
            // The series and story images sit under the story panel, so they are looked up only
            // through it.
            _seriesImg = GlobalHelper.FindChildGameObject(_storyModeInfo.transform,"SeriesImage",true);
            if (GameManager.Instance.GameMode == Enums.GameMode.Series)
            {
                // In Series mode the series artwork is assigned here, and the Series branch below
                // decides whether it is shown.
                _seriesImg.GetComponent<Image>().sprite = SeriesModeManager.Instance.CurrentSeries.seriesImage;
            }
            _storyImage = GlobalHelper.FindChildGameObject(_storyModeInfo.transform,"Image",true);
        }
        else
        {
            Debug.Log("SeriesImage not initialized");
        }
        _stars = new Toggle[3];
        _stars[0] = GlobalHelper.FindChildGameObject(transform,"Star1",true).GetComponent<Toggle>();
        _stars[1] = GlobalHelper.FindChildGameObject(transform,"Star2",true).GetComponent<Toggle>();
        _stars[2] = GlobalHelper.FindChildGameObject(transform,"Star3",true).GetComponent<Toggle>(); 

        // Content is written only in Awake, so it reflects the game mode and current challenge
        // when the screen first wakes; enabling the screen again does not refresh it.
        if (GameManager.Instance.GameMode == Enums.GameMode.Story)
        {
            // Story mode shows the story image rather than the series image and takes its title,
            // story text and gameplay text from the current story challenge.
            SetUpElements(true);
            if (_seriesImg)
            {
                _seriesImg.SetActive(false);
            }
            _storyImage.SetActive(true);
            if (_challengeTitle != null)
            {
                _challengeTitle.text = StoryModeManager.Instance.currentStoryChallenge.GetStoryTitle();
            }
            if (_storyDescTxt)
            {
                _storyDescTxt.text = StoryModeManager.Instance.currentStoryChallenge.GetStory();
            }
            if (_storyGameplayTxt)
            {
                // The gameplay line is the localized GAMEPLAY label, five spaces and then the
                // challenge's gameplay text; Series mode joins the same parts with " : " instead.
                _storyGameplayTxt.text = TextUtils.Get(Locale.GAMEPLAY) +"     "+ StoryModeManager.Instance.currentStoryChallenge.GetStoryGameplay();
            }

        }
        else if (GameManager.Instance.GameMode == Enums.GameMode.Series)
        {
            SetUpElements(true);
            // Series mode turns the series image on, then off again when the current series has no
            // artwork, and hides the story image in every case.
            if(_seriesImg!=null)
            {
                _seriesImg.SetActive(true);
            }
            if(SeriesModeManager.Instance.CurrentSeries.seriesImage == null)
            {
                _seriesImg.SetActive(false);
            }
            _storyImage.SetActive(false);
            if (_challengeTitle != null)
            {
                _challengeTitle.text = SeriesModeManager.Instance.currentSeriesChallenges.GetStoryTitle();
            }
            if (_storyDescTxt)
            {
                _storyDescTxt.text = SeriesModeManager.Instance.currentSeriesChallenges.GetStory();
            }
            if (_storyGameplayTxt)
            {
                _storyGameplayTxt.text = TextUtils.Get(Locale.GAMEPLAY) + " : " + SeriesModeManager.Instance.currentSeriesChallenges.GetStoryGameplay();
            }

        }
        else if (GameManager.Instance.GameMode == Enums.GameMode.DailyChallenge)
        {
            // Daily tasks use the challenge panel but hide the star row entirely and put the
            // task's gameplay text where the star conditions would go.
            SetUpElements(false);
            if (_seriesImg)
            {
                _seriesImg.SetActive(false);
            }
            _storyImage.SetActive(true);
            if (_challengeTitle != null)
            {
                _challengeTitle.text = DailyTaskManager.Instance.currentTask.storyTitle;
            }
            if (_challengeDesc)
            {
                _challengeDesc.text = DailyTaskManager.Instance.currentTask.GetStory();
            }

            if (_stars[0] != null)
            {
                _stars[0].transform.parent.gameObject.SetActive(false);
            }

            if (_challengeStarInfo)
            {
                _challengeStarInfo.text = DailyTaskManager.Instance.currentTask.GetStoryGameplay();
            }

            if (_challengeRewardInfo != null)
            {
                // The reward shown is the flat per-task amount from DailyTaskManager.
                _challengeRewardInfo.text = DailyTaskManager.Instance.rewardsPerTask.ToString();
            }
            if (_challengeTypeImg)
            {
                // The batting or bowling icon is chosen from ChallengeManager's current challenge
                // here, not from the daily task.
                if (ChallengeManager.Instance.currentChallenge.IsBattingChallenge())
                    _challengeTypeImg.sprite = battingChallengeSprite;
                else
                    _challengeTypeImg.sprite = bowlingChallengeSprite;
            }
            if (_challengeIDTxt)
            {
                // Daily tasks show no challenge number, so the ID text is cleared.
                _challengeIDTxt.text = string.Empty;
            }
        }
        else
        {
            SetUpElements(false);
            if (_seriesImg)
            {
                _seriesImg.SetActive(false);
            }
            _storyImage.SetActive(true);
            if (_challengeTitle != null)
            {
                // ToString("00") pads the ID to at least two digits: ID 7 gives "07", 12 stays
                // "12" and 123 stays "123".
                _challengeTitle.text = TextUtils.Get(Locale.CHALLENGE) + " " + ChallengeManager.Instance.currentChallenge.challengeID.ToString("00");
            }
            if (_challengeDesc)
            {
                _challengeDesc.text = ChallengeManager.Instance.currentChallenge.description;
            }

            if (_stars[0] != null)
            {
                // The star row is set active explicitly, since the daily branch hides it.
                _stars[0].transform.parent.gameObject.SetActive(true);
            }

            if (_challengeStarInfo)
            {
                // Writes one line per star tier, each made of the count, the localized STAR_S word
                // and the tier's condition description, with the lines joined by newlines.
                _challengeStarInfo.text = "1 " + TextUtils.Get(Locale.STAR_S) + " : " + ChallengeManager.Instance.currentChallenge.primaryConditions.description +
                                            "\n2 " + TextUtils.Get(Locale.STAR_S) + " : " + ChallengeManager.Instance.currentChallenge.twoStarConditions.description +
                                            "\n3 " + TextUtils.Get(Locale.STAR_S) + " : " + ChallengeManager.Instance.currentChallenge.threeStarConditions.description;
            }

            if (_challengeIDTxt)
            {
                _challengeIDTxt.text = ChallengeManager.Instance.currentChallenge.challengeID.ToString("00");
            }

            if (_challengeRewardInfo != null)
            {
                _challengeRewardInfo.text = ChallengeManager.Instance.currentChallenge.GetTotalReward(3).ToString();
            }

            if (_challengeTypeImg)
            {
                if (ChallengeManager.Instance.currentChallenge.IsBattingChallenge())
                    _challengeTypeImg.sprite = battingChallengeSprite;
                else
                    _challengeTypeImg.sprite = bowlingChallengeSprite;
            }

            if (_stars.Length > 0)
            {
                // The achieved star value is cast to int and used as a count: with 2 achieved,
                // toggles 0 and 1 are on and toggle 2 is off, and with 0 all three are off.
                int achieved = (int)ChallengeSaveSystem.Instance.GetStarsAchievedByChallengeId(ChallengeManager.Instance.currentChallenge.challengeID);
                for (int i = 0; i < _stars.Length; i++)
                {
                    _stars[i].isOn = (i < achieved);
                }
            }
        }
    }

    private void OnEnable()
    {
        // While the screen is enabled, escape flips the exit popup, opening it when closed and
        // closing it when open.
        onEscape = delegate {
            DefaultUI.Instance.EnableExitPopUp(!DefaultUI.Instance.isExitPopupActive());
        };
    }

    private void OnDisable()
    {
        // Clearing the handler keeps escape from reaching this screen while it is hidden.
        onEscape = null;
    }

    public override void Update()
    {
        base.Update();
    }

    public override void OnClick(Button button)
    {
        base.OnClick(button);
        switch (button.name)
        {
            // Next passes true as OnTossSelected's first argument for a batting challenge and
            // false for a bowling one, picking the challenge by the same GameMode split as Awake.
            case "Next":
                if (GameManager.Instance.GameMode == Enums.GameMode.Story)
                {
                    if (StoryModeManager.Instance.currentStoryChallenge.IsBattingChallenge())
                        InGameManager.Instance.OnTossSelected(true, true);
                    else
                        InGameManager.Instance.OnTossSelected(false, true);
                    // The Story and Series branches deactivate this screen after starting; the
                    // DailyChallenge and default branches do not deactivate it here.
                    gameObject.SetActive(false);
                }
                else if (GameManager.Instance.GameMode == Enums.GameMode.Series)
                {
                    if (SeriesModeManager.Instance.currentSeriesChallenges.IsBattingChallenge())
                        InGameManager.Instance.OnTossSelected(true, true);
                    else
                        InGameManager.Instance.OnTossSelected(false, true);
                    gameObject.SetActive(false);
                }

                else if (GameManager.Instance.GameMode == Enums.GameMode.DailyChallenge)
                {
                    InGameManager.Instance.OnTossSelected(DailyTaskManager.Instance.currentTask.IsBattingChallenge(), true);
                }
                else
                {
                    if (ChallengeManager.Instance.currentChallenge.IsBattingChallenge())
                        InGameManager.Instance.OnTossSelected(true, true);
                    else
                        InGameManager.Instance.OnTossSelected(false, true);
                }
                break;
        }
    }

    /// <summary>
    /// Shows one of the two panels: the story panel when isStoryMode is true, otherwise the
    /// challenge panel; either panel may be absent.
    /// </summary>
    private void SetUpElements(bool isStoryMode)
    {
        if (_storyModeInfo)
        {
            _storyModeInfo.SetActive(isStoryMode);
        }
        if (_challengeModeInfo)
        {
            _challengeModeInfo.SetActive(!isStoryMode);
        }
    }
}
