/*
 * Test-match menu. Continue is enabled from the story manager's current index. New Game clears the
 * continue flag and opens the exhibition setup screen, while Continue sets the flag and loads the
 * day stadium scene directly. Both set the game mode to test match first.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using Privador.UI;
using Privador.UI.UIEnums;
using Privador.GameConsts;
using Privador.GameConsts.Enums;
using Privador;
using PluginManager;
public class TestMatchModeUI : UIScreen
{

    Button _continueButton;

    public override void Awake()
    {
        base.Awake();
        this._continueButton = GlobalHelper.FindChildGameObject(transform, "Continue").GetComponent<Button>();
        _continueButton.interactable = SingleTon<StoryModeManager>.Instance.StoryModeCurrentIndex > 0;

    }

    public override void OnClick(Button button)
    {
        base.OnClick(button);
        switch (button.name)
        {
            case "NewGame":
               
                // The flag and mode are set before leaving, so the game manager already holds the
                // choice when the next screen or scene reads it.
                SingleTon<GameManager>.Instance.IsTestMatchContinue = false;
                SingleTon<GameManager>.Instance.GameMode = GameMode.TestMatch;
                UIScreenManager.Instance.GoToScreen(UIScreenID.Exibition, true);
                break;
            case "Continue":
                SingleTon<GameManager>.Instance.IsTestMatchContinue = true;
                SingleTon<GameManager>.Instance.GameMode = GameMode.TestMatch;
                SingleTon<GameManager>.Instance.LoadLevel(Scenes.InGameStadiumA_DAY);
                break;
        }

    }
}
