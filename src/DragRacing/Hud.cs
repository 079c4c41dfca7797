/*
 * Runs the in-race dashboard. Start picks the tachometer texture by rpm limit and, with nitro on,
 * sets the nitro button's first look. On each running frame it turns the rev needle, shows gear,
 * speed and race time, lights four shift lamps around the current gear's green zone, shows a shift
 * prompt and moves the HUD itself. lights sets _perfectShift and vibrate_once, and update reads
 * vibrate_once later in the same frame. Because of this order, the vibration lands in the frame
 * where the rpm enters the green window.
 */
using UnityEngine;

namespace DragRacing
{
    public class Hud : MonoBehaviour
    {
        /// <summary>
        /// Set to the first instance in Awake; later instances leave it unchanged.
        /// </summary>
        public static Hud _hud;
        Transform mytransfrom;

        public GameObject accelerator,
                          meter,
                          shift,
                          nos,
                          niddle,
                          shift_light1,
                          shift_light2,
                          shift_light3,
                          shift_light4;

        public Transform hud_pos1,
                         hud_pos2;
     

        public Texture light1,
                       light2,
                       light3,
                       light4,
                       light4a,
                       alpha,

                       meter_11,
                       meter_12,
                       meter_14,
                       meter_16,
                       meter_18;

        /// <summary>
        /// shift_button: 0 idle, 1 pressed. nos_button: 0 set at start, 1 idle and 2 pressed during
        /// the race.
        /// </summary>
        public Texture[] shift_button = new Texture[2];
        public Texture[] nos_button = new Texture[3];

        float _rotation;
        /// <summary>
        /// A GUI-coordinate box around the accelerator, refreshed only during PRELAUNCH.
        /// </summary>
        public Rect _acceleratorRect;
        public TextMesh _gearText,
                        _speedText,
                        _timeText,
                        shifttextmesh;
        public Transform shifttextposition;
        /// <summary>
        /// True only on frames where rpm is inside the green window below sixth gear; lights
        /// recomputes it every frame.
        /// </summary>
        public bool _perfectShift;

        Vector3 initialposition;
        SHIFTTEXT _shiftText;
        /// <summary>
        /// lights sets this on every frame the rpm is in the green window, and update clears it
        /// after the vibration check, so the handset vibrates on each such frame.
        /// </summary>
        public bool vibrate_once;


        void Awake()
        {
            if (_hud == null)
            {
                _hud = this;
            }
        }


        public enum SHIFTTEXT
        {
            GETREADY,
            NOW,
            SHIFT,
            NILL
        }


        void Start()
        {
            mytransfrom = transform;

            _shiftText = SHIFTTEXT.NILL;

            if (JohnPlayer.johnPlayer._nitroEnable)
            {
                nos.GetComponent<Renderer>().material.mainTexture = nos_button[0];
            }

            // Exact float matches pick one of five meters; any other limit keeps the material's
            // current texture.
            if (JohnPlayer.johnPlayer._rpmLimit == 11000f)
            {
                meter.GetComponent<Renderer>().material.mainTexture = meter_11;
            }

            if (JohnPlayer.johnPlayer._rpmLimit == 12000f)
            {
                meter.GetComponent<Renderer>().material.mainTexture = meter_12;
            }

            if (JohnPlayer.johnPlayer._rpmLimit == 14000f)
            {
                meter.GetComponent<Renderer>().material.mainTexture = meter_14;
            }

            if (JohnPlayer.johnPlayer._rpmLimit == 16000f)
            {
                meter.GetComponent<Renderer>().material.mainTexture = meter_16;
            }

            if (JohnPlayer.johnPlayer._rpmLimit == 18000f)
            {
                meter.GetComponent<Renderer>().material.mainTexture = meter_18;
            }
        }

        /// <summary>
        /// Only RUNNING refreshes the HUD; PAUSE and any other state freeze it.
        /// </summary>
        void Update()
        {
            switch (IGameManager.igameManager._gamePlayState)
            {
                case IGameManager.GAMEPLAYSTATE.RUNNING:
                    update();
                    break;
                case IGameManager.GAMEPLAYSTATE.PAUSE:
                    break;
            }
        }

