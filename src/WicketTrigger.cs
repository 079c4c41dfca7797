using UnityEngine;

public class WicketTrigger : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        // This is an exact name match. An instantiated copy is named "BowlingBall(Clone)" and
        // won't match.
        if (other.name == "BowlingBall")
        {

        }
    }
}
