/*
 * Heads-up display for the timed mode: it keeps a running score and wicket, six and four counts
 * from BallCompleted events. It shows these with the remaining time, a countdown, an added-time
 * message and a per-ball score popup. UpdateTimer receives the seconds left and drives the timer
 * text, fill bar, ticking sounds and powerup countdown. When the shown second reaches zero,
 * TimerSound adds the earned coins to the score and saves a new best. OnEnable and OnDisable pair
 * the BallCompleted listener.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.GameConsts.Enums;
using Privador.GameEvents;
using System;
using Facebook.Unity;

public class TimerModeHUD : MonoBehaviour
{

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
    /// <summary>
    /// Powerup indicator object. Its active state follows powerupActivated through the
    /// PowerupActivated setter.
    /// </summary>
    private GameObject powerUP;
    private float powerUptimer;
    private bool powerupActivated;

    #region Properties
    public GameObject PowerUP { get { return powerUP; } }

    /// <summary>
    /// Switching the powerup on restarts a 10 second window that UpdateTimer counts down. Switching
    /// it off only hides the indicator.
    /// </summary>
    public bool PowerupActivated
    { 
        set 
        {
            powerupActivated = value;
            if (powerupActivated)
            {
                powerUptimer = 10;

            }
           
            powerUP.SetActive(powerupActivated);
        }
        get { return powerupActivated; }
    }

    public int Score
    {
        get { return _score; }
        set { _score = value; }
    }
    #endregion

    private Image _filler;
    private Animator _timerAnimator;
    private Animator _addedTimeAnimator;
    private Animator _scorePopupAnimator;
    private Animator _countDownAnimator;
    private int ShowScore_AnimID = Animator.StringToHash("ShowScore");
    private int Animate_AnimID = Animator.StringToHash("Animate");
    private int Blink_AnimID = Animator.StringToHash("Blink");
    private int ShowAddedTime_AnimID = Animator.StringToHash("ShowAddedTime");

    /// <summary>
    /// _prevWicketCount trails _wickets, so each new wicket is penalised once in OnBallCompleted.
    /// </summary>
    private int _wickets;
    private int _prevWicketCount;
    private int _sixes;
    private int _fours;
    private BotScoreCard _botScoreCard;
    private Text _bestScoreText;
    private Text _coinsText;

    /// <summary>
    /// Best score shown on screen. It rises during play whenever the running score passes it.
    /// </summary>
    private int _tiemrModeBestScore;

    /// <summary>
    /// Stored best as read in OnEnable. At time-up it decides whether the score is saved and
    /// submitted.
    /// </summary>
    private int HighScore;

    void Awake()
    {
        // Every named child must exist, because GetComponent is called directly on each lookup
        // result.
        _timerText = GlobalHelper.FindChildGameObject(transform, "TimerTxt", true).GetComponent<Text>();
        _countDownTimer = GlobalHelper.FindChildGameObject(transform, "CountDownTimer", true).GetComponent<Text>();

        _scoreInfo = GlobalHelper.FindChildGameObject(transform, "YourScore", true).GetComponent<Text>();
        _wicketInfo = GlobalHelper.FindChildGameObject(transform, "WicketsInfo", true).GetComponent<Text>();
        _sixesInfo = GlobalHelper.FindChildGameObject(transform, "SixesInfo", true).GetComponent<Text>();
        _foursInfo = GlobalHelper.FindChildGameObject(transform, "FoursInfo", true).GetComponent<Text>();
        _vCoins = GlobalHelper.FindChildGameObject(transform, "VCoins", true).GetComponent<Text>();
      
        _filler = GlobalHelper.FindChildGameObject(transform, "Filler", true).GetComponent<Image>();
        _timerAnimator = GlobalHelper.FindChildGameObject(transform, "Timer", true).GetComponent<Animator>();

        _addedTimeText = GlobalHelper.FindChildGameObject(transform, "AddedTimeTxt", true).GetComponent<Text>();
        _addedTimeAnimator = _addedTimeText.GetComponent<Animator>();

        _scorePopupScore = GlobalHelper.FindChildGameObject(transform, "ScorePopup", true).GetComponentInChildren<Text>();
        // The popup Animator sits on the parent of the text found under ScorePopup.
        _scorePopupAnimator = _scorePopupScore.transform.parent.GetComponent<Animator>();

        _countDownAnimator = _countDownTimer.GetComponent<Animator>();
        _botScoreCard = GetComponentInChildren<BotScoreCard>();

        _bestScoreText = GlobalHelper.FindChildGameObject(transform, "BestScore", true).GetComponent<Text>();
        _coinsText = GlobalHelper.FindChildGameObject(transform, "Coins", true).GetComponentInChildren<Text>();

        powerUP = GlobalHelper.FindChildGameObject(transform, "PowerUP", true);
        powerUP.SetActive(false);

        // The saved best score is loaded before DisplayData, so the first draw already shows it.
        _tiemrModeBestScore = SaveManager.GetInt("T@B@S", 0);

        DisplayData();

        // Index 0 is found by the Slow name and index 1 by the Fast name. Both scene objects must
        // exist.
        TimerAudio = new AudioSource[2];
        TimerAudio[0] = GameObject.Find("TimerAudio_Slow").GetComponent<AudioSource>();
        TimerAudio[1] = GameObject.Find("TimerAudio_Fast").GetComponent<AudioSource>();
    }

    void DisablePowerUp()
    {
        PowerupActivated = false;

    }
    private void OnEnable()
    {
        HighScore = SaveManager.GetInt("T@B@S", 0);
        // Added on enable and removed in OnDisable, so a disabled HUD stops counting balls.
        EventManager.Instance.AddListener<BallCompleted>(OnBallCompleted);
    }

    private void OnDisable()
    {
        EventManager.Instance.RemoveListener<BallCompleted>(OnBallCompleted);
    }

    public void UpdateTimer(float val)
    {

        if (_vCoins)
        {
            _vCoins.text = InGameManager.Instance.TimerModeCoinsEarned.ToString();
        }
        // Counts the powerup down by Time.deltaTime on each call and switches it off at or below
        // zero.
        if (PowerupActivated)
        {
            powerUptimer -= Time.deltaTime;
            if (powerUptimer <= 0)
            {
                PowerupActivated = false;
            }
        }
        // Rounds up, so 9.2 seconds shows as 10 and the display reaches 0 only when no time is
        // left. At 9 and below the text turns red.
        int timerVal = Mathf.CeilToInt(val);
        if (_timerText)
        {
            
            if (timerVal <= 9)
            {
                _timerText.color = Color.red;
            }
            else
            {
                _timerText.color = Color.white;
            }

            TimerSound(timerVal);
            _timerText.text = timerVal.ToString("00");
        }

        if (_filler)
        {
            if (timerVal <= 9)
            {
                _filler.color = Color.red;
            }
            else if (InGameManager.Instance.isTopInLeaderboards == true && GameManager.Instance.GameDifficulty==GameDiffulty.Hard)
            {
                _filler.color = Color.green;
            }
            else
            {
                _filler.color = Color.white;
            }

            // Fill fraction of the current limit. For example, 30 seconds left of 60 gives 0.5.
            _filler.fillAmount = val / GameManager.Instance.timerModeCurrentTimeLimit;
        }
    }

    public AudioSource[] TimerAudio;
    private void TimerSound(int sec)
    {
        // With 10 to 14 seconds left the slow source is enabled, and with 1 to 8 the fast one.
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
        // At zero the earned coins are added to the score, both ticking sources stop, and the
        // score and best go to GameMechanics.
        if (sec == 0)
        {
            _score += InGameManager.Instance.TimerModeCoinsEarned;

            if (_score > _tiemrModeBestScore)
            {
                _tiemrModeBestScore = _score;

            }
            TimerAudio[1].enabled = false;
            TimerAudio[0].enabled = false;
            GameMechanics.Instance.PlayAudio(21);
            GameMechanics.Instance.SetHighScore(_score, _tiemrModeBestScore);

            // Saves and submits to the timer mode leaderboard only when the score reaches the best
            // read at OnEnable; a tie counts.
            if (_score >= HighScore)
            {
                SaveManager.SetInt("T@B@S", _tiemrModeBestScore);
                PluginController.CallLeaderBoardID(LeaderboardNames.TImerModeScore, _score);

            }
        }
    }

    public void DisplayCountDownTime(string txt)
    {
        // A null or empty string hides the countdown.
        if (string.IsNullOrEmpty(txt))
        {
            _countDownTimer.gameObject.SetActive(false);
            return;
        }
        if (!_countDownTimer.gameObject.activeSelf)
            _countDownTimer.gameObject.SetActive(true);
        // The Animate trigger fires only when the text changes, so repeating the same value does
        // not restart the animation.
        if (!string.Equals(txt, _countDownTimer.text) && _countDownAnimator)
        {
            _countDownAnimator.SetTrigger(Animate_AnimID);
        }
        if (_countDownTimer)
            _countDownTimer.text = txt;
    }

    public void BlinkTimer()
    {
        if (_timerAnimator)
            _timerAnimator.SetTrigger(Blink_AnimID);
    }

    public void ShowAddedTime(float secs)
    {
        if (_addedTimeText)
        {
            // Default float formatting, so 5 shows as "+5 Secs" and 2.5 as "+2.5 Secs".
            _addedTimeText.text = "+" + secs.ToString() + " Secs";
        }
        if (_addedTimeAnimator)
        {
            _addedTimeAnimator.SetTrigger(ShowAddedTime_AnimID);
        }
    }

    private void OnBallCompleted(BallCompleted eventData)
    {
        // During a powerup runs count double, so a four adds 8.
        if (powerupActivated)
        {
            _score += eventData.Balldata.ScoreInfo.TotalScore*2;
        }
        else
        {
            _score += eventData.Balldata.ScoreInfo.TotalScore;
        }

        // The popup shows the base runs with an "x2" suffix during a powerup, not the doubled
        // total.
        if(eventData.Balldata.ScoreInfo.TotalScore >0)
        {
            StartCoroutine(ShowScorePopup(eventData.Balldata.ScoreInfo.TotalScore, powerupActivated ? 2 : 1));
        }


        // A ball counts as a wicket when its wicket description is not empty.
        _wickets += string.IsNullOrEmpty(eventData.Balldata.WicketInfo.GetDescription()) ? 0 : 1;

        // Each new wicket costs 4 points, floored at zero: a score of 10 drops to 6, and a score
        // of 3 drops to 0.
        if (_prevWicketCount != _wickets)
        {
            _prevWicketCount = _wickets;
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

        // A total of 6 or more counts as a six and earns 2 coins. A total of 4 or 5 counts as a
        // four and earns 1.
        if (eventData.Balldata.ScoreInfo.TotalScore >= 6)
        {
            InGameManager.Instance.TimerModeCoinsEarned  +=2;
            _sixes++;
        }
        else if (eventData.Balldata.ScoreInfo.TotalScore >= 4)
        {
            InGameManager.Instance.TimerModeCoinsEarned++;
            _fours++;
        }

        if (_botScoreCard)
        {
            // The bot score card is regenerated from the player's score on every ball.
            _botScoreCard.GenerateRandomData(_score);
        }
        DisplayData();
    }

    /// <summary>
    /// Each text is written only if it was found. All labels come from TextUtils except the sixes
    /// and fours prefixes.
    /// </summary>
    private void DisplayData()
    {
        if (_scoreInfo)
        {
            _scoreInfo.text = TextUtils.Get(Locale.SCORE)+" " + _score.ToString();
        }
        if (_wicketInfo)
        {
            _wicketInfo.text = TextUtils.Get(Locale.WICKET_S)+" : " + _wickets.ToString();
        }
        if (_sixesInfo)
        {
            _sixesInfo.text = "6(S) : " + _sixes.ToString();
        }
        if (_foursInfo)
        {
            _foursInfo.text = "4(S) : " + _fours.ToString();
        }
        if (_bestScoreText)
        {
            _bestScoreText.text = TextUtils.Get(Locale.BEST)+" " + _tiemrModeBestScore.ToString();
        }

        if (_coinsText)
        {
            _coinsText.text = InGameManager.Instance.TimerModeCoinsEarned.ToString();
        }
    }

    /// <summary>
    /// Keeps the ShowScore bool set for 1.4 seconds in total, 0.4 plus 1, and then clears it.
    /// </summary>
    IEnumerator ShowScorePopup( int score, int multiplier)
    {
        if (_scorePopupScore)
        {
            if (multiplier <= 1)
            {
                // "0" formats a whole number, so the popup reads "4", or "4x2" during a powerup.
                _scorePopupScore.text = score.ToString("0") + string.Empty;
            }
            else
            {
                _scorePopupScore.text = score.ToString("0") + "x" + multiplier;
            }

            if (_scorePopupAnimator)
            {
                _scorePopupAnimator.SetBool(ShowScore_AnimID, true);
                yield return new WaitForSeconds(0.4f);
                yield return new WaitForSeconds(1);
                _scorePopupAnimator.SetBool(ShowScore_AnimID, false);
            }
        }
    }
}
