/*
 * Points-table screen for the World Cup pools. On enable it fills pool A and pool B rows from the
 * WorldCup pool dictionaries. Pool B, its heading and the grouped header are shown only for
 * WorldCup and WorldT20Cup tournaments. It then chooses between the Back and Next buttons and the
 * Escape action. That choice depends on whether the screen was opened from the main menu and
 * whether a match result is waiting.
 */
using System;
using UnityEngine;
using Privador.UI;
using Privador.GameConsts;
using System.Collections.Generic;
using UnityEngine.UI;
using Privador;
using Privador.GameConsts.Enums;
using System.Linq;
using Privador.UI.UIEnums;
using UnityEngine.Events;

public class Tournament_PointsTableUI : UIScreen
{
    /// <summary>
    /// When true, only Back is shown; OnEnable then leaves onEscape as it is.
    /// </summary>
    public bool IsMainMenu;


    void OnEnable()
    {

        GlobalHelper.FindChildGameObject(transform, "PoolB", true).SetActive(WorldCup.currentTournament == WorldCup.TournamentType.WorldCup || WorldCup.currentTournament == WorldCup.TournamentType.WorldT20Cup);
        UpdateTeamInfo("PoolA_PointsInfo_", WorldCup.Instance.PoolATable);
        UpdateTeamInfo("PoolB_PointsInfo_", WorldCup.Instance.PoolBTable);



        if (IsMainMenu)
        {
            GlobalHelper.FindChildGameObject(transform, "Back", true).gameObject.SetActive(true);
            GlobalHelper.FindChildGameObject(transform, "Next", true).gameObject.SetActive(false);
        }

        if (!IsMainMenu)
        {
            // With no pending match result the screen acts as a viewer: Back and Escape return to
            // the previous screen. With a result pending, only Next is shown and Escape toggles
            // the exit popup.
            if (InGameManager.Instance.worldCupMatchResult == null)
            {
                GlobalHelper.FindChildGameObject(transform, "Back", true).gameObject.SetActive(true);
                GlobalHelper.FindChildGameObject(transform, "Next", true).gameObject.SetActive(false);

                onEscape = delegate { UIScreenManager.Instance.GoBack(); };
            }
            else
            {
                GlobalHelper.FindChildGameObject(transform, "Back", true).gameObject.SetActive(false);
                GlobalHelper.FindChildGameObject(transform, "Next", true).gameObject.SetActive(true);

                onEscape = delegate { DefaultUI.Instance.EnableExitPopUp(!DefaultUI.Instance.isExitPopupActive()); };
                
            }
        }

        GlobalHelper.FindChildGameObject(transform, "PoolAText", true).gameObject.SetActive(WorldCup.currentTournament == WorldCup.TournamentType.WorldCup || WorldCup.currentTournament == WorldCup.TournamentType.WorldT20Cup);

       

        if (WorldCup.currentTournament == WorldCup.TournamentType.WorldCup || WorldCup.currentTournament == WorldCup.TournamentType.WorldT20Cup)
        {
            GlobalHelper.FindChildGameObject(transform, "Header_NoGroups", true).gameObject.SetActive(false);
            GlobalHelper.FindChildGameObject(transform, "Header_Groups", true).gameObject.SetActive(true);
        }
        else
        {
            GlobalHelper.FindChildGameObject(transform, "Header_NoGroups", true).gameObject.SetActive(true);
            GlobalHelper.FindChildGameObject(transform, "Header_Groups", true).gameObject.SetActive(false);
        }

    }



    void OnDisable()
    {
        onEscape = null;
    }

    public override void Awake()
    {
        base.Awake();

        
    }

    public override void Update()
    {
        base.Update();
    }
    public override void OnClick(Button button)
    {
        base.OnClick(button);
        string uiName = button.name;

        switch (uiName)
        {

            // Asks InGameManager to check for the end of the tournament, but only when a match
            // result is stored.
            case ("Next"):
                {
                    if (InGameManager.Instance.worldCupMatchResult != null)
                    {
                        InGameManager.Instance.CheckTournamentEnd();
                    }
                }
                break;

            case "Settings":
                UIScreenManager.Instance.GoToScreen(UIScreenID.Options, true);
                break;

            


        }
       

    }

    /// <summary>
    /// Fills rows named objectname + 1, 2, … (e.g. "PoolA_PointsInfo_1"). All existing rows are
    /// hidden first, then one row is shown per pool entry. Row order follows the dictionary's
    /// enumeration order through ElementAt.
    /// </summary>
    public void UpdateTeamInfo(string objectname,Dictionary<Nation, WorldCup.TeamStats> PoolTable)
    {
        // Hides at most 10 rows and stops at the first missing name, so a pool layout with fewer
        // rows ends the loop early.
        for (int i = 0; i < 10; i++)
        {
            string heirarchy = objectname + (i + 1);
            GameObject teamRow = GlobalHelper.FindChildGameObject(transform, heirarchy, true);
            if(teamRow != null)
            {
                teamRow.SetActive(false);
            }
            else
            {
                break;
            }
        }
        for (int index = 0; index < PoolTable.Count; index++)
        {



            string heirarchy = objectname + (index + 1);
            GameObject teamRow = GlobalHelper.FindChildGameObject(transform, heirarchy, true);
            if (teamRow != null)
            {
                teamRow.SetActive(true);
            }
            // Stops filling once no row exists for the next index; extra teams beyond the layout's
            // rows are not shown.
            if (teamRow == null)
            {
                return;
            }

            teamRow.SetActive(index < PoolTable.Count);


            if (index >= PoolTable.Count)
                continue;

            KeyValuePair<Nation, WorldCup.TeamStats> team = PoolTable.ElementAt(index);

            // Text children are read by position. Index 0 is not written; 1 is the team name; 2–6
            // are played, won, lost, tied and points; 7 is the average.
            Text[] pointTxt = teamRow.GetComponentsInChildren<Text>();
            pointTxt[1].text = SingleTon<GameManager>.Instance.GetTeamDisplayName(team.Key);

            ResourceItems images = FindObjectOfType<ResourceItems>();
            // Flag is found beside the team-name label, under its parent. The sprite is element
            // (int)team.Key - 1, so the nation with value 1 uses element 0.
            GlobalHelper.FindChildGameObject(pointTxt[1].transform.parent, "Flag", true).GetComponent<Image>().sprite = images.TeamImages_Edge[(int)team.Key - 1];
            
            pointTxt[2].text = team.Value.matchesPlayed.ToString().ToUpper();

            pointTxt[3].text = team.Value.matchesWon.ToString().ToUpper();
            pointTxt[4].text = team.Value.matchesLost.ToString().ToUpper();
            pointTxt[5].text = team.Value.matchesTie.ToString().ToUpper();
            pointTxt[6].text = team.Value.points.ToString().ToUpper();
            // Average is shown with two decimals, e.g. 1.5 becomes "1.50".
            pointTxt[7].text = team.Value.average.ToString("F2").ToUpper();
       
        }
    }
}
