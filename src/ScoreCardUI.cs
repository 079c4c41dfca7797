/*
 * Handles the batsman selection screen. On BatsmanNext it sends the first two selected ids to
 * InGameManager and clears the selection, then starts the current challenge in Challenge or
 * DailyChallenge mode if it is not already in progress. On enable the ListItem is filled by
 * InGameManager and Escape toggles the exit popup.
 */
using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.GameConsts;
using Privador.UI;

public class ScoreCardUI : UIScreen 
{
	[SerializeField]
	public Text BatsmanSelectionText;

	public override void OnClick(Button button)
	{
		base.OnClick(button);

		switch(button.name)
		{
		case "BatsmanNext":
			ListItem listItem = GetComponent<ListItem>();

			// At least two selected ids are needed; otherwise only a log line is written.
			if (listItem.SelectedItems.Length > 1)
				InGameManager.Instance.OnBatsmanSelected (listItem.SelectedItems [0], listItem.SelectedItems [1], 0, 0);
			else
				Debug.Log ("Not able retrieve two player ids from batsman selection");
			// Cleared whether or not the selection was sent.
			listItem.ClearAll();
			if(SingleTon<GameManager>.Instance.GameMode == GameConsts.Enums.GameMode.Challenge || SingleTon<GameManager>.Instance.GameMode == GameConsts.Enums.GameMode.DailyChallenge)
			{
				if(SingleTon<ChallengeManager>.Instance.currentChallenge.challengeStatus != GameConsts.Enums.ChallengeStatus.InProgress)
				{
					SingleTon<ChallengeManager>.Instance.currentChallenge.StartChallenge();
				}
			}


			break;
		}
	}

	void Start(){
		screenID = UIEnums.UIScreenID.ScoreCard;
		// While bowling the prompt is blank; otherwise it shows the localized select-batsman text.
		if(InGameManager.Instance.IsBowling)
			BatsmanSelectionText.text = string.Empty;
		else
			TextUtils.Set(BatsmanSelectionText, Locale.SELECT_BATSMAN);
	}

	void OnEnable()
	{
		if(InGameManager.Instance!=null)
			InGameManager.Instance.UpdateBatsmanSelectionScreen(GetComponent<ListItem>());
		onEscape = () =>
		{
			DefaultUI.Instance.EnableExitPopUp(!DefaultUI.Instance.isExitPopupActive());
		};
	}

	void OnDisable()
	{
		// Cleared on disable so Escape no longer acts for this screen while it is hidden.
		onEscape = null;
	}
}
