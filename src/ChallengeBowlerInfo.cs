/*
 * Bowler briefing screen: on start it shows the active bowler's name when both the label and the
 * session manager exist, and its Next button hands control to the in-game flow for the next
 * screen.
 */
using UnityEngine;
using UnityEngine.UI;
using Privador.UI;
public class ChallengeBowlerInfo : UIScreen
{
    private Text _bowlerInfoTxt;

    public override void Awake()
    {
        base.Awake();
        _bowlerInfoTxt = GlobalHelper.FindChildGameObject(transform, "Data", true).GetComponentInChildren<Text>();
    }

    void Start()
    {
        if (_bowlerInfoTxt && SessionManager.Instance)
            _bowlerInfoTxt.text = DataManager.Instance.GetPlayerName(SessionManager.Instance.ActiveBowlerID);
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
                InGameManager.Instance.ShowNextInGameScreen();
                break;
        }
    }


}
