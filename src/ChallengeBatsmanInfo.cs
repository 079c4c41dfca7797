/*
 * Batsman briefing screen for a challenge: its Next button opens the bowler briefing screen, and
 * every other click is left to the base screen.
 */
using UnityEngine;
using UnityEngine.UI;
using Privador.UI;
public class ChallengeBatsmanInfo : UIScreen
{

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
        switch (button.name)
        {
            case "Next":
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.ChallengeBowlerInfo,true);                
                break;
        }
    }


}
