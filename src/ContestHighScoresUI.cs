/*
 * Shows a contest leaderboard with a daily tab and an all-time tab, written into eleven fixed rows
 * named user0 to user10. Enabling the screen or switching on a tab clears the rows, records the
 * tab in scoreType and asks InGameManager's ContestScores for that list, passing one of the
 * receive callbacks. A callback refills the rows only if scoreType still names the tab that made
 * the request, so a reply for a tab the player has since left is dropped. OnDisable calls
 * ResetCallbacks and removes the escape handler.
 */
using UnityEngine;
using Privador.UI;
using UnityEngine.UI;
using UnityEngine.Events;

public class ContestHighScoresUI : UIScreen
{
    private bool isProcess;

    private enum ScoresType
    {
        NONE,
        DAILY,
        ALLTIME
    }

    /// <summary>
    /// Holds the tab most recently requested. The receive callbacks compare against it before they
    /// write any rows.
    /// </summary>
    private ScoresType scoreType;

    public override void Awake()
    {
        base.Awake();

    }

    public override void OnValueChange(Toggle t, bool val)
    {
        // A toggle being switched off also raises this with false, so only the toggle being
        // switched on starts a load.
        if (!val)
            return;

        // Cases match GameObject names, so "DAILY" and "AllTime" must equal the names in the
        // hierarchy, which OnEnable also looks up.
        switch(t.name)
        {
            case "DAILY":
                // Blanks the rows first, so the other tab's names do not stay on screen while the
                // request is pending.
                FillDailyDetails(true);
                // Set before the request so that OnReceiveDaily's check passes when the reply
                // comes back.
                scoreType = ScoresType.DAILY;
                InGameManager.Instance.ContestScores.GetDailyTimeScore(OnReceiveDaily);
                break;
            case "AllTime":
                FillDetails(true);
                scoreType = ScoresType.ALLTIME;
                InGameManager.Instance.ContestScores.GetAllTimeScore(OnReceiveAllTime);
                break;
        }
    }

    public override void OnClick(Button button)
    {
       base.OnClick(button);

        switch (button.name)
        {
            case "Back":
                // Back always returns to the GameOver screen.
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.GameOver, true);
                break;
        }
    }

    void FillDailyDetails(bool bClearValues)
    {
        // Eleven rows, user0 to user10. A missing row is logged and the loop moves on to the next
        // index.
        for (int nIndex=0;nIndex<11;nIndex++)
        {
            GameObject scoords = GlobalHelper.FindChildGameObject(transform, "user"+nIndex, true);

            if (scoords != null)
            {
                Text name = GlobalHelper.FindChildGameObject(scoords.transform, "Item0", true).GetComponent<Text>();
                Text score = GlobalHelper.FindChildGameObject(scoords.transform, "Item1", true).GetComponent<Text>();
                Text rank = GlobalHelper.FindChildGameObject(scoords.transform, "RANK", true).GetComponent<Text>();

                // Rows past the end of the list are blanked. For example, with 7 daily users, rows
                // user7 to user10 are cleared and rows 0 to 6 are filled.
                if (bClearValues || InGameManager.Instance.ContestScores.DailyUsers.Count <= nIndex)
                {
                    name.text = string.Empty;
                    score.text = string.Empty;
                    rank.text = string.Empty;
                }
                else
                {
                    // The player's own entry is drawn in red and all other entries in white. The
                    // colour is set on every fill because rows are reused across tabs. The rank
                    // text is never recoloured.
                    if (InGameManager.Instance.ContestScores.DailyUsers[nIndex].username.Equals(InGameManager.Instance.ContestScores.Username))
                    {
                        name.color = Color.red;
                        score.color = Color.red;
                    }
                    else
                    {
                        name.color = Color.white;
                        score.color = Color.white;
                    }

                    name.text = InGameManager.Instance.ContestScores.DailyUsers[nIndex].username;
                    score.text = InGameManager.Instance.ContestScores.DailyUsers[nIndex].score.ToString();
                    rank.text = InGameManager.Instance.ContestScores.DailyUsers[nIndex].rank.ToString();
                }
            }
            else
            {
                DebugHelper.LogError("Layout parent not found !!!");
            }
        }
    }

    /// <summary>
    /// Works the same way as FillDailyDetails but reads the all-time Users list.
    /// </summary>
    void FillDetails(bool bClearValues)
    {
        for (int nIndex = 0; nIndex < 11; nIndex++)
        {
            GameObject scoords = GlobalHelper.FindChildGameObject(transform, "user"+nIndex, true);

            if (scoords != null)
            {
                Text name = GlobalHelper.FindChildGameObject(scoords.transform, "Item0", true).GetComponent<Text>();
                Text score = GlobalHelper.FindChildGameObject(scoords.transform, "Item1", true).GetComponent<Text>();
                Text rank = GlobalHelper.FindChildGameObject(scoords.transform, "RANK", true).GetComponent<Text>();

                if (bClearValues || InGameManager.Instance.ContestScores.Users.Count <= nIndex)
                {
                    name.text = string.Empty;
                    score.text = string.Empty;
                    rank.text = string.Empty;
                }
                else
                {
                    if (InGameManager.Instance.ContestScores.Users[nIndex].username.Equals(InGameManager.Instance.ContestScores.Username))
                    {
                        name.color = Color.red;
                        score.color = Color.red;
                    }
                    else
                    {
                        name.color = Color.white;
                        score.color = Color.white;
                    }

                    name.text = InGameManager.Instance.ContestScores.Users[nIndex].username;
                    score.text = InGameManager.Instance.ContestScores.Users[nIndex].score.ToString();
                    rank.text = InGameManager.Instance.ContestScores.Users[nIndex].rank.ToString();
                }
            }
            else
            {
                DebugHelper.LogError("Layout parent not found !!!");
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnReceiveAllTime(bool bSuccess)
    {
        if (bSuccess)
        {
            // If the player switched to the daily tab before this reply arrived, the reply is
            // ignored and the rows keep what the daily path wrote.
            if (scoreType == ScoresType.ALLTIME)
            {
                FillDetails(false);
            }
        }
        else
        {
            // On failure the rows stay blank, as the tab switch left them.
            DebugHelper.Log("Failed To get scores");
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
            DebugHelper.Log("Failed To get scores");
        }
    }

    /// <summary>
    /// Every activation starts on the daily tab, whichever tab was open before.
    /// </summary>
    void OnEnable()
    {
        FillDailyDetails(true);
        scoreType = ScoresType.DAILY;
        InGameManager.Instance.ContestScores.GetDailyTimeScore(OnReceiveDaily);

        // Escape toggles the exit popup on and off.
        onEscape = () =>
        {
            DefaultUI.Instance.EnableExitPopUp(!DefaultUI.Instance.isExitPopupActive());
        };

        GameObject daily = GlobalHelper.FindChildGameObject(transform, "DAILY", true);
        // Sets the toggles to match the daily data just requested, so the highlighted tab agrees
        // with the rows.
        daily.GetComponent<Toggle>().isOn = true;

        GameObject allTime = GlobalHelper.FindChildGameObject(transform, "AllTime", true);
        allTime.GetComponent<Toggle>().isOn = false;
    }

    void OnDisable()
    {
        // Paired with the requests made in OnEnable and OnValueChange.
        InGameManager.Instance.ContestScores.ResetCallbacks();
        onEscape = null;
    }

}
