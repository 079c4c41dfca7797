/*
 * A login screen whose Skip and Login buttons both move to the CustomTeam screen; this code never
 * reads the UserName field.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Privador;
using Privador.UI;
using Google2u;

public class Login : UIScreen {

	public InputField UserName;

	public override void Awake () {
		base.Awake();
        


	}

	
	// Update is called once per frame
	public override void Update () {
		base.Update ();
    }

	public override void OnClick(Button button) {
		base.OnClick(button);
		// Buttons are told apart by GameObject name, so renaming one in the scene stops its case
		// from matching.
		switch (button.name) {

		case "Skip" :
			UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.CustomTeam,true);
			break;
		case "Login":
			UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.CustomTeam,true);
			break;
		}
	}

}
