using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Contains logic for Joystick implementation for field preset change and direction control
/// through UI.
/// Controls position of UI fielders.
/// </summary>
public class JoystickControl : MonoBehaviour
{
	/// <summary>
	/// Gameobject containing entire setup.
	/// </summary>
	private GameObject _completeSetup;
	/// <summary>
	/// Button reference to change field preset to left 
	/// </summary>
	private Button _leftButton;
	/// <summary>
	/// Button reference to change field preset to right 
	/// </summary>
	private Button _rightButton;
	/// <summary>
	/// Direction Image controll to show the shot direction 
	/// </summary>
	private Graphic _direction;
	/// <summary>
	/// Field direction info text
	/// </summary>
	private Text _fieldPresetTxt;
	/// <summary>
	/// UI fielders
	/// </summary>
	private RectTransform[] _uiFielders;
	/// <summary>
	/// Index of current preset
	/// </summary>
	private int _currentPresetIndex;
	/// <summary>
	/// Length of presets we have
	/// </summary>
	private int _PresetLength;
	/// <summary>
	/// The ground center transform reference
	/// This is the center which we need when
	/// mapping the 3D position to 2D position.
	/// </summary>               
	private Transform _groundCenter;
	/// <summary>
	/// Center of UI Fielder Object which might need while mapping 2D and 3D position of the fielders.
	/// </summary>
	private RectTransform _UICenter;
	/// <summary>
	/// Ref to player fielder.
	/// </summary>
	private MyPlayer[] fielders;
	/// <summary>
	/// The UI to 3d space scale factor 
	/// </summary>
	private float _scaleFactor;
	/// <summary>
	/// The index of current fielder.
	/// </summary>
	private int _currentFielderIndex;
	/// <summary>
	/// The _ground.
	/// </summary>
	private	GameObject _ground;
	/// <summary>
	/// Check if bowler is Left Handed
	/// </summary>
	public static bool	_bowlerIsLeft;

	public float scaleReset = 160f;

	#region Initialization

	/// <summary>
	/// Awakes this instance.
	/// </summary>
	private void Awake ()
	{
		//Get Required references
		_completeSetup = GlobalHelper.FindChildGameObject (this.transform, "Setup", true);
		_leftButton = GlobalHelper.FindChildGameObject (this.transform, "Left", true).GetComponent<Button> ();
		_rightButton = GlobalHelper.FindChildGameObject (this.transform, "Right", true).GetComponent<Button> ();
		_direction = GlobalHelper.FindChildGameObject (this.transform, "Direction", true).GetComponent<Graphic> ();
		_fieldPresetTxt = GlobalHelper.FindChildGameObject (this.transform, "PresetInfoTxt", true).GetComponent<Text> ();
		_ground = GlobalHelper.FindChildGameObject (this.transform, "Ground", true);
		//One Time Reference
		_groundCenter = SingleTon<ScoreManager>.Instance.scoringCenter;

	
		//GetUIFielders
		_UICenter = GlobalHelper.FindChildGameObject (this.transform, "UIFielders", true).GetComponent<RectTransform> ();
		int i = 0;
		Transform temp = GlobalHelper.FindChildGameObject (this.transform, "UIFielders", true).transform;
		// UI fielder slots follow child order under "UIFielders"; slot i is drawn for fielders[i],
		// so the children must be ordered to match, with slots 9 and 10 for keeper and bowler.
		_uiFielders = new RectTransform[temp.childCount];
		foreach (Transform child in temp) {
			_uiFielders [i++] = child.gameObject.GetComponent<RectTransform> ();
		}


		//Get Fielders reference
		i = 0;
		fielders = PlayerManagement.Instance.Fielders;
		// Resizing to 11 makes room for keeper and bowler; if Fielders has more than 9 entries,
		// the extra ones are dropped or overwritten. Because Resize copies into a new array, later
		// changes to PlayerManagement's Fielders are not seen here.
		System.Array.Resize<MyPlayer> (ref fielders, 11);
		fielders [9] = PlayerManagement.Instance.keeper;
		fielders [10] = PlayerManagement.Instance.currentBowler;
			
		// Round-tripping through the name maps the current preset to its PresetType integer, which
		// is the index CallPreset steps through.
		_currentPresetIndex = (int)System.Enum.Parse (typeof(Presets.PresetType), PlayerManagement.Instance.CurrentPreset.ToString ());
		// This holds the highest valid index, not a count; with 4 preset names it is 3, and
		// CallPreset wraps within 0..3.
		_PresetLength = System.Enum.GetNames (typeof(Presets.PresetType)).Length - 1;

		//For Event Callbacks
		foreach (Button b in this.GetComponentsInChildren<Button> (true)) {
			// Each listener needs its own button reference instead of the shared loop variable.
			Button singleb = b;
			b.onClick.AddListener (() => {
				OnClick (singleb);
			});
		}
		_bowlerIsLeft = true;
		// Converts world distance to map pixels; a setup 320 wide with scaleReset 160 gives a
		// factor of 2.
		_scaleFactor = GlobalHelper.FindChildGameObject (this.transform, "Setup", true).GetComponent<RectTransform> ().rect.width / scaleReset;
		ResetUIFielders ();
	}

