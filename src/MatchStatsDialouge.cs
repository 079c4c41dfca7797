/*
 * Shows a timed popup with one randomly picked match statistic. ShowRandomMatchInfo checks the
 * mode and score, then picks an info type from the current innings' list. BuildString turns that
 * type into text using run-rate helpers that read SessionManager and GameManager. The DisplayInfo
 * coroutine shows the text, waits, then closes and clears it, and _isInfoDisplaying stops a second
 * popup from starting until the first ends or is cancelled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.GameConsts.Enums;

public class MatchStatsDialouge : MonoBehaviour
{
	public enum DisplayInfoType
	{
		None,
		CurrentRunRate,
		RequiredRunRate,
		RunsAndBallsInfo,
		CurrAndReqRunRate,
		ProjectedScore
	}

	/// <summary>
	/// Set in Awake, so Instance is null until an instance has awoken.
	/// </summary>
	private static MatchStatsDialouge _instance = null;

	private Text _text;

	private Animator _animator;

	private bool _isInfoDisplaying;

	/// <summary>
	/// The first innings offers only current run rate and projected score; the second innings adds
	/// chase figures that need a target.
	/// </summary>
	private List<DisplayInfoType> _firstSessionInfos = new List<DisplayInfoType>() { DisplayInfoType.CurrentRunRate, DisplayInfoType.ProjectedScore };

	private List<DisplayInfoType> _secondSessionInfos = new List<DisplayInfoType>() { DisplayInfoType.CurrentRunRate, DisplayInfoType.RequiredRunRate, DisplayInfoType.RunsAndBallsInfo, DisplayInfoType.CurrAndReqRunRate };

	private int Open_AnimID = Animator.StringToHash("Open");

	public static MatchStatsDialouge Instance
	{
		get
		{
			return _instance;
		}
	}

	private void Awake()
	{
		_instance = this;
		_text = GetComponentInChildren<Text>();
		_animator = GetComponent<Animator>();
	}

	public void ShowRandomMatchInfo(bool val = true)
	{
		// The mode check comes before the hide branch, so calling with false in these modes also
		// does nothing.
		if (GameManager.Instance.IsSpecialMode() ||
			GameManager.Instance.GameMode == GameMode.Story ||
			GameManager.Instance.GameMode == GameMode.Series ||
			GameManager.Instance.GameMode == GameMode.DailyChallenge
			)
		{
			return;
		}

		if (!val)
		{
			if (_isInfoDisplaying)
			{
				// Stopping by name works because DisplayInfo was started by its string name; the
				// close and clear are repeated here because the coroutine's own ending is skipped.
				StopCoroutine("DisplayInfo");
				if (_animator)
				{
					_animator.SetBool(Open_AnimID, false);
				}
				_isInfoDisplaying = false;
				_text.text = string.Empty;
			}
			return;
		}

		// With zero balls bowled, GetCurrentRunRate would divide by zero overs.
		if (SessionManager.Instance.GetCurrentBattingTeamScore() <= 0 || SessionManager.Instance.GetNumberOfBallsBowled() <= 0)
		{
			return;
		}

		if (!_isInfoDisplaying)
		{
			List<DisplayInfoType> infos = SessionManager.Instance.IsSecondSession() ? _secondSessionInfos : _firstSessionInfos;

			// The int overload of Random.Range excludes the upper bound, so the index stays inside
			// the list.
			int random = Random.Range(0, infos.Count);

			string str = BuildString(infos[random]);

			StartCoroutine("DisplayInfo", str);
		}
	}

	private IEnumerator DisplayInfo(string str)
	{
		if (_text)
		{
			_text.text = str;
		}
		if (_animator)
		{
			_animator.SetBool(Open_AnimID, true);
		}

		_isInfoDisplaying = true;

		// The popup shows for five seconds, then the extra half second lets the close animation
		// play before the text clears and a new popup may start.
		yield return new WaitForSeconds(5f);

		if (_animator)
		{
			_animator.SetBool(Open_AnimID, false);
		}

		yield return new WaitForSeconds(0.5f);

		_isInfoDisplaying = false;
		_text.text = string.Empty;
	}

	private float GetCurrentRunRate()
	{
		float result = 0f;
		int runs = SessionManager.Instance.GetCurrentBattingTeamScore();
		// Balls become fractional overs: 45 runs off 30 balls is 5 overs, a rate of 9.00.
		float overs = SessionManager.Instance.GetNumberOfBallsBowled() / 6f;
		result = runs / overs;
		return result;
	}

	private float GetTargetRunRate()
	{
		float result = 0f;
		// Runs still needed over overs left: with a target of 150, a score of 45 and 30 of 120
		// balls bowled, that is 105 runs over 15 overs, or 7.00.
		int runs = GameManager.Instance.TartgetScore.Value - SessionManager.Instance.GetCurrentBattingTeamScore();
		float overs = ((GameManager.Instance.numberOfOvers * 6) - SessionManager.Instance.GetNumberOfBallsBowled()) / 6f;
		result = runs / overs;
		return result;
	}

	private int GetProjectedScore()
	{
		float runrate = GetCurrentRunRate();
		float overs = ((GameManager.Instance.numberOfOvers * 6) - SessionManager.Instance.GetNumberOfBallsBowled()) / 6f;
		// Assumes the current rate holds: 9.00 over 15 remaining overs is 135, plus 45 already
		// made gives 180. The cast truncates the projected part before it is added.
		return (int)(runrate * overs) + SessionManager.Instance.GetCurrentBattingTeamScore();
	}

	private string BuildString(DisplayInfoType infoType)
	{
		string str = string.Empty;
		switch (infoType)
		{
			case DisplayInfoType.CurrentRunRate:
				// The 00.00 format pads to two integer digits, so 9 prints as 09.00.
				str = "Current Runrate : " + GetCurrentRunRate().ToString("00.00");
				break;
			case DisplayInfoType.RequiredRunRate:
				str = "Required Runrate : " + GetTargetRunRate().ToString("00.00");
				break;
			case DisplayInfoType.RunsAndBallsInfo:
				int runs = GameManager.Instance.TartgetScore.Value - SessionManager.Instance.GetCurrentBattingTeamScore();
				int balls = (GameManager.Instance.numberOfOvers * 6) - SessionManager.Instance.GetNumberOfBallsBowled();
				str = SessionManager.Instance.GetCurrentBattingTeam().ToString() + " required " + runs + " in " + balls + " balls.";
				break;
			case DisplayInfoType.CurrAndReqRunRate:
				str = "Current Runrate : " + GetCurrentRunRate().ToString("00.00") + "\nRequired Runrate : " + GetTargetRunRate().ToString("00.00");
				break;
			case DisplayInfoType.ProjectedScore:
				str = "Projected Score : " + GetProjectedScore();
				break;
		}
		return str;
	}
}
