/*
 * Makes a hinged object react to clicks and to the bowling ball. A click pushes the rigidbody
 * along its forward axis in Acceleration mode and switches gravity on. Any collision makes the
 * body non-kinematic, and a hit by an object named with "BowlingBall" sets the HingeJoint axis to
 * the negated reflection of the ball's velocity about the contact normal. Start caches the
 * rigidbody used by both handlers.
 */
using UnityEngine;

public class RigidbodyForceApplier : MonoBehaviour
{
    Rigidbody _rigidBody;
    public float force = 1000f;
    public void Start()
    {
        _rigidBody = GetComponent<Rigidbody>();
    }


    public void OnMouseDown()
    {
        if (_rigidBody)
        {
            _rigidBody.AddForce(this.transform.forward * force , ForceMode.Acceleration);
            _rigidBody.useGravity = true;
        }
    }

    
    public void OnCollisionEnter(Collision collision)
    {
        _rigidBody.isKinematic = false;

        if (collision.gameObject.name.Contains("BowlingBall"))
        {
            Vector3 N = collision.contacts[0].normal;
            N.Normalize();

            Vector3 ballvel = GameMechanics.Instance._ballMovementScriptObj.velocityVector;

            // calculate reflection vector 
            // collissioned ball velocity - 2 * dotproduct(incidence vector, normal vector) * normal vector
            Vector3 Reflection = ballvel - 2 * Vector3.Dot(ballvel, N) * N;


            GetComponent<HingeJoint>().axis = -1 * Reflection.normalized;
        }
    }
}
