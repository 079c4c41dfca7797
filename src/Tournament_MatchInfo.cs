/*
 * Draws the World Cup bracket for the current stage into a fixed array of slots. The code uses
 * slots 0–7 for quarterfinal teams, 8–11 for semifinal teams and 12–13 for the final pair. Each
 * slot has a TeamName_A or TeamName_B label and a matching image. Team names come from the
 * WorldCup singleton's Leauges, Quarters and Semifinals data. A team that appears in the next
 * round's list gets the spriteon image on its slot, marking it as advanced. The table is rebuilt
 * each time the screen is enabled, and "Next" either continues the World Cup or ends it for the
 * user.
 */
using System;
using UnityEngine;
using Privador.UI;
using Privador.GameConsts;
using System.Collections.Generic;
using UnityEngine.UI;
using Privador;
using Privador.GameConsts.Enums;
using Privador.UI.UIEnums;

public class Tournament_MatchInfo : UIScreen
{
    /// <summary>
    /// Bracket slots in layout order; the indexes used below rely on this order (quarters, then
    /// semis from 8, final at 12 and 13).
    /// </summary>
    public GameObject[] TeamMatchesinTournament;
    /// <summary>
    /// Used only for Contains checks: teams that reached the next round after the quarters.
    /// </summary>
    private List<Nation> _quaterteams = new List<Nation>();
    /// <summary>
    /// Used only for Contains checks against semifinal slots during the finals stage.
    /// </summary>
    private List<Nation> _semisTeams = new List<Nation>();

    /// <summary>
    /// Image assigned to a slot whose team moved on to the next round.
    /// </summary>
    public Sprite spriteon;
    public Tournament_MatchInfo()
    {


    }

    public override void Awake()
    {
        base.Awake();
    }


