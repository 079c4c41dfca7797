/*
 * Runs the in-match HUD for this challenge mode: a countdown or remaining-balls readout with a
 * fill bar and warning audio, a running score with popups, wicket, six and four tallies, and
 * six/four progress against the current challenge. Awake caches all child elements by name.
 * OnEnable resets the challenge counters and subscribes OnBallCompleted, which adds each ball's
 * runs (doubled while a power-up is active), takes 4 off per wicket and refreshes the labels.
 * UpdateTimer is fed the remaining time from outside and also runs down the power-up. The saved
 * best score is read on load and compared whenever the score changes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Privador;
using GameEvents = Privador.GameEvents;

public class DominatorModeHUD : MonoBehaviour
{
    /// <summary>
    /// Animator parameter names are hashed once, so triggers need no string lookup each time.
    /// </summary>
    private int ShowScore_AnimID = Animator.StringToHash("ShowScore");
    private int Animate_AnimID = Animator.StringToHash("Animate");
    private int Blink_AnimID = Animator.StringToHash("Blink");
    private int ShowAddedTime_AnimID = Animator.StringToHash("ShowAddedTime");

    private GameObject _sixesCountHolder;
    private Text _sixesCountTxt;
    private GameObject sixCountDominated;

    private GameObject _foursCountHolder;
    private GameObject fourCountDominated;
    private Text _foursCountTxt;


    private Text _timerText;
    private Text _countDownTimer;
    private Text _scoreInfo;
    private Text _wicketInfo;
    private Text _sixesInfo;
    private Text _foursInfo;
    private Text _addedTimeText;
    private Text _scorePopupScore;    
    private int _score;

    private Text _vCoins;

    private GameObject powerUP;

    private float powerUptimer;

    private bool powerupActivated;

    /// <summary>
    /// _prevWicketCount trails _wickets so the 4-point deduction applies once per new wicket.
    /// </summary>
    private int _wickets, _prevWicketCount;
    private int _sixes;
    private int _fours;

    private Image _filler;

    private Animator _timerAnimator;
    private Animator _addedTimeAnimator;
    private Animator _scorePopupAnimator;
    private Animator _countDownAnimator;

    private BotScoreCard _botScoreCard;

    private Text _coinsText;

    /// <summary>
    /// Holds the best score so far. It is seeded from the saved value in Awake and raised whenever
    /// _score passes it.
    /// </summary>
    int _tiemrModeBestScore;

    public AudioSource[] TimerAudio;

    private int HighScore;

    public GameObject PowerUP
    {
        get
        {
            return powerUP;
        }

      
    }

    public bool PowerupActivated
    {
        get
        {
            return powerupActivated;
        }
        // Turning the power-up on restarts its 10-second window even if it is already running.
        // Both on and off toggle the PowerUP object, which Awake must have found first.
        set
        {
            powerupActivated = value;

            if (powerupActivated)
            {
                powerUptimer = 10;
            }
            powerUP.SetActive(powerupActivated);
        }
    }

    public int Score
    {
        get
        {
            return _score;
        }

        set
        {
            _score = value;
        }
    }

    void Awake()
    {
        _timerText = GlobalHelper.FindChildGameObject(this.transform, "TimerTxt").GetComponent<Text>();
        _countDownTimer = GlobalHelper.FindChildGameObject(this.transform, "CountDownTimer").GetComponent<Text>();
        _wicketInfo = GlobalHelper.FindChildGameObject(this.transform, "WicketsInfo").GetComponent<Text>();
        _sixesInfo = GlobalHelper.FindChildGameObject(this.transform, "SixesInfo").GetComponent<Text>();
        _foursInfo = GlobalHelper.FindChildGameObject(this.transform, "FoursInfo").GetComponent<Text>();
        _vCoins = GlobalHelper.FindChildGameObject(this.transform, "VCoins").GetComponent<Text>();
        _filler = GlobalHelper.FindChildGameObject(this.transform, "Filler").GetComponent<Image>();
        _timerAnimator = GlobalHelper.FindChildGameObject(this.transform, "Timer").GetComponent<Animator>();
        _addedTimeText = GlobalHelper.FindChildGameObject(this.transform, "AddedTimeTxt").GetComponent<Text>();
        _addedTimeAnimator = _addedTimeText.GetComponent<Animator>();
        _scorePopupScore = GlobalHelper.FindChildGameObject(this.transform, "ScorePopup").GetComponentInChildren<Text>();
        _scorePopupAnimator = _scorePopupScore.transform.parent.GetComponent<Animator>();
        _countDownAnimator = _countDownTimer.GetComponent<Animator>();
        _botScoreCard = GetComponentInChildren<BotScoreCard>();
        _coinsText = GlobalHelper.FindChildGameObject(this.transform, "Coins").GetComponentInChildren<Text>();
        powerUP = GlobalHelper.FindChildGameObject(this.transform, "PowerUP");
        powerUP.SetActive(false);

        // The same saved key is read again into HighScore in OnEnable.
        _tiemrModeBestScore = SaveManager.GetInt("T@B@S", 0);

        // Runs now so the labels show the zero tallies before any ball is played.
        DisplayData();

        // Replaces whatever array was assigned to the public field. Both sources are found by
        // scene-wide name, so they must exist in the loaded scene.
        TimerAudio = new AudioSource[2];
        TimerAudio[0] = GameObject.Find("TimerAudio_Slow").GetComponent<AudioSource>();
        TimerAudio[1] = GameObject.Find("TimerAudio_Fast").GetComponent<AudioSource>();

        _sixesCountHolder = GlobalHelper.FindChildGameObject(this.transform, "SixesCount");
        _foursCountHolder = GlobalHelper.FindChildGameObject(this.transform, "FoursCount");
        _sixesCountTxt = GlobalHelper.FindChildGameObject(this.transform, "SixesCountTxt").GetComponent<Text>();
        _foursCountTxt = GlobalHelper.FindChildGameObject(this.transform, "FoursCountTxt").GetComponent<Text>();
        sixCountDominated = GlobalHelper.FindChildGameObject(_sixesCountHolder.transform, "dominatedImg");
        fourCountDominated = GlobalHelper.FindChildGameObject(_foursCountHolder.transform, "dominatedImg");

        sixCountDominated.SetActive(false);
        fourCountDominated.SetActive(false);

    }
    /// <summary>
    /// A limit below zero hides that counter. When the count reaches the limit, for example 3 of 3
    /// sixes, the dominated marker is shown. This method only turns the marker on, and Awake is
    /// where it is hidden.
    /// </summary>
    public void DisplayFoursAndSixes(int sixes, int maxSixes, int fours, int maxFours)
    {

        if (maxSixes < 0)
        {
            _sixesCountHolder.SetActive(false);
        }
        else
        {
            _sixesCountHolder.SetActive(true);
            if (sixes >= maxSixes)
            {
                sixCountDominated.SetActive(true);
            }
            _sixesCountTxt.text = sixes.ToString("00") + "/" + maxSixes.ToString("00");
        }

        if (maxFours < 0)
        {
            _foursCountHolder.SetActive(false);
        }
        else
        {
            _foursCountHolder.SetActive(true);
            if (fours >= maxFours)
            {
                fourCountDominated.SetActive(true);
            }
            _foursCountTxt.text = fours.ToString("00") + "/" + maxFours.ToString("00");
        }
    }

    void DisablePowerUp()
    {
        PowerupActivated = false;
    }

    private void OnEnable()
    {
        HighScore = SaveManager.GetInt("T@B@S", 0);
        EventManager.Instance.AddListener<GameEvents.BallCompleted>(OnBallCompleted);
        // Counts start at 0 against the current challenge's limits each time the HUD is enabled.
        // The listener added here is removed in OnDisable, so ball events reach only an active
        // HUD.
        DisplayFoursAndSixes(0, DominatorModeManager.Instance.currentChallenge.primaryConditions.sixes, 0, DominatorModeManager.Instance.currentChallenge.primaryConditions.fours);
    }

    private void OnDisable()
    {
        EventManager.Instance.RemoveListener<GameEvents.BallCompleted>(OnBallCompleted);
    }

    public void UpdateTimer(float val)
    {
        if (PowerupActivated)
        {
            // Counts down by frame time, so the 10-second window tracks real time only when
            // UpdateTimer is called once per frame.
            powerUptimer -= Time.deltaTime;
            if (powerUptimer <= 0)
            {
                PowerupActivated = false;
            }
        }

        // Rounded up, so 9.2 s shows as 10 in white and only values at or below 9.0 turn red.
        int timeInSeconds = Mathf.CeilToInt(val);
        if (_timerText)
        {
            if (timeInSeconds <= 9)
            {
                _timerText.color = Color.red;
            }
            else
            {
                _timerText.color = Color.white;
            }
            TimerSound(timeInSeconds);
            if (GameManager.Instance.isTimerRequired)
            {
                _timerText.text = "TIME : " + timeInSeconds.ToString("00");
            }
            else
            {
                // Without a timer the label shows the remaining dot balls (allowed minus used),
                // clamped at zero: 5 allowed and 7 used shows 0.
                int wicket = (DominatorModeManager.Instance.currentChallenge.primaryConditions.dotBalls - DominatorModeManager.Instance.currentChallenge.challengeProgressTracker.dotBalls);
                if (wicket < 0) wicket = 0;

                _timerText.text = "WICKET : " + wicket;
            }
        }

        if (_filler)
        {
            if (timeInSeconds <= 9)
            {
                _filler.color = Color.red;
            }
            else if (InGameManager.Instance.isTopInLeaderboards && GameManager.Instance.GameDifficulty == GameConsts.Enums.GameDiffulty.Hard)
            {
                _filler.color = Color.green;
            }
            else
            {
                _filler.color = Color.white;
            }
            // Sets the fraction of the mode's time limit left: 30 of 60 seconds fills half the
            // bar.
            _filler.fillAmount = val / GameManager.Instance.timerModeCurrentTimeLimit;
        }
    }

    void TimerSound(int sec)
    {
        // From 10 to 14 seconds the slow tick plays, and from 1 to 8 the fast one. At 9, and above
        // 14, neither source is switched, so the previous state holds.
        if (sec < 15 && sec > 9)
        {
            TimerAudio[0].enabled = true;
            TimerAudio[1].enabled = false;
        }
        if (sec < 9 && sec > 0)
        {
            TimerAudio[1].enabled = true;
            TimerAudio[0].enabled = false;
        }
        // Runs on every call whose rounded-up time is 0, not just once. It stops both ticks, plays
        // a sound, and passes the current and best score to GameMechanics.
        if (sec == 0)
        {
            if (_score > _tiemrModeBestScore)
            {
                _tiemrModeBestScore = _score;
            }
            TimerAudio[1].enabled = false;
            TimerAudio[0].enabled = false;

            GameMechanics.Instance.PlayAudio(21);

            GameMechanics.Instance.SetHighScore(_score, _tiemrModeBestScore);
            string contestModeEmail = string.Empty;
            string userName = PlayerPrefs.GetString(ContestModeUI.prefsUserName, string.Empty);
            if (!userName.Equals(string.Empty))
                contestModeEmail = PlayerPrefs.GetString(ContestModeUI.prefsEmail + userName, string.Empty);
        }
    }

    public void DisplayCountDownTime(string txt)
    {
        if (string.IsNullOrEmpty(txt))
        {
            _countDownTimer.gameObject.SetActive(false);
            return;
        }
        if (!_countDownTimer.gameObject.activeSelf)
        {
            _countDownTimer.gameObject.SetActive(true);
        }

        // The animation triggers only when the text changes, so calling this every frame with the
        // same value does not restart it.
        if (!string.Equals(txt, _countDownTimer.text))
        {
            if (_countDownAnimator)
                _countDownAnimator.SetTrigger(Animate_AnimID);
        }

        if (_countDownTimer)
        {
            _countDownTimer.text = txt;
        }
    }

    public void BlinkTimer()
    {
        if (_timerAnimator)
        {
            _timerAnimator.SetTrigger(Blink_AnimID);
        }
    }

    public void ShowAddedTime(float secs)
    {
        if (_addedTimeText)
        {
            // Example: 5 gives "+5 Secs".
            _addedTimeText.text = "+" + secs.ToString() + " Secs";
        }
        if (_addedTimeAnimator)
        {
            _addedTimeAnimator.SetTrigger(ShowAddedTime_AnimID);
        }
    }

    void OnBallCompleted(GameEvents.BallCompleted eventData)
    {
        // The doubled amount is added to the score, but the popup and six/four counts below use
        // the ball's own runs.
        if (powerupActivated)
            _score = _score + (eventData.Balldata.ScoreInfo.TotalScore * 2);
        else
            _score = _score + eventData.Balldata.ScoreInfo.TotalScore;

        if (eventData.Balldata.ScoreInfo.TotalScore > 0)
        {
            StartCoroutine(ShowScorePopup(eventData.Balldata.ScoreInfo.TotalScore, (powerupActivated ? 2 : 1)));
        }


        // A ball counts as a wicket when its wicket description is non-empty.
        _wickets += string.IsNullOrEmpty(eventData.Balldata.WicketInfo.GetDescription()) ? 0 : 1;

        if (_prevWicketCount != _wickets)
        {
            _prevWicketCount = _wickets;
            // Runs are added before the penalty: a score of 10 losing a wicket drops to 6, and a
            // score of 3 drops to 0, never below.
            if (_score > 4)
            {
                _score -= 4;
            }
            else
            {
                _score = 0;
            }
        }

        if (_score > _tiemrModeBestScore)
        {
            _tiemrModeBestScore = _score;
        }

        // A ball of 6 or more counts as a six, and 4 or 5 counts as a four.
        if (eventData.Balldata.ScoreInfo.TotalScore >= 6)
        {
            _sixes++;
        }
        else if (eventData.Balldata.ScoreInfo.TotalScore >= 4)
        {
            _fours++;
        }
        if (_botScoreCard)
        {
            // The bot scorecard receives the updated score after the wicket penalty.
            _botScoreCard.GenerateRandomData(_score);
        }

        DisplayData();
    }

    void DisplayData()
    {
        if (_scoreInfo)
        {
            _scoreInfo.text = TextUtils.Get(Locale.SCORE) + " " + _score.ToString();
        }

        if (_wicketInfo)
        {
            _wicketInfo.text = TextUtils.Get(Locale.WICKET_S) + " : " + _wickets.ToString();
        }
        if (_sixesInfo)
        {
            _sixesInfo.text = "6(S) : " + _sixes.ToString();
        }
        if (_foursInfo)
        {
            _foursInfo.text = "4(S) : " + _fours.ToString();
        }
    }

    IEnumerator ShowScorePopup(int score, int multiplier)
    {
        if (_scorePopupScore)
        {
            // A multiplier of 2 shows, for example, "4x2"; otherwise only the runs are shown.
            if (multiplier <= 1)
            {
                _scorePopupScore.text = score.ToString("0") + "";
            }
            else
            {
                _scorePopupScore.text = score.ToString("0") + "x" + multiplier.ToString();
            }
            if (_scorePopupAnimator)
            {
                _scorePopupAnimator.SetBool(ShowScore_AnimID, true);
                // The popup stays up 1.4 s in total, and a six also plays a sound after the first
                // 0.4 s.
                yield return new WaitForSeconds(0.4f);

                switch (score)
                {
                    case 6:
                        GameMechanics.Instance.PlayAudio(16);
                        break;
                    case 4:
                        break;

                  default:
                        break;
                }
                yield return new WaitForSeconds(1f);
                _scorePopupAnimator.SetBool(ShowScore_AnimID, false);
            }
        }
    }
}
