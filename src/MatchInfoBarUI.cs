/*
 * Shows the in-match score bar: score, overs, team name, flag, both batsmen and the bowler. Awake
 * reads the game mode and turns on either the Classic_UI layout (test matches) or the IPL_UI
 * layout (other modes). It then caches that layout's Text fields in AssignReferences. In special
 * mode it hides the whole bar and caches from its root. Other code calls UpdateScoreInfo and
 * UpdateOversInfo during play. Each update null-checks the cached fields, so a layout that lacks a
 * label is skipped. Live values come from the session, player and game-mode singletons.
 */
using UnityEngine;
using UnityEngine.UI;
using Privador.GameConsts;
using System;
using static Sessions;
using Privador.GameConsts.Enums;
using Privador;

public class MatchInfoBarUI : MonoBehaviour {

	//Text Control
	private Text _totalOversTxt;
    private Text _totalOversLeftTxt;
    private Text _scoreInfoTxt;
	private Text _CurrentBowler;
    private Text _DayTxt;
    private Text _batsmanTxt;
    private Text _runnerTxt;
    private Text _bowlerTxt;

    private Text _teamNameTxt;

    /// <summary>
    /// Scene object named "Resources"; its ResourceItems component supplies the flag sprites used
    /// in UpdateScoreInfo.
    /// </summary>
    private GameObject _ResourceItem;

    private void Awake()
    {
        _ResourceItem = GameObject.Find("Resources");

        // Runs before any AssignReferences call, so the score, team and batsman fields are still
        // null here and the guarded writes in UpdateScoreInfo and UpdateOversInfo are skipped;
        // only the IPL innings team labels can be set, if IPL_UI is already active.
        ResetData();


        // In special mode the bar is deactivated, but references are still cached from the root so
        // later update calls keep working on the hidden object.
        if (SingleTon<GameManager>.Instance.IsSpecialMode())
        {
            gameObject.SetActive(false);
            
            AssignReferences(gameObject);
        }
        else
        {
            // Test matches use Classic_UI; every other non-special mode uses IPL_UI. The unused
            // layout is switched off so only one set of labels is visible.
            if (SingleTon<GameManager>.Instance.GameMode == GameMode.TestMatch)
            {
                var uiTest = GlobalHelper.FindChildGameObject(gameObject.transform, "Classic_UI", true);
                uiTest.SetActive(true);
                GlobalHelper.FindChildGameObject(gameObject.transform, "IPL_UI", true).SetActive(false);
        
                AssignReferences(uiTest);

            }
            else
            {

                GlobalHelper.FindChildGameObject(gameObject.transform, "Classic_UI", true).SetActive(false);

                var iplUI=GlobalHelper.FindChildGameObject(gameObject.transform, "IPL_UI", true);
                iplUI.SetActive(true);

                // IPL_UI shows both innings team names: the current batting side first, then the
                // bowling side.
                GlobalHelper.FindChildGameObject(transform, "FirstInngsTeam", true).GetComponent<Text>().text = SingleTon<GameManager>.Instance.ConvertTeamName(SingleTon<SessionManager>.Instance.GetCurrentBattingTeam().ToString());
                GlobalHelper.FindChildGameObject(transform, "SecondInngsTeam", true).GetComponent<Text>().text = SingleTon<GameManager>.Instance.ConvertTeamName(SingleTon<SessionManager>.Instance.GetCurrentBowlingTeam().ToString());

                AssignReferences(iplUI);

            }

            
        }

    }

    /// <summary>
    /// Looks up the labels under the given layout root. Later updates write only to these cached
    /// references, so this must run before in-play updates can show anything.
    /// </summary>
    private void AssignReferences(GameObject rootObj)
    {
        _totalOversTxt = GlobalHelper.FindChildGameObject(rootObj.transform, "OversBG", true).GetComponentInChildren<Text>();
        _scoreInfoTxt = GlobalHelper.FindChildGameObject(rootObj.transform, "ScoreBG", true).GetComponentInChildren<Text>();
        _teamNameTxt = GlobalHelper.FindChildGameObject(rootObj.transform, "TeamName", true).GetComponentInChildren<Text>();
        _DayTxt = GlobalHelper.FindChildGameObject(rootObj.transform, "dayTxt", true).GetComponentInChildren<Text>();
        _batsmanTxt = GlobalHelper.FindChildGameObject(rootObj.transform, "Batsman_1_Info_Txt", true).GetComponent<Text>();
        _runnerTxt = GlobalHelper.FindChildGameObject(rootObj.transform, "Batsman_2_Info_Txt", true).GetComponent<Text>();
        var bowler= GlobalHelper.FindChildGameObject(rootObj.transform, "BowlerInfo_Txt", true);

        // BowlerInfo_Txt can be missing from a layout; in that case _bowlerTxt stays null and
        // UpdateOversInfo skips the bowler line.
        if (bowler != null)
        {
            _bowlerTxt = GlobalHelper.FindChildGameObject(rootObj.transform, "BowlerInfo_Txt", true).GetComponent<Text>();
        }
    }

