/*
 * Shows the player profile: the saved team name, lifetime totals read from PlayerStats' static
 * counters, and leaderboard and achievement buttons. Their sprites follow the PrivadorGPGS login
 * state. Awake finds the PlayerStats object and the two button images, and OnEnable refreshes the
 * texts and sprites on each showing. OnClick opens leaderboards, achievements or the coin store.
 */
using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.UI;
using MeldeLia;
public class PlayerProfile : UIScreen
{
    public PlayerStats ps;
    Image _gpgsLeadeBoard;
    Image _gpgsAchivements;
    public Sprite GPGSLeaderOn;
    public Sprite GPGSLeaderOff;
    public Sprite GPGSAchiveOn;
    public Sprite GPGSAchiveOff;
    public override void Awake()
    {
        // ps is found by the scene object name "PlayerStats" and must exist before
        // UpdateUserDetails runs at the end of Awake.
        ps = GameObject.Find("PlayerStats").GetComponent<PlayerStats>();
        base.Awake();

        UpdateUserDetails();
        // The images are found in Awake, which runs before this object's first OnEnable, so
        // ModifyGPGSSprite sees them on first display.
        _gpgsLeadeBoard = GlobalHelper.FindChildGameObject(transform, "GPS_LeaderBoards", true).GetComponent<Image>();
        _gpgsAchivements = GlobalHelper.FindChildGameObject(transform, "GPS_Achievements", true).GetComponent<Image>();
    }
    public override void Update()
    {
        base.Update();
    }

    private void OnEnable()
    {
        UpdateUserDetails();
        ModifyGPGSSprite();
    }

    /// <summary>
    /// Calls LoadUserDetails on the instance, then reads totals from static PlayerStats fields.
    /// Each text is found by child name on every call.
    /// </summary>
    void UpdateUserDetails()
    {
        ps.LoadUserDetails();

        if (ps != null)
        {
            if (SaveManager.GetString("TeamNamePanel", string.Empty) != null)
            {
                Text teamNameTxt = GlobalHelper.FindChildGameObject(transform, "TeamNameTxt", true).GetComponentInChildren<Text>();
                // An empty saved name shows the localized TEAM_NAME; for example, a saved ""
                // displays the default label instead of a blank.
                teamNameTxt.text = string.IsNullOrEmpty(SaveManager.GetString("TeamNamePanel", string.Empty)) ? TextUtils.Get(Locale.TEAM_NAME) : SaveManager.GetString("TeamNamePanel", string.Empty);

                Text wintext = GlobalHelper.FindChildGameObject(transform, "Wins_Text", true).GetComponentInChildren<Text>();
                wintext.text = PlayerStats.TotalNoOfWins.ToString();

                Text foursTxt = GlobalHelper.FindChildGameObject(transform, "FoursTxt", true).GetComponentInChildren<Text>();
                foursTxt.text = PlayerStats.TotalNoOfFours.ToString();

                Text wicketstext = GlobalHelper.FindChildGameObject(transform, "WicketsTxt", true).GetComponentInChildren<Text>();
                wicketstext.text = PlayerStats.TotalNoOfWickets.ToString();

                Text sixesText = GlobalHelper.FindChildGameObject(transform, "SixesTxt", true).GetComponentInChildren<Text>();
                sixesText.text = PlayerStats.TotalNoOfSixes.ToString();

                Text runsScoredTxt = GlobalHelper.FindChildGameObject(transform, "RunsScoredTxt", true).GetComponentInChildren<Text>();
                runsScoredTxt.text = PlayerStats.TotalNoOfRuns.ToString();
            }
        }
    }

    public override void OnClick(Button button)
    {
        base.OnClick(button);

        switch (button.name)
        {
            case "GPS_LeaderBoards":
                // Both panels are opened by coroutines from the PrivadorGPGS instance, which run
                // on this screen's MonoBehaviour.
                StartCoroutine(PrivadorGPGS.GetInstance().ShowLeaderBoards());
                break;
            case "GPS_Achievements":
                StartCoroutine(PrivadorGPGS.GetInstance().ShowAchievements());
                break;
            case "Coins":
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.StoreCoinsScreen, true);
                break;
            default:
                break;
        }
    }

    void ModifyGPGSSprite()
    {
        // An image is changed only when both its on and off sprites are assigned. When logged out
        // it shows the off sprite, otherwise the on sprite, and it skips the assignment when that
        // sprite is already set.
        if (!PrivadorGPGS.GetInstance().isLoggedIn())
        {
            if (_gpgsLeadeBoard && GPGSLeaderOff != null && GPGSLeaderOn != null)
            {
                if (_gpgsLeadeBoard.sprite != GPGSLeaderOff)
                {
                    _gpgsLeadeBoard.sprite = GPGSLeaderOff;
                }
            }

            if (_gpgsAchivements && GPGSAchiveOn != null && GPGSAchiveOff != null)
            {
                if (_gpgsAchivements.sprite != GPGSAchiveOff)
                {
                    _gpgsAchivements.sprite = GPGSAchiveOff;
                }
            }
        }
        else
        {
            if (_gpgsLeadeBoard && GPGSLeaderOff != null && GPGSLeaderOn != null)
            {
                if (_gpgsLeadeBoard.sprite != GPGSLeaderOn)
                {
                    _gpgsLeadeBoard.sprite = GPGSLeaderOn;
                }
            }

            if (_gpgsAchivements && GPGSAchiveOn != null && GPGSAchiveOff != null)
            {
                if (_gpgsAchivements.sprite != GPGSAchiveOn)
                {
                    _gpgsAchivements.sprite = GPGSAchiveOn;
                }
            }
        }
    }
}
