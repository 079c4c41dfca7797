//--- Unity Engine ---
using UnityEngine;
using UnityEngine.UI;

//--- System ---
using System.Collections.Generic;

//--- Privador ---
using Privador;

/// <summary>
/// Debug screen for a WorldCup tournament: it fills a 12-row points table and a fixture list, and
/// its buttons start a tournament or record a win or loss for GameManager's TeamA.
/// </summary>
public class TourneTest : MonoBehaviour
{
    public WorldCup.TournamentType tournamentType = WorldCup.TournamentType.AsiaCup;
    Button continueBtn;
    Button nextGameBtn;
    Button newTourneBtn;
    Text statusText;

    Text[] teams;
    Text[] matches;

    void Start()
    {
        // Rows come from children named Team1 to Team12, so the two pool tables together must hold
        // at most 12 teams.
        teams = new Text[12];

        for (int i = 0; i < teams.Length; i++)
        {
            string teamName = "Team" + (i + 1).ToString();
            teams[i] = GlobalHelper.FindChildGameObject(transform, teamName, true).GetComponent<Text>();
        }

        newTourneBtn = GlobalHelper.FindChildGameObject(transform, "New Tournament", true).GetComponent<Button>();
        nextGameBtn = GlobalHelper.FindChildGameObject(transform, "NextMatch", true).GetComponent<Button>();
        statusText = GlobalHelper.FindChildGameObject(transform, "TextOpt", true).GetComponent<Text>();
        GameObject scoreTexts = GlobalHelper.FindChildGameObject(transform, "Matches", true);
        Button lostGameBtn = GlobalHelper.FindChildGameObject(transform, "Lost", true).GetComponent<Button>();

        // Every Text under "Matches", in hierarchy order; row i shows fixture i.
        matches = scoreTexts.transform.GetComponentsInChildren<Text>();

        // OnClick matches on the GameObject name, so these objects' names must equal the case
        // labels.
        newTourneBtn.onClick.AddListener(delegate { OnClick(newTourneBtn); });
        nextGameBtn.onClick.AddListener(delegate { OnClick(nextGameBtn); });
        lostGameBtn.onClick.AddListener(delegate { OnClick(lostGameBtn); });
        RefreshPointsTable();
    }

