/*
 * Menu screen for story mode. On wake, the Continue button is enabled only when the story
 * manager's current index is above zero. On click, the screen either restarts story progress or
 * resumes it.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using Privador.UI;
using Privador.GameConsts;
using Privador;
using PluginManager;
public class StoryModeUI : UIScreen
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

                // Resetting the index before starting makes New Game begin at the first challenge,
                // while Continue keeps the stored position.
                SingleTon<StoryModeManager>.Instance.StoryModeCurrentIndex = 0;
                SingleTon<StoryModeManager>.Instance.StartStoryMode(false);
                break;
            case "Continue":

                SingleTon<StoryModeManager>.Instance.StartStoryMode(false);
                break;
        }

    }
}