        void update()
        {
            if (JohnPlayer.johnPlayer._gameState == JohnPlayer.GAMESTATES.PRELAUNCH)
            {
                Vector3 _acceleratorPosition = IInputManager._Iinput.hudcamera.WorldToScreenPoint(accelerator.transform.position);
                // Flips the screen y with Screen.height - y to get GUI coordinates, then centres a
                // 128 by 128 box on the point by subtracting 64.
                _acceleratorRect = new Rect(_acceleratorPosition.x - 64, Screen.height - _acceleratorPosition.y - 64, 128, 128);
            }

            //clamp the niddle
            _rotation = -155.16f + ((307.66f) * (JohnPlayer.johnPlayer._rpm / JohnPlayer.johnPlayer._rpmLimit));
            // The needle sweeps 307.66 degrees from -155.16 at zero rpm to 152.5 at the limit; at
            // half the limit it points to about -1.33. The clamp keeps rpm outside 0 to the limit
            // on the dial.
            _rotation = Mathf.Clamp(_rotation, -155.16f, 152.5f);

            niddle.transform.localRotation = Quaternion.Euler(270, _rotation, 0);

            // update the text values
            _gearText.text = JohnPlayer._Gear == 0 ? "N" : string.Empty + JohnPlayer._Gear;
            // Speed is rounded to two decimals with halves away from zero.
            _speedText.text = string.Empty + System.Math.Round(JohnPlayer._BikeSpeed, 2, System.MidpointRounding.AwayFromZero);

            // lights
            lights();

            // Glides the HUD to hud_pos1 in IDLE or to hud_pos2 at WINLINE; in other states it
            // stays where it is.
            hud_postions();

            if (JohnPlayer.johnPlayer._gameState == JohnPlayer.GAMESTATES.ONGAME)
            {
                shift_text();
            }
            else
            {
                shifttextmesh.text = string.Empty;
            }

            // With vibration off, the handset does not vibrate.
            if(vibrate_once)
            {
                if (IGameInfo.igameInfo._vibration != IGameInfo.VIBRATION.OFF)
                {
                    Handheld.Vibrate();
                }

                vibrate_once = false;
            }

            if (JohnPlayer.johnPlayer._gameState == JohnPlayer.GAMESTATES.ONGAME)
            {
                // A small random step each frame while racing; it is never undone, so the HUD
                // wanders until the IDLE or WINLINE lerp pulls it back. With vibration off it stays.
                if (IGameInfo.igameInfo._vibration != IGameInfo.VIBRATION.OFF)
                {
                    mytransfrom.localPosition += Random.insideUnitSphere * Time.deltaTime * 0.01f;
                }

                // Hides the accelerator once the race starts; nothing here shows it again.
                if (accelerator.active)
                {
                    accelerator.active = false;
                }

            }

           

            // The shift button looks pressed only while the shift input is held and a higher gear
            // exists.
            if (IInputManager._Iinput._gearShift && JohnPlayer._Gear < 6)
            {
                shift.GetComponent<Renderer>().material.mainTexture = shift_button[1];
            }
            else
            {
                shift.GetComponent<Renderer>().material.mainTexture = shift_button[0];
            }

            // ontime display
            if (JohnPlayer.johnPlayer._gameState == JohnPlayer.GAMESTATES.ONGAME)
            {
                // Race time shows three decimals; outside ONGAME the last value stays on screen.
                _timeText.text = string.Empty + System.Math.Round(Timer._timer.seconds, 3, System.MidpointRounding.AwayFromZero);
            }

            // Without nitro the method returns here and never touches the nos button.
            if (!JohnPlayer.johnPlayer._nitroEnable)
            {
                return;
            }

            if (IInputManager._Iinput._nitroShift)
            {
                nos.GetComponent<Renderer>().material.mainTexture = nos_button[2];
            }
            else
            {
                nos.GetComponent<Renderer>().material.mainTexture = nos_button[1];
            }
        }

        /// <summary>
        /// Each lamp compares rpm with this gear's entry in _greenZone. With a green zone of 9000,
        /// the first three lamps light above 7500, 8000 and 8500. An rpm exactly on a threshold
        /// matches neither branch, so that lamp keeps last frame's texture.
        /// </summary>
        void lights()
        {
            if (JohnPlayer.johnPlayer._rpm > JohnPlayer.johnPlayer._greenZone[JohnPlayer._Gear] - 1500f)
            {
                shift_light1.GetComponent<Renderer>().material.mainTexture = light1;
                _perfectShift = false;
            }
            else if (JohnPlayer.johnPlayer._rpm < JohnPlayer.johnPlayer._greenZone[JohnPlayer._Gear] - 1500f)
            {
                shift_light1.GetComponent<Renderer>().material.mainTexture = alpha;
                _perfectShift = false;
            }

            if (JohnPlayer.johnPlayer._rpm > JohnPlayer.johnPlayer._greenZone[JohnPlayer._Gear] - 1000)
            {
                shift_light2.GetComponent<Renderer>().material.mainTexture = light2;
                _perfectShift = false;
            }
            else if (JohnPlayer.johnPlayer._rpm < JohnPlayer.johnPlayer._greenZone[JohnPlayer._Gear] - 1000)
            {
                shift_light2.GetComponent<Renderer>().material.mainTexture = alpha;
                _perfectShift = false;
            }

            if (JohnPlayer.johnPlayer._rpm > JohnPlayer.johnPlayer._greenZone[JohnPlayer._Gear] - 500)
            {
                shift_light3.GetComponent<Renderer>().material.mainTexture = light3;
                _perfectShift = false;
            }
            else if (JohnPlayer.johnPlayer._rpm < JohnPlayer.johnPlayer._greenZone[JohnPlayer._Gear] - 500)
            {
                shift_light3.GetComponent<Renderer>().material.mainTexture = alpha;
                _perfectShift = false;
            }



            // The fourth lamp lights inside a window _greenZoneLength wide and centred on the
            // green zone: a length of 1000 around 9000 covers 8500 up to but not including 9500.
            // In sixth gear the window still matches but nothing changes. Above the window the
            // next check switches the lamp to light4a.
            if (JohnPlayer.johnPlayer._rpm >= JohnPlayer.johnPlayer._greenZone[JohnPlayer._Gear] - JohnPlayer.johnPlayer._greenZoneLength / 2 && JohnPlayer.johnPlayer._rpm < JohnPlayer.johnPlayer._greenZone[JohnPlayer._Gear] + JohnPlayer.johnPlayer._greenZoneLength / 2)
            {
                if (JohnPlayer._Gear < 6)
                {
                    shift_light4.GetComponent<Renderer>().material.mainTexture = light4;
                    _perfectShift = true;
                    vibrate_once = true;
                }
            }

            else if (JohnPlayer.johnPlayer._rpm < JohnPlayer.johnPlayer._greenZone[JohnPlayer._Gear])
            {
                shift_light4.GetComponent<Renderer>().material.mainTexture = alpha;
                _perfectShift = false;
            }

            if (JohnPlayer.johnPlayer._rpm > JohnPlayer.johnPlayer._greenZone[JohnPlayer._Gear] + JohnPlayer.johnPlayer._greenZoneLength / 2)
            {
                shift_light4.GetComponent<Renderer>().material.mainTexture = light4a;
                _perfectShift = false;
            }
        }

