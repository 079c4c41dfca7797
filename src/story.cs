/*
 * Screen whose only action is the Settings button, which opens the options screen; Awake and
 * Update just run the base screen behaviour.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.GameConsts;
using Privador.UI;
using Privador.UI.UIEnums;

public class story : UIScreen
{

    public override void Awake()
    {
        base.Awake();
    }

    // Update is called once per frame
    public override void Update()
    {
        base.Update();
    }

    public override void OnClick(Button button)
    {
        base.OnClick(button);
        switch (button.name)
        {
            case "Settings":
                UIScreenManager.Instance.GoToScreen(UIScreenID.Options, true);
                break;

        }

    }
}