    /// <summary>
    /// Puts the bar back to "0-0" and "0.0" overs for the current batting team. If IPL_UI is
    /// active, it also rewrites both innings team names from the session.
    /// </summary>
    public void ResetData()
    {
        UpdateScoreInfo(SingleTon<SessionManager>.Instance.GetCurrentBattingTeam(),"0/0");
        UpdateOversInfo("0.0");

        if (GlobalHelper.FindChildGameObject(gameObject.transform, "IPL_UI", true).activeSelf == true)
        {
            GlobalHelper.FindChildGameObject(transform, "FirstInngsTeam", true).GetComponent<Text>().text = SingleTon<GameManager>.Instance.ConvertTeamName(SingleTon<SessionManager>.Instance.GetCurrentBattingTeam().ToString());
            GlobalHelper.FindChildGameObject(transform, "SecondInngsTeam", true).GetComponent<Text>().text = SingleTon<GameManager>.Instance.ConvertTeamName(SingleTon<SessionManager>.Instance.GetCurrentBowlingTeam().ToString());
        }
    }

    /// <summary>
    /// Besides the overs label, this also refreshes the striker (marked with "*"), the runner and
    /// the bowler lines. The runs shown come from getScore.
    /// </summary>
    public void UpdateOversInfo(string info)
    {
        bool isDailyChallenge = false;

        if (_batsmanTxt != null)
            _batsmanTxt.text = PlayerManagement.Instance.currentBatsman.Properties.GetName() + "*    "+ getScore(PlayerManagement.Instance.currentBatsman.PlayerId).ToString()  ;

        if (_runnerTxt != null)
        {
            if (isDailyChallenge)
            {
                string txt = SingleTon<DailyTaskManager>.Instance.currentTask.GetRemainingTaskInString();
                _runnerTxt.text = txt;
            }
            else
            {

                _runnerTxt.text = PlayerManagement.Instance.Runner.Properties.GetName() + "    " + getScore(PlayerManagement.Instance.Runner.PlayerId).ToString() ;
            }
        }

        // The bowler line appears in every mode except Story and Series. In Story it appears only
        // when the challenge is not a batting challenge. Series always shows blank spaces.
        if (_bowlerTxt != null)
        {
            if (isDailyChallenge)
            {
                _bowlerTxt.gameObject.SetActive(false);
            
            }
            else if (SingleTon<GameManager>.Instance.GameMode != GameMode.Story && SingleTon<GameManager>.Instance.GameMode != GameMode.Series)
            {
                _bowlerTxt.text = "  (B)  " + PlayerManagement.Instance.currentBowler.Properties.GetName();
            }
            else
            {
                if (SingleTon<GameManager>.Instance.GameMode == GameMode.Story && !SingleTon<StoryModeManager>.Instance.currentStoryChallenge.IsBattingChallenge())
                    _bowlerTxt.text = "  (B)  " + PlayerManagement.Instance.currentBowler.Properties.GetName();
                else
                    _bowlerTxt.text = "  ";

            }
        }


        if (_totalOversTxt != null)
        {
            // Test match: CalculateScores is called before OversLeftForThisDay and Day are read.
            // The label shows the overs line, a line break, then overs left for the day, and the
            // day label shows the day number.
            if (SingleTon<GameManager>.Instance.GameMode == GameMode.TestMatch)
            {
                TestMatchData.Instance.CalculateScores();
                _totalOversTxt.text = TextUtils.Get(Locale.OVERS) + ": "+ info + "\n "+
                            TextUtils.Get(Locale.OVERS_LEFT) + ": "+ TestMatchData.Instance.OversLeftForThisDay;

                _DayTxt.text = TestMatchData.Instance.Day.ToString();
            }
            else
            {
                // Limited overs: the label shows the overs label, then info, then " /" and the
                // match length, e.g. info "3.2" with 20 overs gives "... 3.2 /20". The day label
                // is cleared.
                _totalOversTxt.text = TextUtils.Get(Locale.OVERS) + " " + info + " /" + SingleTon<GameManager>.Instance.numberOfOvers.ToString();


                _DayTxt.text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Returns the runs scored from the player's session, or 0 when the session manager has no
    /// session for that id.
    /// </summary>
    public int getScore(int id)
    {
        PlayerSession pl = SingleTon<SessionManager>.Instance.GetPlayerSession(id);
        if (pl != null)
        {
            return pl.RunsScored;
        }

        return 0;
    }


    /// <summary>
    /// Sets the flag and score text, then the team name. The flag sprite for a nation is element
    /// (int)nation - 1 of TeamImages_Edge, so a nation with value 1 uses element 0. The score text
    /// swaps "/" for "-", so "120/3" shows as "120-3".
    /// </summary>
    public void UpdateScoreInfo(Nation nation, string data)
    {
        if (_scoreInfoTxt)
        {
            if (nation != Nation.None && _ResourceItem.GetComponent<ResourceItems>().TeamImages_Edge.Length > 0)
            {
                GlobalHelper.FindChildGameObject(transform, "HUD_Flag", true).GetComponent<Image>().sprite = _ResourceItem.GetComponent<ResourceItems>().TeamImages_Edge[(int)nation - 1];
            }


            _scoreInfoTxt.text = data.Replace('/', '-');
        }


        if (_teamNameTxt)
        {
            // In Story and Series batting challenges the method returns before writing the team
            // name, leaving that label unchanged.
            if (SingleTon<GameManager>.Instance.GameMode == GameMode.Story && SingleTon<StoryModeManager>.Instance.currentStoryChallenge.IsBattingChallenge())
            {
                return;
            }
            if (SingleTon<GameManager>.Instance.GameMode == GameMode.Series && SingleTon<SeriesModeManager>.Instance.currentSeriesChallenges.IsBattingChallenge())
            {
                return;
            }

            _teamNameTxt.text = SingleTon<GameManager>.Instance.ConvertTeamName(nation.ToString());
        }
    }
}
