/*
 * A countdown timer that only advances when its owner calls Update each frame. It starts Stopped;
 * StartTimer sets it Running, and Update subtracts Time.deltaTime until the time reaches zero,
 * then marks it Finished. GetTimeLeft reports the remaining seconds while Running or Paused, and 0
 * once Stopped or Finished. The timer can carry an optional Object, exposed read-only.
 */
using System;
using UnityEngine;

public class SimpleTimer
{
	public SimpleTimer(float secs)
	{
		this._timeToWait = secs;
	}

	public SimpleTimer(float secs, UnityEngine.Object obj)
	{
		this._timeToWait = secs;
		this._assosiatedObj = obj;
	}

	public UnityEngine.Object AssosiatedObj
	{
		get
		{
			return this._assosiatedObj;
		}
	}

	/// <summary>
	/// Does not reset the time, so starting again after StopTimer, which zeroes it, finishes on the
	/// next Update.
	/// </summary>
	public void StartTimer()
	{
		this._timerState = SimpleTimer.TimerState.Running;
	}

	public void Update()
	{
		if (this._timerState == SimpleTimer.TimerState.Running)
		{
			this._timeToWait -= Time.deltaTime;
			// Example: with 0.01 s left and a 0.016 s frame, the time drops to -0.006 and the
			// timer finishes; GetTimeLeft then reports 0.
			if (this._timeToWait <= 0f)
			{
				this._timerState = SimpleTimer.TimerState.Finished;
			}
		}
	}

	public void StopTimer()
	{
		this._timeToWait = 0f;
		this._timerState = SimpleTimer.TimerState.Stopped;
	}

	public void PauseTimer(bool val)
	{
		// Passing false sets Running from any state, including Stopped or Finished.
		this._timerState = ((!val) ? SimpleTimer.TimerState.Running : SimpleTimer.TimerState.Paused);
	}

	public float GetTimeLeft()
	{
		if (this._timerState != SimpleTimer.TimerState.Stopped && this._timerState != SimpleTimer.TimerState.Finished)
		{
			return this._timeToWait;
		}
		return 0f;
	}

	public SimpleTimer.TimerState GetTimerState()
	{
		return this._timerState;
	}

	public bool IsFinished()
	{
		return this._timerState == SimpleTimer.TimerState.Finished;
	}

	public bool IsStopped()
	{
		return this._timerState == SimpleTimer.TimerState.Stopped;
	}

	private float _timeToWait;

	private SimpleTimer.TimerState _timerState = SimpleTimer.TimerState.Stopped;

	private UnityEngine.Object _assosiatedObj;

	public enum TimerState
	{
		Running,
		Paused,
		Finished,
		Stopped
	}
}
