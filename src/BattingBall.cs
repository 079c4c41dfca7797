/*
 * Plays back a recorded path: StartMovement copies the first arrayValToConsider time and position
 * samples from GameMechanics and starts the clock at predictionTime, then each FixedUpdate places
 * the object at the interpolated position for the current time until the last sample's time is
 * reached.
 */
using UnityEngine;

public class BattingBall : MonoBehaviour {

    protected float[] timeArray;
    protected Vector3[] posArray;
    float timeElapsed;
    float duration;
    bool startAnimate;


    public virtual void StartMovement(float predictionTime)       //  where predictionTime is the point ahead of the current time elapsed
    {
        int loopVal = GameMechanics.Instance.arrayValToConsider;
        timeArray = new float[loopVal];
        posArray = new Vector3[loopVal];

        for (int i = 0; i < loopVal; i++)
        {
            timeArray[i] = GameMechanics.Instance.pointsArr[i].time;
            posArray[i] = GameMechanics.Instance.pointsArr[i].pos;
        }
        if (timeArray.Length > 1)
            duration = timeArray[timeArray.Length - 1];
        timeElapsed = predictionTime;
        startAnimate = true;
    }

	// Use this for initialization

	void Start () {
	}

    public Vector3 FindPositionByTime(float elapsedTime)
    {
        // Far-off sentinel, returned when no sample time lies below elapsedTime.
        Vector3 position = Vector3.one * 1000;
        int i_backup = -1;
        // Scans from the end for the latest sample before elapsedTime, while i_backup tracks the
        // sample just after it; with times {0,1,2} and timeElapsed 1.5, i=1 is found and the
        // object lands halfway from posArray[1] to posArray[2].
        for (int i = timeArray.Length - 1; i >= 0; i--)
        {
            if (elapsedTime > timeArray[i])
            {
                if (i_backup == -1)
                {
                    position = posArray[i];
                }
                else
                {
                    float timePassed = timeElapsed - timeArray[i];
                    float allocatedTime = timeArray[i_backup] - timeArray[i];
                    timePassed = timePassed / allocatedTime;
                    position = Vector3.Lerp(posArray[i], posArray[i_backup], timePassed);
                }
                break;
            }
            else
            {
                i_backup = i;
            }
        }
        return position;
    }

    public virtual void FixedUpdate()
    {
        if (startAnimate)
        {
            if (timeElapsed < duration)
            {
                transform.position = FindPositionByTime(timeElapsed);
            }
            else
            {
                startAnimate = false;
            }
            timeElapsed += Time.fixedDeltaTime * 1;
        }
    }
}
