/*
 * Destroys its GameObject delay seconds after Start runs.
 */
using UnityEngine;

public class TimedObjectDestructor : MonoBehaviour
{
    public float delay = 0.0f;

    void Start()
    {
        Destroy(gameObject, delay);
    }
}
