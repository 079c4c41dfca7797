using UnityEngine;

namespace DragRacing
{
    /// <summary>
    /// Marks the bike's front wheel; the riders spin its transform as they move.
    /// </summary>
    public class WheelsRotation : MonoBehaviour
    {
    }

    /// <summary>
    /// Marks the bike's back wheel.
    /// </summary>
    public class WheelsRotation1 : MonoBehaviour
    {
    }
}
