/*
 * Shows an animated swipe-direction hint when one of the numbered buttons is clicked. OnClick maps
 * the button names "1" to "8" to a SwipeStates value, and RotateSwipeSprite copies the matching
 * Angles entry into RotateAngle.z. CreateSwipeObject then makes a new SwipeObject instance,
 * rotates it by RotateAngle and starts its animation. The screen subscribes to swipe events while
 * it is enabled and unsubscribes when it is disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.UI;

public class TutorialScreen : UIScreen
{
	public enum SwipeStates
	{
		SwipeLeft = 0,
		SwipeRight = 1,
		SwipeUp = 2,
		SwipeDown = 3,
		SwipeUpRight = 4,
		SwipeDownRight = 5,
		SwipeUpLeft = 6,
		SwipeDownLeft = 7,

	};
	/// <summary>
	/// Needs at least eight entries, because RotateSwipeSprite reads indices 0 to 7.
	/// </summary>
	public int[] Angles ;
	public GameObject SwipeObject;
	public Vector3 RotateAngle;
	public override void Awake ()
	{
		base.Awake ();
	}
	// Use this for initialization
	void Start ()
	{
		 

	}
 
	/// <summary>
	/// Pairs with OnDisable, so that OnSwipe is registered only while this screen is active.
	/// </summary>
	void OnEnable ()
	{

		EventManager.Instance.AddListener<InputManager.SwipeEvent> (OnSwipe);
	}

	void OnDisable ()
	{
		// Skips removal when the event manager object no longer exists.
		if (EventManager.Instance) {
			EventManager.Instance.RemoveListener<InputManager.SwipeEvent> (OnSwipe);
		}
	}

	public void CreateSwipeObject ()
	{
		// Destroy takes effect at the end of the frame, so the old hint and the new one briefly
		// exist together.
		if (GameObject.Find ("SwipeDirection")) {
			Destroy (GameObject.Find ("SwipeDirection"));
			GameObject SwipeObj = Instantiate (SwipeObject) as GameObject;
			// Dropping "(Clone)" gives the instance the prefab's own name, so later Find calls can
			// match it by name.
			SwipeObj.name = SwipeObj.name.Replace ("(Clone)", string.Empty);
			SwipeObj.transform.SetParent (transform, false);
			// Rotate adds to the prefab's existing rotation; it does not set the angle outright.
			SwipeObj.transform.Rotate (RotateAngle);
			SwipeObj.GetComponent<Animator> ().SetBool ("Play", true);
		} else {
			GameObject SwipeObj = Instantiate (SwipeObject) as GameObject;
			SwipeObj.name = SwipeObj.name.Replace ("(Clone)", string.Empty);
			SwipeObj.transform.SetParent (transform, false);
			SwipeObj.transform.Rotate (RotateAngle);
			SwipeObj.GetComponent<Animator> ().SetBool ("Play", true);
		}
	
	}
	/// <summary>
	/// Angles is indexed by this switch's own order, not by the enum values. For example,
	/// SwipeUpLeft (value 6) reads Angles[5].
	/// </summary>
	public void RotateSwipeSprite (SwipeStates State)
	{
		switch (State) {
		case SwipeStates.SwipeLeft:
			RotateAngle.z = Angles [0];
			CreateSwipeObject ();
			break;
		case SwipeStates.SwipeRight:
			RotateAngle.z = Angles [1];
			CreateSwipeObject ();
			break;
		case SwipeStates.SwipeUp:
			RotateAngle.z = Angles [2];
			CreateSwipeObject ();
			break;
		case SwipeStates.SwipeDown:
			RotateAngle.z = Angles [3];
			CreateSwipeObject ();
			break;
		case SwipeStates.SwipeUpRight:
			RotateAngle.z = Angles [4];
			CreateSwipeObject ();
			break;
		case SwipeStates.SwipeUpLeft:
			RotateAngle.z = Angles [5];
			CreateSwipeObject ();
			break;
		case SwipeStates.SwipeDownLeft:
			RotateAngle.z = Angles [6];
			CreateSwipeObject ();
			break;
		case SwipeStates.SwipeDownRight:
			RotateAngle.z = Angles [7];
			CreateSwipeObject ();
			break;

		}
	}


	// Update is called once per frame
	public override void Update ()
	{
	
		base.Update (); 
	}


	void OnSwipe (Privador.InputManager.SwipeEvent eventInfo)
	{

	}

	#region Overrided functions

	public override void OnClick (Button button)
	{
		base.OnClick (button);
		switch (button.name) {

		case "1":
			RotateSwipeSprite (SwipeStates.SwipeLeft);
			break;

		case "2":
			RotateSwipeSprite (SwipeStates.SwipeRight);
			break;
		case "3":
			RotateSwipeSprite (SwipeStates.SwipeUp);
			break;
		case "4":
			RotateSwipeSprite (SwipeStates.SwipeDown);
			break;
		case "5":
			RotateSwipeSprite (SwipeStates.SwipeUpLeft);
			break;
		case "6":
			RotateSwipeSprite (SwipeStates.SwipeUpRight);
			break;
		case "7":
			RotateSwipeSprite (SwipeStates.SwipeDownLeft);
			break;
		case "8":
			RotateSwipeSprite (SwipeStates.SwipeDownRight);
			break;
		}


	}
	#endregion

}
