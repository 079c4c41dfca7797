//--- Unity Engine ---
using UnityEngine;

/// <summary>
/// Logs collision enter and exit, and on every stay frame logs this object's name and the other
/// collider's name.
/// </summary>
public class CollisionCheck : MonoBehaviour
{

    public void OnCollisionEnter(Collision collision)
    {
        Debug.Log("Collision Enter");
    }

    public void OnCollisionExit(Collision collision)
    {
        Debug.Log("Collision Exit");
    }

    public void OnCollisionStay(Collision collision)
    {
        Debug.Log("Collision Stay for " + gameObject.name + " with " + collision.collider.name);
    }
}
