/*
 * Drives a distance panel in steps. SetDistanceToDisplay positions the current and target sliders,
 * and SetDistanceAchieved colours an indicator green or red. SetDistanceReachedStatus stores the
 * final distance and plays the end animation. PanelSlidingCompleted then counts the final label up
 * to that stored distance over half a second.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class DistanceProgressDisplay : MonoBehaviour {

	private float _currentDistance;

	/// <summary>
	/// Slider values are distances divided by this, so 250 maps to 0.25.
	/// </summary>
	private float _maxDistance = 1000;
	public Image _distanceAchievedIndicator;

	public Animator _contentHolderAnimator;
	public Slider _distanceProgressSlider;
	public Slider _distanceValueDisplaySlider;
	public Slider _targetdistanceAchievedSlider;
	public Slider _targetDistanceDisplaySlider;

	public Text _finalDistanceCounterText;
	public Text _targetDistanceText;
	public Text _currentDistanceText;

    /// <summary>
    /// Holds the last value shown by the count-up. It is kept between runs, so the next count
    /// starts from it rather than from zero.
    /// </summary>
    private int score;

    float duration = 0.5f;
	Color _achievedColor = new Color (0, 1, 0, 1);
	Color _failedColor = new Color (1, 0, 0, 1);

	void Start () {
		
	}
		


	public void SetDistanceToDisplay(float distance, float targetDistance) {
		_currentDistance = distance;

		_distanceAchievedIndicator.enabled = false;

		float trgDistFloat = targetDistance / _maxDistance;
		_targetdistanceAchievedSlider.value = trgDistFloat;
		_targetDistanceDisplaySlider.value = trgDistFloat;
		_targetDistanceText.text = "" + Mathf.Floor (targetDistance);

		float distFloat = distance / _maxDistance;
		_distanceValueDisplaySlider.value = distFloat;
		_distanceProgressSlider.value = distFloat;
		_currentDistanceText.text = "" + Mathf.Floor (distance);
	}

	public void SetDistanceAchieved(bool status) {

		_distanceAchievedIndicator.enabled = true;

		if (status == true) {
			_distanceAchievedIndicator.color = _achievedColor;
		} else {
			_distanceAchievedIndicator.color = _failedColor;
		}

	}


	public void DistanceTrackingSetVisibility(bool status) {
	
		if(status == true){

			// The default animation is replayed only when the panel actually switches from hidden
			// to shown.
			if (this.gameObject.activeInHierarchy == false)
			{				
				this.gameObject.SetActive(true);
				_contentHolderAnimator.Play ("DistanceProgressDefault");
			}


		}else{
			
			if(this.gameObject.activeInHierarchy == true){
				this.gameObject.SetActive (false);
			}
		}

	}

	public void SetDistanceReachedStatus(int distance){
		
		_currentDistance = distance;
		_contentHolderAnimator.Play ("DistanceProgressEnd");
	}
	public void PanelSlidingCompleted(){
		int dist = (int)_currentDistance;
		// Started by name, passing the distance as the coroutine's single argument.
		StartCoroutine ("CountTo",dist);
	}
	/// <summary>
	/// Counts linearly from score to target: with score 0, target 300 and 0.25 s elapsed, it shows
	/// 150. The assignment after the loop lands exactly on target.
	/// </summary>
	IEnumerator CountTo(int target){

		int start = score;

		for (float timer = 0; timer < duration; timer += Time.deltaTime) {
			float progress = timer / duration; 
			score = (int)Mathf.Lerp (start, target, progress);
			DisplayScoreText(score);
			yield return null;
		}

		score = target;
		DisplayScoreText(score);
	}
    void DisplayScoreText(int value)
    {
        
        _finalDistanceCounterText.text = value.ToString() + " M";

    }
}
