using UnityEngine;
using Privador;
using Privador.UI;
using UnityEngine.UI;

/// <summary>
/// Manages the initial screen which contains overs and display mode selection toggles.
/// </summary>
public class InitialScreen : UIScreen
{
	// Text to display the target score for current selections
	[SerializeField]
	private Text _objectiveInfo;
	PlayerStats playerstats = new PlayerStats ();
	string challenge_noOfRuns;
	string challenge_noOfOvers;

	public override void Awake ()
	{
		base.Awake ();

		// setup OnValueChange method for all toggles
		Toggle[] toggles = GetComponentsInChildren<Toggle> (true);
		foreach (Toggle toggle in toggles) {
			// The copy gives each listener its own toggle reference instead of sharing the loop
			// variable.
			Toggle temp = toggle;
			toggle.onValueChanged.AddListener ((bool val) => {
				OnValueChange (temp, val);
			});

		}
	}


	// Use this for initialization
	void Start ()
	{

		RefreshAndDisplayScore ();
	}

	// Update is called once per frame
	public override void Update ()
	{
		
		base.Update ();
	}

	#region Overrided functions

	/// <summary>
	/// On button click
	/// </summary>
	/// <param name="button">Button.</param>
	public override void OnClick (Button button)
	{
		base.OnClick (button);
		switch (button.name) {
		case "Swipe":
			SingleTon<GameManager>.Instance.BattingControlType = GameConsts.Enums.BattingControlsType.Swipe;
			StartGame ();
			break;
		case "Tap":
			SingleTon<GameManager>.Instance.BattingControlType = GameConsts.Enums.BattingControlsType.Tap;
			StartGame ();
			break;
		}
	}
	#endregion

	#region Private Methods

	/// <summary>
	/// Starts the game.
	/// </summary>
	private void StartGame ()
	{
		// With Shownextchallenge set, the challenge info screen comes before play; otherwise the
		// next in-game screen opens directly.
		if (SessionManager.Shownextchallenge) {
			UIScreenManager.Instance.GoToScreen (UIEnums.UIScreenID.ChallengeInfo, true);
		} else {
			InGameManager.Instance.ShowNextInGameScreen ();
		}
	}

	/// <summary>
	/// Called when toggle value is changed
	/// </summary>
	/// <param name="toggle">Toggle.</param>
	/// <param name="val">If set to <c>true</c> value.</param>
	private void OnValueChange (Toggle toggle, bool val)
	{
		// A toggle group fires for the toggle turning off as well as the one turning on; only the
		// newly selected one should set the overs.
		if (!val) { // if toggle is off
			return;
		}

		// set value according to the toggle
		switch (toggle.name) {
		// An unmatched toggle name leaves numberOfOvers unchanged but still refreshes the target
		// score.
		case "3Overs":
			SingleTon<GameManager>.Instance.numberOfOvers = 3;
			break;
		case "5Overs":
			SingleTon<GameManager>.Instance.numberOfOvers = 5;
			break;
		case "10Overs":
			SingleTon<GameManager>.Instance.numberOfOvers = 10;
			break;
		}

		RefreshAndDisplayScore ();
	}

	/// <summary>
	/// Refreshs the and display score.
	/// </summary>
	private void RefreshAndDisplayScore ()
	{
		SingleTon<GameManager>.Instance.RefreshTargetScore ();
		DisplayObjective ();
	}

	/// <summary>
	/// Displays the objective.
	/// </summary>
	private void DisplayObjective ()
	{
		// _objectiveInfo is assigned in the inspector, so the text is set only if it has been
		// assigned there.
		if (_objectiveInfo != null)
			TextUtils.Set (_objectiveInfo, Locale.OBJECTIVE_INFO, SingleTon<GameManager>.Instance.TartgetScore);
	}
	#endregion

}
