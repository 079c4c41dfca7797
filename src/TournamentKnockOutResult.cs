/*
 * Knockout-result screen. When enabled it writes the localized knockout title into its
 * "TournamentKnockOutResult" label. While shown, Escape toggles the exit popup. Its only button,
 * "Menu", loads the main menu scene.
 */
using UnityEngine;
using Privador.UI;
using Privador.GameConsts;
using UnityEngine.UI;
using Privador;
using Privador.GameConsts.Enums;


public class TournamentKnockOutResult : UIScreen {


    public TournamentKnockOutResult()
    {

    }

    public override void Awake()
    {
        base.Awake();
    }

    void OnEnable()
    {
        Text TeamTitle = null;

        if (TeamTitle == null)
        {
            TeamTitle = GlobalHelper.FindChildGameObject(transform, "TournamentKnockOutResult", true).GetComponent<Text>();
            TextUtils.Set(TeamTitle, Locale.WORLD_CUP_K_O_TITLE);

        }


        // Escape handler is set on enable and cleared in OnDisable, so it only acts while this
        // screen is shown.
        onEscape = delegate { DefaultUI.Instance.EnableExitPopUp(!DefaultUI.Instance.isExitPopupActive()); };
    }

    void OnDisable()
    {
        onEscape = null;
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

            case ("Menu"):
                {
                    SingleTon<GameManager>.Instance.LoadLevel(Scenes.MainMenu);
       
                    break;
                }
        }
    }
}
