/*
 * A match preview screen that, each time it is enabled, writes both teams' names and flags and
 * sets the title to "Finals" or "Match Center" by World Cup stage. While enabled, Escape toggles
 * the exit popup; Next moves on to the toss screen.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Privador;
using Privador.GameConsts;
using Privador.UI;
using MeldeLia;

public class MatchScreenUI : UIScreen
{
    GameObject _ResourceItem;
    static UnityEngine.Events.UnityAction acq;
    public override void Awake()
    {
        base.Awake();
        // The shared "Resources" object that supplies the flag sprites in ChangeTeamData.
        _ResourceItem = GameObject.Find("Resources");

    }
    private void OnEnable()
    {
        ChangeTeamData("Team_A1", GameManager.Instance.TeamA);
        ChangeTeamData("Team_B1", GameManager.Instance.TeamB);
        // Only the Finals stage changes the title; every other stage shows "Match Center".
        if (WorldCup.Instance.CurrentState == WorldCup.Stage.Finals)
        {
            GlobalHelper.FindChildGameObject(transform, "MatchCenter_Txt", true).GetComponent<Text>().text = "Finals";
        }
        else
        {
            GlobalHelper.FindChildGameObject(transform, "MatchCenter_Txt", true).GetComponent<Text>().text = "Match Center";
        }

        // Escape flips the exit popup between shown and hidden; OnDisable clears this so the
        // handler only works while the screen is active.
        onEscape = delegate 
        {
            DefaultUI.Instance.EnableExitPopUp(!DefaultUI.Instance.isExitPopupActive()); 
        };

    }

    void OnDisable()
    {
        onEscape = null;
    }
    public void ChangeTeamData(string objectname, GameConsts.Enums.Nation nation)
    {
        GameObject gameObject = GlobalHelper.FindChildGameObject(transform, objectname, true);
        // Only team A can be a custom team with a saved name; team B always shows its localized
        // nation name.
        if (nation == GameManager.Instance.TeamA)
        {
            if (nation == GameConsts.Enums.Nation.Custom)
            {
                string teamname = SaveManager.GetString("TeamNamePanel", string.Empty);
                // An empty saved name falls back to the localized nation name, upper-cased like
                // the custom name.
                if (teamname == null || teamname.Equals(string.Empty))
                {
                    gameObject.GetComponentInChildren<Text>().text = TextUtils.Get(nation.ToString()).ToUpper();
                }
                else
                {
                    gameObject.GetComponentInChildren<Text>().text = teamname.ToUpper();
                }
            }
            else
            {
                gameObject.GetComponentInChildren<Text>().text = TextUtils.Get(nation.ToString());
            }
        }
        else
        {
            gameObject.GetComponentInChildren<Text>().text = TextUtils.Get(nation.ToString());
        }

        if (nation != Enums.Nation.None)
        {
            if (_ResourceItem.GetComponent<ResourceItems>().TeamImages_Edge.Length > 0)
            {
                // Flags are offset by one, so the nation with enum value 1 uses the first sprite;
                // None gets no flag.
                GlobalHelper.FindChildGameObject(gameObject.transform, "Flag", true).GetComponentInChildren<Image>().sprite = _ResourceItem.GetComponent<ResourceItems>().TeamImages_Edge[(int)(nation) - 1];
            }
        }
    }




    public override void Update()
    {
        base.Update();
    }

    public override void OnClick(Button button)
    {
        base.OnClick(button);

        switch (button.name)
        {


            case "Next":
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Toss);
                break;

        }

    }
}
