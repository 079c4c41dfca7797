/*
 * Moves a ball along a constant-gravity parabola and precomputes its bouncing path. FixedUpdate
 * places the transform at p = ½gt² + v·t + p0, measured from the position captured by
 * InitiateProjectile. The CalculateBallPrediction coroutine steps the same formula forward in
 * fixed time steps. At the first landing it switches to velocityVectorAfterFirstBounce; later
 * landings reflect and damp the velocity with friction. It writes sampled positions, times and
 * grounded flags into pointsArr. predictionDone and arrayValToConsider signal when those samples
 * are ready and which index is the last one to use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using Privador.GameConsts;

public class ProjectileMotion : MonoBehaviour{

    /// <summary>
    /// One predicted sample: total time since the start, position, and whether the ball has landed
    /// at least once by then.
    /// </summary>
    [Serializable]
    public struct PosNTime{
        public float time;
        public Vector3 pos;
        public bool isgrounded;
    }
    Vector3 gravity = new Vector3(0,-9.8f,0);
    [SerializeField] float friction = 0.3f;
    [SerializeField] float timeInterval = 0.2f;
    [SerializeField] int predictForNoOfPoints = 1000;
    [SerializeField] float ballPosYOnGround = 0.06f;
    /// <summary>
    /// Only every sampleInterval-th step is stored. With 1000 steps and an interval of 3, at most
    /// 334 samples are produced, which fits the 500 slots.
    /// </summary>
    [SerializeField] int sampleInterval = 3;


    float timeOfFlight, _elapsedTime;
    float timeRequiredToReachBatsman;
    float _totalTimeElapsed;
    Vector3 initialPos;
    Vector3 velocityVectorAfterFirstBounce;
    Vector3 ballReleasePos;
    int arrayValToConsider = 0;
    PosNTime[] pointsArr;
    bool predictionDone = false;

    public Vector3 velocityVector;
    bool isFirstBounce = false;

    void Start(){
        // Fixed capacity of 500. The prediction skips writes past it but keeps counting j.
        pointsArr = new PosNTime[500];
    }

    void InitBall(){
    }

    /// <summary>
    /// Restarts the flight clock and records the start point that FixedUpdate's parabola is
    /// measured from.
    /// </summary>
    public void InitiateProjectile(){
		_elapsedTime = 0;
		initialPos = transform.position;
    }

    IEnumerator CalculateBallPrediction(Vector3 startVel, Vector3 startPos){
        // Yielding first defers the whole prediction to the next frame; predictionDone stays as it
        // was until then.
        yield return null;
        predictionDone = false;

        Vector3 expectedBallPos = startPos;
		Vector3 projectileStartPos = startPos;
		Vector3 velocity = startVel;

        int j = 0;
        float elapsedTime = 0f;
        float totalTime = 0f;
		// Positive root of ½g·t² + vy·t + y0 = 0, the time to fall to y = 0. For example, vy = 0
		// and y0 = 2 gives (0 − √39.2) / −9.8 ≈ 0.64 s.
		float flightTime = (-velocity.y - Mathf.Sqrt(velocity.y * velocity.y - 2 * gravity.y * startPos.y)) / gravity.y;

        bool didHitGround = false;

        arrayValToConsider = 0;

        for (int i = 0; i < predictForNoOfPoints; i++) {
			if(elapsedTime <= flightTime){
				// Position on the current arc; elapsedTime is advanced after use, so each step
				// shows the previous time point.
				expectedBallPos = 0.5f * gravity * elapsedTime * elapsedTime + velocity * elapsedTime + projectileStartPos;
				elapsedTime += timeInterval;
                totalTime += timeInterval;
			}
			else{
                // The first landing uses the preset post-bounce velocity; every later landing
                // reflects the current one.
                if(!didHitGround){
                    didHitGround = true;
                    velocity = velocityVectorAfterFirstBounce;
                }
                else{
                    velocity = GetPredictedReflectedVelocityVector(velocity, elapsedTime);
                }

                // The ball is pinned to ground height, and that spot becomes the origin of the
                // next arc. This step does not advance totalTime.
                expectedBallPos = new Vector3(expectedBallPos.x, ballPosYOnGround, expectedBallPos.z);
                projectileStartPos = expectedBallPos;
                
                // The new arc starts one interval in rather than at zero.
                elapsedTime = timeInterval;

                // Flight time of an arc that starts and ends at the same height is 2·vy / |g|; vy
                // = 4.9 gives 1 s.
                flightTime = Mathf.Abs((2 * velocity.y) / -gravity.y);
			}
            // Skips the sample whenever totalTime is still 0. A landing step keeps the previous
            // step's totalTime.
            if(i % sampleInterval == 0){
                if(totalTime > 0f){
                    if(j < 500){
                        pointsArr[j].pos = expectedBallPos;
                        pointsArr[j].time = totalTime;
                        pointsArr[j].isgrounded = didHitGround;
                    }
                    j++;
                }
            }
            
            // The prediction stops once speed drops to 1 or below, and the last stored index is
            // recorded.
            if (velocity.sqrMagnitude <= 1.0f){
                arrayValToConsider = j - 1;
                break;
            }

		}

        // If speed never dropped that low, the last stored sample is used instead.
        if(arrayValToConsider == 0){
            arrayValToConsider = j-1;
        }
        predictionDone = true;
    }

    /// <summary>
    /// Gives the velocity after a bounce. The y component is advanced by g·t to its landing value.
    /// x and z are scaled by 1 − 0.2·friction, which is 0.94 at the default 0.3. y is scaled by 1 −
    /// 2·friction, which is 0.4, and then flipped upward. Example: a start vy of 4.9 over 1 s
    /// becomes −4.9, then −1.96, then +1.96.
    /// </summary>
    Vector3 GetPredictedReflectedVelocityVector(Vector3 curVel, float t){
        curVel.y += gravity.y * t; 
        curVel.x *= (1f - friction*0.2f);
        curVel.y *= (1f - friction*2f);
        curVel.z *= (1f - friction*0.2f);
        curVel.y *= -1f;
        
        return curVel;
    }

    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime returns the fixed step. Past timeOfFlight, the
    /// post-bounce velocity is swapped in once when isFirstBounce is set; otherwise the ball is
    /// left where it is.
    /// </summary>
    private void FixedUpdate(){
        if(_elapsedTime <= timeOfFlight){
            transform.position = 0.5f * gravity * (_elapsedTime * _elapsedTime) + velocityVector * _elapsedTime + initialPos;

            _elapsedTime += Time.deltaTime;
            _totalTimeElapsed += Time.deltaTime;
        }
        else if(isFirstBounce){
            isFirstBounce = false;
            
            velocityVector = velocityVectorAfterFirstBounce;
        }
        else{
            return;
        }
    }
}
