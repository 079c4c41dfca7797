/*
 * Semi-finals screen: each time it is enabled it sets four flag images from the two WorldCup
 * leagues, with Flag_1 and Flag_2 taking teamA and teamB of league 0, and Flag_3 and Flag_4 those
 * of league 1. While enabled, escape toggles the exit popup, and OnDisable removes that handler.
 * Next goes to the tournament match center.
 */
using Privador.GameConsts;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Privador.UI;

public class SemiFinalsDisplay : UIScreen 
{
    GameObject _ResourceItem;

    public override void Awake()
    {
        base.Awake();
        _ResourceItem = GameObject.Find("Resources");
    }

    void OnEnable()
    {
        ChangeTeamData("Flag_1", 0, true);
        ChangeTeamData("Flag_2", 0, false);
        ChangeTeamData("Flag_3", 1, true);
        ChangeTeamData("Flag_4", 1, false);
        onEscape = new UnityAction(() => { DefaultUI.Instance.EnableExitPopUp(!DefaultUI.Instance.isExitPopupActive());});
    }

    void OnDisable()
    {
        onEscape = null;
    }

    /// <summary>
    /// Does nothing unless the WorldCup stage is SemiFinals; userteam picks teamA when true and
    /// teamB when false. A nation of None or an empty image array leaves the flag's current sprite.
    /// </summary>
    public void ChangeTeamData(string objectname,int id,bool userteam)
    {
        if (WorldCup.Instance.CurrentState == WorldCup.Stage.SemiFinals)
        {
            WorldCup.League item = WorldCup.Instance.Leauges[id];
            if (userteam)
            {
                // A nation indexes TeamImages_Edge at one below its enum value, so a nation whose
                // value is 3 takes element 2.
                if (item.teamA != Enums.Nation.None && _ResourceItem.GetComponent<ResourceItems>().TeamImages_Edge.Length > 0)
                    GlobalHelper.FindChildGameObject(base.transform, objectname, true).GetComponent<Image>().sprite =  _ResourceItem.GetComponent<ResourceItems>().TeamImages_Edge[(int)item.teamA - 1];
            }
            else
            if (item.teamB != Enums.Nation.None && _ResourceItem.GetComponent<ResourceItems>().TeamImages_Edge.Length > 0)
                GlobalHelper.FindChildGameObject(base.transform, objectname, true).GetComponent<Image>().sprite = _ResourceItem.GetComponent<ResourceItems>().TeamImages_Edge[(int)item.teamB - 1];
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
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Tournaments_MatchCenter);
                break;
        }
    }
}