        /// <summary>
        /// Lerp with Time.deltaTime * 5 closes a share of the remaining gap each frame, about 8% at
        /// 60 frames per second, so the HUD eases in rather than jumping.
        /// </summary>
        void hud_postions()
        {
            switch (JohnPlayer.johnPlayer._gameState)
            {
                case JohnPlayer.GAMESTATES.IDLE:
                    mytransfrom.position = Vector3.Lerp(mytransfrom.position, hud_pos1.position, Time.deltaTime * 5);
                    break;
                case JohnPlayer.GAMESTATES.WINLINE:
                    mytransfrom.position = Vector3.Lerp(mytransfrom.position, hud_pos2.position, Time.deltaTime * 5);
                    break;
            }
        }

        /// <summary>
        /// Picks a prompt from rpm relative to the green zone, and later checks overwrite earlier
        /// ones. With a green zone of 9000, rpm 8300 gives GETREADY and 8700 gives NOW. Between
        /// 3000 and 750 below the zone no check fires, so last frame's prompt stays. During an rpm
        /// drop or in sixth gear the prompt is NILL.
        /// </summary>
        void shift_text()
        {

             if (!JohnPlayer.johnPlayer._rpmDrop && JohnPlayer._Gear < 6)
            {
                if (JohnPlayer.johnPlayer._rpm < JohnPlayer.johnPlayer._greenZone[JohnPlayer._Gear] - 3000f ||
                         JohnPlayer.johnPlayer._rpm > JohnPlayer.johnPlayer._greenZone[JohnPlayer._Gear] + 1000f)
                {
                    _shiftText = SHIFTTEXT.NILL;
                }

                if (JohnPlayer.johnPlayer._rpm >= JohnPlayer.johnPlayer._greenZone[JohnPlayer._Gear] - 750f)
                {
                    _shiftText = SHIFTTEXT.GETREADY;
                }

               

                if (JohnPlayer.johnPlayer._rpm >= JohnPlayer.johnPlayer._greenZone[JohnPlayer._Gear] - 400f)
                {
                    _shiftText = SHIFTTEXT.NOW;
                }

                if (JohnPlayer.johnPlayer._rpm >= JohnPlayer.johnPlayer._greenZone[JohnPlayer._Gear])
                {
                    _shiftText = SHIFTTEXT.SHIFT;
                }
            }
            else
            {
                _shiftText = SHIFTTEXT.NILL;
            }



            switch (_shiftText)
            {
                case SHIFTTEXT.GETREADY:
                    shifttextmesh.text = "GET READY!!";
                    // Only GETREADY moves the text into place, quickly at Time.deltaTime * 30; NOW
                    // and SHIFT keep whatever position it reached.
                    shifttextmesh.transform.localPosition = Vector3.Lerp(shifttextmesh.transform.localPosition, shifttextposition.localPosition, Time.deltaTime * 30);
                    break;
                case SHIFTTEXT.NOW:
                    shifttextmesh.text = "    \t     ";
                    break;
                case SHIFTTEXT.SHIFT:
                    shifttextmesh.text = "   SHIFT   ";
                    break;
                case SHIFTTEXT.NILL:
                    shifttextmesh.text = string.Empty;
                    // NILL eases the text down toward local y -2 and keeps x and z.
                    Vector3 _pos = shifttextmesh.transform.localPosition;
                    _pos.y = -2f;
                    shifttextmesh.transform.localPosition = Vector3.Lerp(shifttextmesh.transform.localPosition, _pos, Time.deltaTime * 10);
                    break;
            }
        }

    }
}
