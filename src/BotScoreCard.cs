/*
 * Keeps a small bot leaderboard made of the player ("YOU") and randomly picked bot names, and
 * shows it through child BotScoreCardItem rows. Awake builds the board, Start collects the rows,
 * draws the first display and starts a repeating timer that raises bot difficulty.
 * GenerateRandomData and GenerateKeeperModeData both set the user's score and add random points to
 * each bot. Each update re-sorts the board and replays the row close and open animation.
 * KickLastPlayer marks rows knocked out from the bottom of the displayed order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BotScoreCard : MonoBehaviour
{
    public GameObject scoreCardItemPrefab;

    private int _userScore;
    [SerializeField]
    private int _difficultyMultiplier;
    /// <summary>
    /// Read once in Start as the InvokeRepeating period, so changing it later does not change the
    /// rate.
    /// </summary>
    private float _difficultyIntevel = 6;
    private bool _isInitialized;
    private int ignoredPlayers;

    /// <summary>
    /// Total rows including the user. It must not exceed the number of child rows, because
    /// DisplayRecords indexes _scoreCardItems by rank.
    /// </summary>
    public int recsRequired = 5;

    private List<string> playerNames = new List<string>
    {
        "SMITH",
        "MICHEAL",
        "AKMAL",
        "SYED",
        "PETER",
        "JORDAN",
        "RYAN",
        "DENNIS",
        "PREETHI",
        "POOJA",
        "ROOT",
        "JACK",
        "JOHN",
        "ABRAHAM",
        "SAMANTHA",
        "JESSICA",
        "MICHEL",
        "MEGAN",
        "ANGELINA",
        "CHRISTINA",
        "CHRISTIAN",
        "GWEN",
        "KAJOL",
        "KARAN",
        "VENKY",
        "NIKHI",
        "SYLVESTER",
        "JASON",
        "JEROME",
        "PAUL",
        "JAMIE",
        "RINTU",
        "DEADPOOL",
        "SHERIF",
        "KEN",
        "ONIMUSHA",
        "THUGLIFE",
        "DOMINIC",
        "ROCKER",
        "VIRUS",
        "ATHEWS",
        "ITZME",
        "BEST008",
        "ROOKIE",
        "FURIOZOA",
        "ROX"
    };

    private Dictionary<string, int> _scoreBoard = new Dictionary<string, int>();
    /// <summary>
    /// Points a bot can gain per update. Indices 0 to 3 (0,1,2,3) are the normal pool and indices 3
    /// to 5 (3,4,6) are the high pool.
    /// </summary>
    private List<int> _availableScores = new List<int>
    {
        0,1,2,3,4,6
    };

    private List<BotScoreCardItem> _scoreCardItems = new List<BotScoreCardItem>();

    private void Awake()
    {
        InitRandomPlayers();
    }

    private void Start()
    {
        Initialize();
        InvokeRepeating("ModifyAIDifficulty", 4.0f, _difficultyIntevel);

        _isInitialized = true;
        ignoredPlayers = 0;
    }

    void OnEnable()
    {
        // On the first enable OnEnable runs before Start, so the rows are not collected yet and
        // Start does the first draw instead.
        if (_isInitialized)
        {
            UpdateDisplay();
        }
    }

    void InitRandomPlayers()
    {
        // The list is shuffled, then the first recsRequired - 1 names are taken. The names are
        // distinct and none is "YOU", so the Add calls never hit a duplicate key. For example,
        // recsRequired 5 gives YOU plus 4 bots.
        GlobalHelper.Shuffle<string>(playerNames);
        _scoreBoard.Add("YOU", 0);

        for (int i = 0; i < recsRequired - 1; i++)
        {
            _scoreBoard.Add(playerNames[i], 0);
        }
    }

    void Initialize()
    {
        // Inactive rows are included so hidden rows still get filled.
        _scoreCardItems = new List<BotScoreCardItem>(GetComponentsInChildren<BotScoreCardItem>(true));

        UpdateDisplay();
    }

    void UpdateDisplay()
    {
        StartCoroutine("DisplayRecords");
    }

    IEnumerator DisplayRecords()
    {
        // Each row is closed with a 0.05 s stagger before the data changes, then all are reopened
        // the same way after refilling.
        foreach (BotScoreCardItem item in _scoreCardItems)
        {
            item.OpenOrCoseRec(false);
            yield return new WaitForSeconds(0.05f);
        }
        int i = 0;

        int lastPlace = _scoreBoard.Count;
        var playersTobeUpdated = _scoreBoard.Count - ignoredPlayers;
        // Rank i is the position in descending score order. Row i shows rank i, and the user is
        // flagged top only when ranked first.
        foreach (var pair in _scoreBoard.OrderByDescending(k => k.Value))
        {
            var isUser = pair.Key.Contains("YOU");

            if (isUser)
            {
                if (i == 0)
                {
                    if (InGameManager.Instance)
                        InGameManager.Instance.isTopInLeaderboards = true;
                }
                else
                {
                    if (InGameManager.Instance)
                        InGameManager.Instance.isTopInLeaderboards = false;
                }
            }

            _scoreCardItems[i].UpdateInfo(pair.Key, pair.Value, isUser);

            i++;
        }

        foreach (BotScoreCardItem item in _scoreCardItems)
        {
            item.OpenOrCoseRec(true);
            yield return new WaitForSeconds(0.05f);
        }
    }

    void ModifyAIDifficulty()
    {
        _difficultyMultiplier++;
    }

    IEnumerator DisableVerticalLayout()
    {
        transform.GetComponent<VerticalLayoutGroup>().enabled = true;
        yield return new WaitForSeconds(0.2f);
        transform.GetComponent<VerticalLayoutGroup>().enabled = false;

    }

    public string KickLastPlayer()
    {
        // Walks from the lowest displayed row upward and knocks out the first row not already out.
        // It returns that row's shown name, or an empty string when every row is already out.
        for (int i = _scoreCardItems.Count - 1; i >= 0; i--)
        {
            if (!_scoreCardItems[i].IsKnockedOut)
            {
                _scoreCardItems[i].IsKnockedOut = true;
                return GlobalHelper.FindChildGameObject(_scoreCardItems[i].transform, "Name", true).GetComponent<Text>().text;
            }
        }

        return string.Empty;
    }

    public void GenerateKeeperModeData(List<string> knockedplayers, int userScore, int ignorePlayersCount)
    {
        // Bots listed in knockedplayers gain nothing. Each other bot gains 1 point with 60%
        // chance, since a roll below 0.4 adds 0.
        ignoredPlayers = ignorePlayersCount;
        int index = 0;
        foreach (string name in _scoreBoard.Keys.ToList())
        {
            if (name.Contains("YOU"))
            {
                _scoreBoard[name] = userScore;
            }
            else
            {
                int value = _scoreBoard[name];
                if (knockedplayers.Contains(name))
                {
                    value += 0;
                }
                else
                {
                    var chance = UnityEngine.Random.value;
                    if (chance < 0.4f)
                        value += 0;
                    else
                        value += 1;
                }

                _scoreBoard[name] = value;
            }
        }

        UpdateDisplay();
    }

    public void GenerateRandomData(int userScore)
    {
        // Keys are copied to a list because assigning a value while enumerating the dictionary
        // itself would throw.
        foreach (string name in _scoreBoard.Keys.ToList())
        {
            if (name.Contains("YOU"))
            {
                _scoreBoard[name] = userScore;
            }
            else
            {
                int value = _scoreBoard[name];
                // The multiplier is clamped to 1 to 7, giving a 10% to 70% chance to draw from the
                // high pool. For example, at 3 a roll below 0.3 adds 3, 4 or 6. Otherwise the bot
                // adds 0 to 3, since the int Random.Range upper bound is exclusive.
                _difficultyMultiplier = Mathf.Clamp(_difficultyMultiplier, 1, 7);
                if (UnityEngine.Random.value < 0.1f * _difficultyMultiplier)
                {
                    value += _availableScores[UnityEngine.Random.Range(3, _availableScores.Count)];
                }
                else
                {
                    value += _availableScores[UnityEngine.Random.Range(0, 4)];
                }

                _scoreBoard[name] = value;
            }
        }

        UpdateDisplay();
    }
}