    void OnEnable()
    {
        UpdateTournamentTable();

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

            // If the user's team is still in the World Cup the level restarts for the next match;
            // otherwise the game-over screen opens with the knockout result type.
            case ("Next"):
                {
                    if (WorldCup.Instance.IsUserInWorldCup())
                        SingleTon<GameManager>.Instance.RestartLevel();
                    else
                       {
                        InGameManager.Instance.GameCompleteType = GameCompleteType.TournamentKnockOut;
                        UIScreenManager.Instance.GoToScreen(UIScreenID.GameOver, true);
                         }
                  break;
                }
            case ("Settings"):
                {
                    UIScreenManager.Instance.GoToScreen(UIScreenID.Options,true);
                    break;
                }
        }
    }

    void UpdateTournamentTable()
    {
        
       
        if (TeamMatchesinTournament != null)
        {
            // Quarters stage: each pairing i fills slot 2i with teamA and slot 2i+1 with teamB,
            // e.g. pairing 2 goes to slots 4 and 5.
            if (WorldCup.Instance.CurrentState == WorldCup.Stage.Quarters)
            {
                for (int i = 0; i < WorldCup.Instance.Leauges.Count; i++)
                {
                    WorldCup.League matchInfo = WorldCup.Instance.Leauges[i];

                    GlobalHelper.FindChildGameObject(TeamMatchesinTournament[i * 2].transform, "TeamName_A", true).GetComponent<Text>().text = matchInfo.teamA.ToString();
                    GlobalHelper.FindChildGameObject(TeamMatchesinTournament[i * 2 + 1].transform, "TeamName_B", true).GetComponent<Text>().text = matchInfo.teamB.ToString();


                }

            }
            else if (WorldCup.Instance.CurrentState == WorldCup.Stage.SemiFinals)
            {

                // Semifinal stage: quarterfinal teams fill slots 0 upward, even indexes in
                // TeamName_A and odd ones in TeamName_B, so Quarters[3] lands in slot 3's B label.
                if (WorldCup.Instance.Quarters != null)
                {
                    for (int i = 0; i < WorldCup.Instance.Quarters.Length; i++)
                    {
                        // Adds every current pairing's teams to _quaterteams; repeating this on
                        // each outer pass only adds duplicates, which Contains ignores.
                        for (int j = 0; j < WorldCup.Instance.Leauges.Count; j++)
                        {
                            WorldCup.League matchInfo = WorldCup.Instance.Leauges[j];

                            
                            _quaterteams.Add (matchInfo.teamA);
                            _quaterteams.Add(matchInfo.teamB);
                        }
                        
                            if (i % 2 == 0)
                            {
                                GlobalHelper.FindChildGameObject(TeamMatchesinTournament[i].transform, "TeamName_A", true).GetComponent<Text>().text = WorldCup.Instance.Quarters[i].ToString();
                            // A quarterfinal team found among the current pairings reached the
                            // semis, so its slot image is marked.
                            if (_quaterteams.Contains(WorldCup.Instance.Quarters[i]))
                            {
                                GlobalHelper.FindChildGameObject(TeamMatchesinTournament[i].transform, "TeamA_Image", true).GetComponentInChildren<Image>().sprite = spriteon;
                            }

                        }
                        else
                        
                            {
                                GlobalHelper.FindChildGameObject(TeamMatchesinTournament[i].transform, "TeamName_B", true).GetComponent<Text>().text = WorldCup.Instance.Quarters[i].ToString();
                            if (_quaterteams.Contains(WorldCup.Instance.Quarters[i]))
                            {
                                GlobalHelper.FindChildGameObject(TeamMatchesinTournament[i].transform, "TeamB_Image", true).GetComponentInChildren<Image>().sprite = spriteon;
                            }

                        }
                        
                        

                    }

                    // Current semifinal pairings go into slots 8 + 2j and 8 + 2j + 1, e.g. pairing
                    // 1 fills slots 10 and 11.
                    for (int j = 0; j < WorldCup.Instance.Leauges.Count; j++)
                    {
                        WorldCup.League matchInfo = WorldCup.Instance.Leauges[j];

                        GlobalHelper.FindChildGameObject(TeamMatchesinTournament[8 + j * 2].transform, "TeamName_A", true).GetComponent<Text>().text = matchInfo.teamA.ToString();
                        GlobalHelper.FindChildGameObject(TeamMatchesinTournament[8 + (j * 2 + 1)].transform, "TeamName_B", true).GetComponent<Text>().text = matchInfo.teamB.ToString();
                        
                       
                        
                    }
                }

            }
            else if (WorldCup.Instance.CurrentState == WorldCup.Stage.Finals)
            {


                // Finals stage: semifinal teams are the ones that advanced from the quarters, and
                // the current pairings hold the finalists, used to mark the semifinal slots.
                for (int i = 0; i < WorldCup.Instance.Semifinals.Length; i++)
                {
                    _quaterteams.Add(WorldCup.Instance.Semifinals[i]);
                }

                for (int j = 0; j < WorldCup.Instance.Leauges.Count; j++)
                {
                    WorldCup.League matchInfo = WorldCup.Instance.Leauges[j];


                    _semisTeams.Add(matchInfo.teamA);
                    _semisTeams.Add(matchInfo.teamB);
                }


                if (WorldCup.Instance.Quarters != null)
                {
                    for (int i = 0; i < WorldCup.Instance.Quarters.Length; i++)
                    {

                        if (i % 2 == 0)
                        {
                            GlobalHelper.FindChildGameObject(TeamMatchesinTournament[i].transform, "TeamName_A", true).GetComponent<Text>().text = WorldCup.Instance.Quarters[i].ToString();
                            if (_quaterteams.Contains(WorldCup.Instance.Quarters[i]))
                            {
                                GlobalHelper.FindChildGameObject(TeamMatchesinTournament[i].transform, "TeamA_Image", true).GetComponentInChildren<Image>().sprite = spriteon;
                            }

                        }
                        else
                        {
                            GlobalHelper.FindChildGameObject(TeamMatchesinTournament[i].transform, "TeamName_B", true).GetComponent<Text>().text = WorldCup.Instance.Quarters[i].ToString();
                            if (_quaterteams.Contains(WorldCup.Instance.Quarters[i]))
                            {
                                GlobalHelper.FindChildGameObject(TeamMatchesinTournament[i].transform, "TeamB_Image", true).GetComponentInChildren<Image>().sprite = spriteon;
                            }
                        }
                        

                    }
                }
                // Semifinal teams fill slots 8 + i, with even i in the A label and odd i in the B
                // label, and are marked if they reached the final.
                if (WorldCup.Instance.Semifinals != null)
                {
                    for (int i = 0; i < WorldCup.Instance.Semifinals.Length; i++)
                    {
                        if (i % 2 == 0)
                        {
                            GlobalHelper.FindChildGameObject(TeamMatchesinTournament[8 + i].transform, "TeamName_A", true).GetComponent<Text>().text = WorldCup.Instance.Semifinals[i].ToString();
                            if (_semisTeams.Contains(WorldCup.Instance.Semifinals[i]))
                            {
                                GlobalHelper.FindChildGameObject(TeamMatchesinTournament[8 + i].transform, "TeamA_Image", true).GetComponentInChildren<Image>().sprite = spriteon;
                            }

                        }
                        else
                        {
                            GlobalHelper.FindChildGameObject(TeamMatchesinTournament[8 + i].transform, "TeamName_B", true).GetComponent<Text>().text = WorldCup.Instance.Semifinals[i].ToString();
                            if (_semisTeams.Contains(WorldCup.Instance.Semifinals[i]))
                            {
                                GlobalHelper.FindChildGameObject(TeamMatchesinTournament[8 + i].transform, "TeamB_Image", true).GetComponentInChildren<Image>().sprite = spriteon;
                            }

                        }
                        

                    }
                }

                     // Reads the first pairing as the final and writes its teams into slots 12 and
                     // 13.
                     WorldCup.League Info = WorldCup.Instance.Leauges[0];

                    GlobalHelper.FindChildGameObject(TeamMatchesinTournament[12].transform, "TeamName_A", true).GetComponent<Text>().text = Info.teamA.ToString();
                    GlobalHelper.FindChildGameObject(TeamMatchesinTournament[13].transform, "TeamName_B", true).GetComponent<Text>().text = Info.teamB.ToString();
               
            }
        }

	}
}
