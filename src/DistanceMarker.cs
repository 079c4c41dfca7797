/*
 * Shows a distance badge: turning it on also enables its Animator, and ShowDistanceAchieved writes
 * the floored distance (123.7 shows "123") and plays its animation state.
 */
using UnityEngine;
using UnityEngine.UI;

public class DistanceMarker : MonoBehaviour {

	public Text _distanceText;
	public Animator _transitionAnim;
	
	public void DistanceMarkerSetVisibility (bool status) {

		if (status == true) {
			this.gameObject.SetActive (true);
			_transitionAnim.enabled = true;
		} else {
			this.gameObject.SetActive (false);
			_transitionAnim.enabled = false;
		}
	}

	public void ShowDistanceAchieved(float distance) {
		DistanceMarkerSetVisibility (true);
		_distanceText.text = Mathf.Floor(distance).ToString ();
		_transitionAnim.Play ("DistanceAchieved");
	}
		

}
