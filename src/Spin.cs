using UnityEngine;

/// <summary>
/// Rotates by direction times speed degrees each frame. With speed 2 on the Y axis, that is 120
/// degrees per second at 60 fps.
/// </summary>
public class Spin : MonoBehaviour
{
    public float speed = 0.0f;
    public Vector3 direction = Vector3.zero;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(direction * speed);
    }
}
