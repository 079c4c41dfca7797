/*
 * Drives the victory camera while the race result is WIN. The camera glides to the leftside point,
 * then orbits johnface on a horizontal circle, facing it every frame. After the orbit ends,
 * invokefade runs once 1.5 seconds later, sets the game state to RACEEND and holds the camera in
 * STOP.
 */
using UnityEngine;

namespace DragRacing
{
    public class EndCameraAnimation : MonoBehaviour
    {
        public enum ENDCAMERASTATES
        {
            LEFT,
            RIGHT,
            STOP
        }


        /// <summary>
        /// The first instance to wake becomes the static reference, and later ones leave it
        /// unchanged.
        /// </summary>
        public static EndCameraAnimation endCamera;
        public Transform leftside;
        public Transform johnface;
        Transform mytransform;
        float radius;
        public float rotation;

        public bool rollingcamera;

        bool endingrace;
        bool startposition;
        Vector3 center;

        public ENDCAMERASTATES endcam;

        void Awake()
        {
            if (endCamera == null)
            {
                endCamera = this;
            }
        }

        void Start()
        {
            mytransform = transform;
            // The orbit radius is only the x distance between the face and leftside; differences
            // in y and z are ignored.
            radius = Mathf.Abs(johnface.position.x - leftside.position.x);
            rollingcamera = false;

        }
        void Update()
        {
            switch (IGameManager.igameManager._raceResult)
            {
                case IGameManager.RACERESULT.WIN:
                    Wincamera();
                    break;

                case IGameManager.RACERESULT.LOSE:
                    break;

            }
        }

        Vector3 circle(Vector3 center, float rotation, float radius)
        {
            // Returns a point on a horizontal circle around center at angle rotation; at 0 it is
            // (center.x + radius, center.y, center.z).
            Vector3 pos = new Vector3(center.x + radius * Mathf.Cos(rotation), center.y, center.z + radius * Mathf.Sin(rotation));
            return pos;
        }

        void Wincamera()
        {
            switch (endcam)
            {
                case ENDCAMERASTATES.LEFT:
                    // A Lerp with factor deltaTime*3 covers a fixed share of the remaining gap
                    // each frame, so the camera slows as it nears the target. The switch needs
                    // both x and z within 0.05, and y is not checked.
                    mytransform.position = Vector3.Lerp(mytransform.position, leftside.position, Time.deltaTime * 3);
                    if (Mathf.Abs(mytransform.position.z - leftside.position.z) < 0.05f)
                    {
                        if (Mathf.Abs(mytransform.position.x - leftside.position.x) < 0.05f)
                        {
                            endcam = ENDCAMERASTATES.RIGHT;
                        }
                    }
                    // The center is refreshed on every LEFT frame, so the orbit uses johnface's
                    // position from the last LEFT frame, raised to half a unit above leftside.
                    center = johnface.position;
                    center.y = leftside.position.y + .5f;
                    break;

                case ENDCAMERASTATES.RIGHT:
                    rollingcamera = true;
                    if (rotation <= 1)
                    {
                        // Rotation is in radians and grows by 0.2 per second, so starting from 0
                        // the orbit sweeps just over one radian in about five seconds.
                        rotation += Time.deltaTime * 0.2f;
                    }
                    else
                    {
                        // This branch runs every frame, and endingrace makes the Invoke happen
                        // only once.
                        if (!endingrace)
                        {
                            Invoke("invokefade", 1.5f);
                            endingrace = true;
                        }
                    }

                    mytransform.position = circle(center, rotation, radius);

                    break;

                case ENDCAMERASTATES.STOP:

                    break;

            }
            mytransform.LookAt(johnface.position);

        }

        void invokefade()
        {
            IGameManager.igameManager._gameState = IGameManager.GAMESTATES.RACEEND;
            endcam = ENDCAMERASTATES.STOP;
        }

    }
}
