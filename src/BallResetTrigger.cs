/*
 * When a collider with BallMovement enters this trigger, the ball is not connected with the bat
 * and special mode is on, the ball's state is cleared and its reset sequence runs.
 */
using UnityEngine;
using Privador;

public class BallResetTrigger : MonoBehaviour
{
    public void OnTriggerEnter(Collider other)
    {
        BallMovement ball = other.GetComponent<BallMovement>();
        if (ball != null)
        {
            if (GameMechanics.Instance.IsConnectedWithBat == false)
            {
                if (GameManager.Instance.IsSpecialMode())
                {
                    ball.ChangeBallState(BallMovement.BallState.NONE);
                    ball.InvokeResetSequence();
                }
            }
        }
    }
}
