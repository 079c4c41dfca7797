/*
 * Fades the "fadeout" tint toward opaque black while the game state is FADEOUT and gameplay is
 * RUNNING, and shows the game-over object once the screen is mostly dark. Pausing freezes the
 * fade.
 */
using UnityEngine;

namespace DragRacing
{
public class Fadeout : MonoBehaviour {

        Color fadeout_color;
        Color black_color;


        void Start()
        {
            fadeout_color = new Color(0,0, 0, 0);
            GameObject.Find("fadeout").GetComponent<Renderer>().material.SetColor("_TintColor", fadeout_color);
            black_color = new Color(0,0, 0, 1f);

            Vector3 t = transform.localPosition;
            t.z += 2;
            transform.localPosition = t;
        }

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
            if (IGameManager.igameManager._gameState == IGameManager.GAMESTATES.FADEOUT)
            {
                // With factor deltaTime, alpha closes about 1 - e^-t of the gap after t seconds,
                // so starting from 0 it reaches 0.8 about 1.6 seconds after the fade begins.
                fadeout_color = Color.Lerp(fadeout_color, black_color, Time.deltaTime);
                GameObject.Find("fadeout").GetComponent<Renderer>().material.SetColor("_TintColor", fadeout_color);

                if (fadeout_color.a >= 0.8f)
                {

                    // The activeSelf check avoids calling SetActive again on later frames that
                    // stay above 0.8.
                    if (IGameManager.igameManager._gameover.activeSelf == false)
                    {
                        IGameManager.igameManager._gameover.SetActive(true);
                    }
                }
            }
        }
	}
}
