using UnityEngine;

namespace DragRacing
{
    /// <summary>
    /// Race camera: follows the player's bike at a fixed offset, pulling back as speed grows.
    /// A gear shift (_gearshift, set by the player) gives the camera one short kick, then the flag
    /// is cleared.
    /// </summary>
    public class Dynamic_Camera : MonoBehaviour
    {
        public static bool _gearshift;

        public Vector3 offset = new Vector3(2f, 1.5f, -4f);
        public float speedPullBack = 0.01f;
        public float shiftKick = 0.3f;
        public float shiftTime = 0.2f;

        float _shiftElapsed;

        void OnEnable()
        {
            _gearshift = false;
            _shiftElapsed = 0f;
        }

        void LateUpdate()
        {
            if (JohnPlayer.johnPlayer == null)
            {
                return;
            }
            Vector3 position = JohnPlayer.johnPlayer.transform.position + offset;
            position.z -= JohnPlayer._BikeSpeed * speedPullBack;
            if (_gearshift)
            {
                _shiftElapsed += Time.deltaTime;
                position.z -= shiftKick;
                if (_shiftElapsed >= shiftTime)
                {
                    _gearshift = false;
                    _shiftElapsed = 0f;
                }
            }
            transform.position = position;
            transform.LookAt(JohnPlayer.johnPlayer.transform.position);
        }
    }
}
