/*
 * A menu screen that reacts to two button names: the keeper mode button loads the KeeperMode scene
 * and the cricket button goes to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.GameConsts;
using Privador.UI;

public class MSDMenu : UIScreen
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

        // Names are matched exactly by case; any other name gets only the base handling.
        switch (button.name)
        {
            case "KeeperModeBtn":
                GameManager.Instance.LoadLevel(Enums.Scenes.KeeperMode);
                break;
            case "cricketBtn":
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.MainMenu);
                break;
        }

    }
    private void OnDisable()
    {

    }
}
