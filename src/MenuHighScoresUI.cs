/*
 * Shows a daily or all-time leaderboard taken from the CustomScores component under
 * UIScreenManager. Selecting a tab blanks the rows, records the tab in scoreType and requests
 * scores with a callback. The callback fills rows only if scoreType still names its tab. Rows
 * user0 to user10 each hold name, score and rank texts. Update keeps rewriting row user10: it
 * blanks it when the player was found in the list, or shows the player's own entry during a
 * contest. OnEnable opens on the daily tab, and OnDisable undoes its setup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.UI;

public class MenuHighScoresUI : UIScreen
{
    /// <summary>
    /// True when the local username matched one of the rows just filled. Update uses it to decide
    /// what row user10 shows.
    /// </summary>
    bool isPlayerinTop10;
    private bool isProcess;
    CustomScores contentScores;
    private GameObject prizeMessage;
    private GameObject highscore;
    private enum ScoresType { NONE, DAILY, ALLTIME };
    /// <summary>
    /// The tab whose reply should be drawn, checked by OnReceiveDaily and OnReceiveAllTime.
    /// </summary>
    private ScoresType scoreType;
    public override void Awake()
    {
        base.Awake();
        // The scores component is looked up under the screen manager, not under this screen.
        contentScores = UIScreenManager.Instance.transform.GetComponentInChildren<CustomScores>();
    }
    public override void OnValueChange(Toggle t, bool val) 
    { 
        if (!val)
            return;

        switch (t.name) 
        {
            case "DAILY":
                // The rows are blanked first so entries from the previous tab don't show while
                // waiting for the reply.
                FillDailyDetails(true);
                scoreType = ScoresType.DAILY;
                contentScores.GetDailyTimeScore(OnReceiveDaily);
                contentScores.GetPlayerDailyScore();

                break;

            case "AllTime":
                FillDetails(true);
                scoreType = ScoresType.ALLTIME;
                contentScores.GetAllTimeScore(OnReceiveAllTime);
                contentScores.GetPlayerWeeklyScore();

                break;
        }
    }

    public override void OnClick(Button button)
    {
        base.OnClick(button);
        
        switch (button.name)
        {
            case "Back":
                this.gameObject.SetActive(false);
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.MainMenu, true);

                break;
        }
    }


    void FillDailyDetails(bool bClearValues)
    {
        isPlayerinTop10 = false;
        // Covers eleven rows, user0 to user10, and skips any that is missing. Row user10 is also
        // rewritten every frame by Update.
        for (int i = 0; i < 11; i++)
        {
            GameObject userObj = GlobalHelper.FindChildGameObject(transform, "user" + i);
            if (userObj != null)
            {
                Text txtName = GlobalHelper.FindChildGameObject(userObj.transform, "Item0").GetComponent<Text>();
                Text txtScore = GlobalHelper.FindChildGameObject(userObj.transform, "Item1").GetComponent<Text>();
                Text txtRank = GlobalHelper.FindChildGameObject(userObj.transform, "RANK").GetComponent<Text>();

                // Blanks the row when asked to, or when no entry exists for it. With 4 daily
                // users, rows user4 to user10 are blanked.
                if (bClearValues || contentScores.DailyUsers.Count <= i)
                {
                    txtName.text = string.Empty;
                    txtScore.text = string.Empty;
                    txtRank.text = string.Empty;
                }
                else
                {
                    // The player's entry is drawn in red and others reset to white, because rows
                    // are reused across fills.
                    if (contentScores.DailyUsers[i].username.Equals(contentScores.Username))
                    {
                        txtName.color = Color.red;
                        txtScore.color = Color.red;
                        isPlayerinTop10 = true;
                    }
                    else
                    {
                        txtName.color = Color.white;
                        txtScore.color = Color.white;
                    }
                    txtName.text = contentScores.DailyUsers[i].username;
                    txtScore.text = contentScores.DailyUsers[i].score.ToString();
                    txtRank.text = contentScores.DailyUsers[i].rank.ToString();

                }
            }
            else
            {

            }
        }
    }

    /// <summary>
    /// Same as FillDailyDetails, but reads the all-time Users list.
    /// </summary>
    void FillDetails(bool bClearValues)
    {
        isPlayerinTop10 = false;

        for (int i = 0; i < 11; i++)
        {
            GameObject userObj = GlobalHelper.FindChildGameObject(transform, "user" + i);
            if (userObj != null)
            {
                Text txtName = GlobalHelper.FindChildGameObject(userObj.transform, "Item0").GetComponent<Text>();
                Text txtScore = GlobalHelper.FindChildGameObject(userObj.transform, "Item1").GetComponent<Text>();
                Text txtRank = GlobalHelper.FindChildGameObject(userObj.transform, "RANK").GetComponent<Text>();

                if (bClearValues || contentScores.Users.Count <= i)
                {
                    txtName.text = string.Empty;
                    txtScore.text = string.Empty;
                    txtRank.text = string.Empty;
                }
                else
                {
                    if (contentScores.Users[i].username.Equals(contentScores.Username))
                    {
                        txtName.color = Color.red;
                        txtScore.color = Color.red;
                        isPlayerinTop10 = true;
                    }
                    else
                    {
                        txtName.color = Color.white;
                        txtScore.color = Color.white;
                    }

                    txtName.text = contentScores.Users[i].username;
                    txtScore.text = contentScores.Users[i].score.ToString();
                    txtRank.text = contentScores.Users[i].rank.ToString();

                }
            }
            else
            {

            }
        }
    }

    private void Update()
    {
        // If the player was among the filled rows, user10 is cleared. Otherwise, during a contest,
        // it shows the player's own name, score and rank in red.
        if (isPlayerinTop10)
        {
            GameObject userObj = GlobalHelper.FindChildGameObject(transform, "user" + 10);
            Text txtName = GlobalHelper.FindChildGameObject(userObj.transform, "Item0").GetComponent<Text>();
            Text txtScore = GlobalHelper.FindChildGameObject(userObj.transform, "Item1").GetComponent<Text>();
            Text txtRank = GlobalHelper.FindChildGameObject(userObj.transform, "RANK").GetComponent<Text>();
            txtName.text = string.Empty;
            txtScore.text = string.Empty;
            txtRank.text = string.Empty;

        }
        else
        {
			if (GameManager.Instance.isInContest)
			{
				GameObject userObj = GlobalHelper.FindChildGameObject(transform, "user" + 10);
				Text txtName = GlobalHelper.FindChildGameObject(userObj.transform, "Item0").GetComponent<Text>();
				Text txtScore = GlobalHelper.FindChildGameObject(userObj.transform, "Item1").GetComponent<Text>();
				Text txtRank = GlobalHelper.FindChildGameObject(userObj.transform, "RANK").GetComponent<Text>();
				txtName.color = Color.red;
				txtScore.color = Color.red;
				txtRank.color = Color.red;
				txtName.text = contentScores.Username;
				txtScore.text = contentScores.Score.ToString();
				txtRank.text = contentScores.Rank.ToString();
			}
        }

    }


    void OnReceiveAllTime(bool bSuccess)
    {
        if (bSuccess)
        {
            // A reply for a tab that is no longer selected is dropped, so it can't overwrite the
            // current tab's rows.
            if (scoreType == ScoresType.ALLTIME)
            {
                FillDetails(false);
            }
        }
        else
        {
        }
    }

    void OnReceiveDaily(bool bSuccess)
    {
        if (bSuccess)
        {
            if (scoreType == ScoresType.DAILY)
            {
                FillDailyDetails(false);
            }
        }
        else
        {
        }
    }
    void OnEnable()
    {
        // The screen opens on the daily tab each time it is enabled.
        FillDailyDetails(true);
        scoreType = ScoresType.DAILY;
        contentScores.GetPlayerDailyScore();
        contentScores.GetDailyTimeScore(OnReceiveDaily);
        // Escape does the same as the Back button.
        onEscape = delegate
        {
            this.gameObject.SetActive(false);
            UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.MainMenu, true);
        };

        // Sets the toggle states to match the daily tab chosen above.
        GlobalHelper.FindChildGameObject(transform, "DAILY").GetComponent<Toggle>().isOn = true;
		GlobalHelper.FindChildGameObject(transform, "AllTime").GetComponent<Toggle>().isOn = false;

    }



    void OnDisable()
    {
        // Pairs with OnEnable: calls ResetCallbacks on the shared scores component and removes the
        // escape handler.
        contentScores.ResetCallbacks();
        onEscape = null;
    }

}
