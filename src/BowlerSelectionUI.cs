/*
 * Screen for picking a bowler. On enable, InGameManager fills the attached ListItem and Escape
 * toggles the exit pop-up. Pressing BowlerNext hands the first selected item to InGameManager and
 * clears the list. In Challenge mode it also starts the challenge if it is not already in
 * progress.
 */
using Privador;
using Privador.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BowlerSelectionUI : UIScreen {
	public Text BowlerSelectionText;
	
	
	private void Start()
	{
		screenID = UIEnums.UIScreenID.BowlerSelection;
		// The prompt is shown only when the player is bowling; otherwise the label is cleared.
		if (InGameManager.Instance.IsBowling)
		{
			TextUtils.Set(BowlerSelectionText, Locale.SELECT_BOWLER);
		}
		else
		{
			BowlerSelectionText.text = string.Empty;
		}
	}

	public override void OnClick(Button button)
	{
		base.OnClick(button);
		switch (button.name)
		{
			case "BowlerNext":
				ListItem listItem = GetComponent<ListItem>();
				// With nothing selected only a log is written, but the list is still cleared.
				if (listItem.SelectedItems.Length > 0)
				{
					InGameManager.Instance.OnBowlerSelected(listItem.SelectedItems[0]);
				}
				else
				{
					Debug.Log("Not able retrieve bowler id from bowler selection");
				}
				listItem.ClearAll();
				if (GameManager.Instance.GameMode == GameConsts.Enums.GameMode.Challenge &&
				    ChallengeManager.Instance.currentChallenge.challengeStatus != GameConsts.Enums.ChallengeStatus.InProgress)
				{
					ChallengeManager.Instance.currentChallenge.StartChallenge();
				};
				break;
		}
	}

	private void OnEnable()
	{
		if (InGameManager.Instance != null)
		{
			InGameManager.Instance.UpdateBowlerSelectionScreen(GetComponent<ListItem>());
		}
		onEscape = ()=>{
			DefaultUI.Instance.EnableExitPopUp(!DefaultUI.Instance.isExitPopupActive());
		};
	}

	private static UnityAction onNext;

	void OnDisable(){
		onEscape = null;
	}
}
