/*
 * Fades a full-screen tint on the object named "fadeout" between opaque and fully transparent
 * black. Start makes it opaque. While fading is true, LateUpdate steps the colour each frame: it
 * fades to transparent, then once back to opaque, then to transparent again, where it stays.
 */
using UnityEngine;

namespace DragRacing
{
public class FadeIn : MonoBehaviour {

        public enum FADESTATE
        {
            FADEIN,
            FADEOUT
        }
        public static FadeIn _fadein;

        Color fadein_color;
        Color white_color;
        Color black_color;

        public bool fadeout = true;
        public bool fading;

        public float fadeinspeed=1f;
        public float fadeoutspeed=1f;

        public FADESTATE _fadestate;

        void Awake()
        {
            if (_fadein == null)
            {
                _fadein = this;
            }
        }

        void Start()
        {
            fadein_color = new Color(0,0, 0, 1f);
            black_color = new Color(0, 0, 0, 1f);
            GameObject.Find("fadeout").GetComponent<Renderer>().material.SetColor("_TintColor", fadein_color);

            white_color = new Color(0,0, 0, 0);
            fadeout = true;

            // These values override any inspector values for the two speeds.
            fadeinspeed = 4;
            fadeoutspeed = 1.5f;

        }

        void Update()
        {

        }



        void LateUpdate()
        {
            if(fading)
            fade(fadeinspeed, fadeoutspeed);
        }

        void fade(float speed1, float speed2)
        {


            switch (_fadestate)
            {
                case FADESTATE.FADEIN:

                    // The material gets the colour from before this frame's step, so the screen
                    // lags the stored value by one frame.
                    GameObject.Find("fadeout").GetComponent<Renderer>().material.SetColor("_TintColor", fadein_color);
                    // Color.Lerp moves a deltaTime*speed share of the gap each frame; at 60 fps
                    // with speed 4 that is about 6.7%, so alpha falls almost exponentially toward
                    // 0.
                    fadein_color = Color.Lerp(fadein_color, white_color, Time.deltaTime * speed1);
                    // The fadeout flag limits the switch to one round: after the FADEOUT branch
                    // clears it, FADEIN keeps approaching transparency without switching again.
                    if (fadeout)
                        if (fadein_color.a <= 0.001f)
                        {
                            _fadestate = FADESTATE.FADEOUT;
                            fadeout = false;
                        }
                    break;

                case FADESTATE.FADEOUT:
                    GameObject.Find("fadeout").GetComponent<Renderer>().material.SetColor("_TintColor", fadein_color);
                    fadein_color = Color.Lerp(fadein_color, black_color, Time.deltaTime * speed2);
                    if (fadein_color.a >= 0.98f)
                    {
                        fadeout = false;
                        _fadestate = FADESTATE.FADEIN;

                    }
                    break;
            }
        }
	}
}