	#endregion


	#region Setup

	/// <summary>
	/// Enables controls used while batting
	/// </summary>
	/// <param name="isVisible">If set to <c>true</c> is visible.</param>
	public void EnableGroundControl (bool isVisible)
	{
		if (_ground) {
			_ground.SetActive (isVisible);
		}
		// Preset buttons show only while a human is bowling, meaning the local side is fielding.
		EnablePresetChanging (isVisible && !PlayerManagement.Instance.currentBowler.IsAIPlayer ());
		//Disable both presetChange and Direction controll if Batsman is not Fielding
		_rightButton.gameObject.SetActive (isVisible && !PlayerManagement.Instance.currentBowler.IsAIPlayer ());
		_leftButton.gameObject.SetActive (isVisible && !PlayerManagement.Instance.currentBowler.IsAIPlayer ());
	}

	/// <summary>
	/// Control whether current setup ison or off.
	/// </summary>
	/// <param name="val">If false diable all controls associated with Fielders preset and direction</param>
	public void EnableControl (bool val)
	{
		if (!val) { // Reset and diable all if we dont want controls
			Reset ();
			return;
		}

		#region Fielder Overs
		//Check Batsman is not Fielding
		if (!PlayerManagement.Instance.currentBatsman.IsAIPlayer ()) {
			_rightButton.gameObject.SetActive (false);
			_leftButton.gameObject.SetActive (false);
			_fieldPresetTxt.gameObject.SetActive (false);
			if (HUD.Instance.GetBattingControlsUI ().BattingControlsType == GameConsts.Enums.BattingControlsType.Tap)
				_direction.gameObject.SetActive (val);
		}
		#endregion

		#region Batting overs
		//Check Bowler is not Bowling
		if (!PlayerManagement.Instance.currentBowler.IsAIPlayer ()) {
			EnablePresetChanging (val);
			_rightButton.gameObject.SetActive (val);
			_leftButton.gameObject.SetActive (val);
			_fieldPresetTxt.gameObject.SetActive (val);
			_direction.gameObject.SetActive (false);
		}
		#endregion
	}

	/// <summary>
	/// Enables the preset changing. Change button interactablitly.
	/// </summary>
	/// <param name="val">Parameter.</param>
	public void EnablePresetChanging (bool val)
	{
		_leftButton.interactable =
		_rightButton.interactable = (val);
	}

	/// <summary>
	/// Returns the direction Image control
	/// </summary>
	/// <returns>The direction control.</returns>
	public Graphic GetDirectionControl ()
	{
		return _direction;
	}

	/// <summary>
	/// Reset all fields.
	/// </summary>
	private void Reset ()
	{
		_rightButton.gameObject.SetActive (false);
		_leftButton.gameObject.SetActive (false);
		_fieldPresetTxt.gameObject.SetActive (false);
		_direction.gameObject.SetActive (false);
	}
	#endregion

	#region Events

