using UnityEngine;

/// <summary>
/// Spins the object about the X axis at a rate of angle per second, independent of frame rate.
/// </summary>
public class FakeBallRotation : MonoBehaviour
{

    public float angle = 20f;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        transform.RotateAround(Vector3.right, angle * Time.deltaTime);
    }
}