    /// <summary>
    /// Clears every row, then shows fixture i as "winner Won loser" when a result exists at index
    /// i, else as "teamA VS teamB". Fixtures beyond the number of rows are not shown.
    /// </summary>
    void RefreshMatches()
    {
        for (int i = 0; i < matches.Length; i++)
        {
            matches[i].text = string.Empty;
        }

        for (int i = 0; i < WorldCup.Instance.Leauges.Count; i++)
        {
            if (i < matches.Length)
            {
                if (i < WorldCup.Instance.Results.Count)
                {
                    matches[i].text = WorldCup.Instance.Results[i].WinnerTeam.team.ToString() + " Won " + WorldCup.Instance.Results[i].LooserTeam.team.ToString();
                }
                else
                {
                    matches[i].text = WorldCup.Instance.Leauges[i].teamA + " VS " +  WorldCup.Instance.Leauges[i].teamB;
                }
            }
        }
    }
    /// <summary>
    /// Writes pool A then pool B into consecutive rows, yellow for teams in WinningTeams and white
    /// otherwise. It then calls ContinueTournament before reading CurrentState, so the status and
    /// fixtures show the state after that call, including in Start.
    /// </summary>
    void RefreshPointsTable()
    {

        int matchIndex = 0;

        foreach (KeyValuePair<GameConsts.Enums.Nation, WorldCup.TeamStats> kvp in WorldCup.Instance.PoolATable)
        {
            WorldCup.TeamStats teamStat = kvp.Value;

            string teamName = kvp.Key.ToString();
            teamName = teamName.ToUpper();
            // Pool A names are cut to 4 upper-case letters and pool B to 5, e.g. "INDIA" becomes
            // "INDI" in pool A. Then come played, won, lost, tied, points and the average to three
            // decimals, e.g. 1.25 as "1.250".
            string tableData = teamName.Substring(0, 4) + "          " + teamStat.matchesPlayed + "          " + teamStat.matchesWon + "          " + teamStat.matchesLost + "          " + teamStat.matchesTie + "          " + teamStat.points + "          " + teamStat.average.ToString("0.000");
            teams[matchIndex].text = tableData;

            if (WorldCup.Instance.WinningTeams.Contains(kvp.Key))
            {
                // The post-increment moves to the next row after colouring this one.
                teams[matchIndex++].color = Color.yellow;
            }
            else
            {
                teams[matchIndex++].color = Color.white;
            }
        }

        foreach (KeyValuePair<GameConsts.Enums.Nation, WorldCup.TeamStats> kvp in WorldCup.Instance.PoolBTable)
        {
            WorldCup.TeamStats teamStat = kvp.Value;

            string teamName = kvp.Key.ToString();
            teamName = teamName.ToUpper();
            string tableData = teamName.Substring(0, 5) + "          " + teamStat.matchesPlayed + "          " + teamStat.matchesWon + "          " + teamStat.matchesLost + "          " + teamStat.matchesTie + "          " + teamStat.points + "          " + teamStat.average.ToString("0.000");
            teams[matchIndex].text = tableData;

            if (WorldCup.Instance.WinningTeams.Contains(kvp.Key))
            {
                teams[matchIndex++].color = Color.yellow;
            }
            else
            {
                teams[matchIndex++].color = Color.white;
            }
        }

        WorldCup.Instance.ContinueTournament();

        // Shows the state followed by GameManager's current TeamA and TeamB.
        statusText.text = WorldCup.Instance.CurrentState + " [ " + GameManager.Instance.TeamA + " VS " + GameManager.Instance.TeamB + " ]";

        RefreshMatches();
    }

    void OnClick(Button b)
    {
        switch (b.name)
        {
            case "Continue":
                WorldCup.Instance.ContinueTournament();
                break;

            case "New Tournament":
                // The static tournament type must be set before StartTournament reads it.
                WorldCup.currentTournament = tournamentType;
                WorldCup.Instance.StartTournament(GameConsts.Enums.Nation.Custom, 1);
                RefreshPointsTable();

                break;

            case "NextMatch":

                // Records TeamA as winner with fixed figures and TeamB as loser with random ones
                // (50–89, 5–9 and 20–29, since integer Range excludes the top), then refreshes;
                // nothing happens once the tournament is complete.
                if (WorldCup.Instance.CurrentState != WorldCup.TournamentStates.TOURNAMENT_COMPLETED)
                {
                    WorldCup.MatchResult r = new WorldCup.MatchResult();
                    r.SetWinnerDetails(GameManager.Instance.TeamA, 100, 2, 30, false);
                    r.SetLooserDetails(GameManager.Instance.TeamB, Random.Range(50, 90), Random.Range(5, 10), Random.Range(20, 30), true);

                    WorldCup.Instance.OnMatchComplete(r);
                    RefreshPointsTable();
                }
                break;

            case "Lost":
                // Same as NextMatch with the teams swapped, so TeamA loses.
                if (WorldCup.Instance.CurrentState != WorldCup.TournamentStates.TOURNAMENT_COMPLETED)
                {
                    WorldCup.MatchResult r = new WorldCup.MatchResult();
                    r.SetWinnerDetails(GameManager.Instance.TeamB, 100, 2, 30, false);
                    r.SetLooserDetails(GameManager.Instance.TeamA, Random.Range(50, 90), Random.Range(5, 10), Random.Range(20, 30), true);

                    WorldCup.Instance.OnMatchComplete(r);
                    RefreshPointsTable();
                }
                break;
        }
    }

    void Update()
    {
    }
}
