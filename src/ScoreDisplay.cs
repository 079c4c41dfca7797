/*
 * Shows the running total score and short score popups. The last ScoreDisplay to run Awake becomes
 * Instance. Update polls ScoreManager each frame and redraws the total text only when the value
 * changes. ShowScorePopUp grows the popup text from zero scale, holds it for a set time, then
 * hides it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScoreDisplay : MonoBehaviour {

	public Text scorePopUpText;
    public Text totalScoreText;
    private int _totalScore;

    //Singleton
    public static ScoreDisplay Instance {
        get {
            return _instance;
        }
    }
	private static ScoreDisplay _instance = null;

	// Use this for initialization
	void Awake () {
		_instance = this;
		// A zero scale keeps the popup invisible until a popup is shown.
		if (scorePopUpText)
			scorePopUpText.transform.localScale = Vector3.zero;
		
	}

    void Start()
    {
        // Caches the starting total; Update redraws the text only when the ScoreManager total
        // differs.
        _totalScore = SingleTon<ScoreManager>.Instance.totalScore;
    }
	
	// Update is called once per frame
	void Update () {
        //if total score is changed, update the total score text
        if (_totalScore != SingleTon<ScoreManager>.Instance.totalScore){
            _totalScore = SingleTon<ScoreManager>.Instance.totalScore;
            ShowTotalScore(_totalScore);
        }
	}

    void OnDisable()
    {
        // Stops any running popup, including its pending close.
        StopAllCoroutines();
    }

    public void ShowTotalScore(int score){
        if(totalScoreText)
            totalScoreText.text = TextUtils.Get(Locale.SCORE) + " : " + score.ToString();
    }

    public void ShowScorePopUp(string score, float speed, float duration){
        StartCoroutine(PopUpScore(score, speed, duration));
    }

    public void ClosePopUp(){
        try
        {
            // Clears only while the Text component still exists; any exception from the check is
            // swallowed.
            if (!scorePopUpText.IsDestroyed())
            {
                scorePopUpText.text = string.Empty;
                scorePopUpText.transform.localScale = Vector3.zero;
            }
        }
        catch (System.Exception)
        {
        }

    }

	IEnumerator PopUpScore(string score, float speed, float duration){
        float t = 0.0f;
        // Growth runs on unscaled time, so it also plays when timeScale is 0. With speed 0.5 the
        // rate is 2 and t reaches 1 after about 0.5 seconds. Each frame lerps from the current
        // scale, so the growth eases out.
        float rate = 1.0f/speed;
        scorePopUpText.text = score;
        while (t < 1.0f){
            t += Time.unscaledDeltaTime * rate;
            scorePopUpText.transform.localScale = Vector3.Lerp(scorePopUpText.transform.localScale, Vector3.one, t);
            yield return null;
        }
        // The hold uses WaitForSeconds, which counts scaled time.
        yield return new WaitForSeconds(duration);
        ClosePopUp();
	}
}
