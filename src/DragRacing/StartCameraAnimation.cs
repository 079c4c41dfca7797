/*
 * Update runs a state machine in which _elapsed times the current state and NextState resets it on
 * each change. INTRO waits introTime. BURNOUT and HELMET ease the camera toward their shot
 * transforms and move on when JohnPlayer.johnPlayer's animation state changes, so that player must
 * exist in those states.
 */
using UnityEngine;

namespace DragRacing
{
    /// <summary>
    /// Intro camera before the race: a fly-in, the burnout shot, then the helmet shot, which tells
    /// the rider to put the helmet on (wear_helmet); once the rider is ready it hands over to the
    /// dynamic camera (DYNAMICCAMERA).
    /// </summary>
    public class StartCameraAnimation : MonoBehaviour
    {
        public enum CAMERASTATES
        {
            INTRO,
            BURNOUT,
            HELMET,
            DYNAMICCAMERA
        }

        public static StartCameraAnimation startcam;

        public CAMERASTATES _cameraStates;
        public bool wear_helmet;

        public Transform burnoutShot;
        public Transform helmetShot;
        public float introTime = 2f;
        public float helmetShotTime = 1.5f;

        /// <summary>
        /// Seconds since the current state was entered.
        /// </summary>
        float _elapsed;

        void Awake()
        {
            if (startcam == null)
            {
                startcam = this;
            }
            _cameraStates = CAMERASTATES.INTRO;
            wear_helmet = false;
        }

        void OnDestroy()
        {
            if (startcam == this)
            {
                startcam = null;
            }
        }

        void Update()
        {
            _elapsed += Time.deltaTime;
            switch (_cameraStates)
            {
                case CAMERASTATES.INTRO:
                    if (_elapsed >= introTime)
                    {
                        NextState(CAMERASTATES.BURNOUT);
                    }
                    break;
                case CAMERASTATES.BURNOUT:
                    MoveTo(burnoutShot);
                    // Leaves on the rider's animation, not on time: any animation other than
                    // BURNOUT ends this shot.
                    if (JohnPlayer.johnPlayer._animationState != JohnPlayer.ANIMATIONSTATES.BURNOUT)
                    {
                        NextState(CAMERASTATES.HELMET);
                    }
                    break;
                case CAMERASTATES.HELMET:
                    MoveTo(helmetShot);
                    if (_elapsed >= helmetShotTime)
                    {
                        // Once set, wear_helmet stays true; only Awake clears it.
                        wear_helmet = true;
                    }
                    // If the rider reaches STARTIDLE before helmetShotTime, the state changes
                    // without wear_helmet being set.
                    if (JohnPlayer.johnPlayer._animationState == JohnPlayer.ANIMATIONSTATES.STARTIDLE)
                    {
                        NextState(CAMERASTATES.DYNAMICCAMERA);
                    }
                    break;
                case CAMERASTATES.DYNAMICCAMERA:
                    // No movement here; the camera stays where the helmet shot left it.
                    break;
            }
        }

        void NextState(CAMERASTATES state)
        {
            _cameraStates = state;
            _elapsed = 0f;
        }

        void MoveTo(Transform shot)
        {
            if (shot != null)
            {
                // Lerp by Time.deltaTime * 3 closes part of the remaining gap each frame, about 5%
                // at 60 fps (3 / 60). The camera eases in and never quite lands, and a null shot
                // leaves it still.
                transform.position = Vector3.Lerp(transform.position, shot.position, Time.deltaTime * 3f);
                transform.rotation = Quaternion.Lerp(transform.rotation, shot.rotation, Time.deltaTime * 3f);
            }
        }
    }
}