	/// <summary>
	/// On right and left button click.
	/// </summary>
	/// <param name="b">Button pressed.</param>
	private void OnClick (Button b)
	{
		switch (b.name) {

		case "Left": {	
				TextUtils.Set (_fieldPresetTxt, Locale.CLICKED_LEFT);
				CallPreset (-1);
				break;
			}
		case "Right": {	
				TextUtils.Set (_fieldPresetTxt, Locale.CLICKED_RIGHT);
				CallPreset (1);
				break;
			}
		}

		
	}

	/// <summary>
	/// Method to call next or previous preset.
	/// </summary>
	/// <param name="side">1 for right  and -1  for left .</param>
	private void CallPreset (int side)
	{
		//Adjust Index
		_currentPresetIndex += side;
		// Stepping left from 0 wraps to the last preset and right past the last wraps to 0, so
		// cycling never leaves the enum range.
		if (_currentPresetIndex < 0) {
			_currentPresetIndex = _PresetLength;
		} 
		if (_currentPresetIndex > _PresetLength) {
			_currentPresetIndex = 0;
		}

		PlayerManagement.Instance.ApplyFieldingPreset ((Presets.PresetType)_currentPresetIndex);
		ResetUIFielders ();
	}
	#endregion


	#region UI Fielders

	/// <summary>
	/// Resets the UI fielders to transform of _fielders.
	/// </summary>
	private void ResetUIFielders ()
	{
		int i = 0;
		foreach (MyPlayer p in fielders) {
			// A fielder standing exactly at the ground center gives dist 0, and dividing by it
			// produces NaN coordinates for that marker.
			Vector3 Projection2Dto3D = (p.transform.position - _groundCenter.position);
			float dist = Projection2Dto3D.magnitude;
			// Direction times dist rebuilds the same XZ offset, so the map position is the ground
			// offset (Y dropped) plus the UI center, scaled as a whole; UI center (10,0) and
			// offset (30,-20) with factor 2 give (80,-40).
			Vector3 ProjectedDir3D = Projection2Dto3D / dist; //normalizing without invoking .normalize function
			Vector2 ProjectedDir2D = new Vector2 (ProjectedDir3D.x, ProjectedDir3D.z);
			Vector2 FinalPos = _UICenter.anchoredPosition + ProjectedDir2D * dist;
			_uiFielders [i++].anchoredPosition = FinalPos * _scaleFactor;
		}
	}

	/// <summary>
	/// Invokes the UI fielder method
	/// </summary>
	/// <param name="p">The Player to move</param>
	 public void InvokeCallUIFielder (MyPlayer p)
	{
		if (p != null) {
			if (IsInvoking ()) {
				CancelInvoke ();
			}
			// A player not in fielders gives -1, and the repeated update then throws on
			// fielders[-1].
			_currentFielderIndex = System.Array.IndexOf (fielders, p);
			// Refreshes every 0.05 s (20 times a second) until CancelInvokeCall; any earlier
			// repetition was cancelled above so only one runs.
			InvokeRepeating ("InvokeUIFielder", 0, 0.05f);
		} else {
			Debug.LogError ("Null value passed for Player parameter");
		}
	}

	/// <summary>
	/// Moves the player within invoke untill after duration
	/// </summary>
	private void InvokeUIFielder ()
	{
		// Keeper and bowler move together with the chosen fielder, so slots 9 and 10 are updated
		// on every tick.
		int[] keeper = new int[] { _currentFielderIndex, 9, 10 };

		foreach (int k in keeper) {
			Vector3 Projection2Dto3D = (fielders [k].transform.position - _groundCenter.position);
			float dist = Projection2Dto3D.magnitude;
			Vector3 ProjectedDir3D = Projection2Dto3D / dist; //normailizing Vector3 
			Vector2 ProjectedDir2D = new Vector2 (ProjectedDir3D.x, ProjectedDir3D.z);
			Vector2 FinalPos = _UICenter.anchoredPosition + ProjectedDir2D * dist;
			_uiFielders [k].anchoredPosition = FinalPos * _scaleFactor;
		}

	}

	/// <summary>
	/// Cancels the invoke call.
	/// </summary>
	 public void CancelInvokeCall(){
		CancelInvoke();
		// Snaps every marker back to the current world positions after moving stops, so none is
		// left at a stale spot.
		ResetUIFielders(); //Makes sure there is no tampering of position.
	}
	#endregion
}
