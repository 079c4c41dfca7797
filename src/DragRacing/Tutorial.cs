using UnityEngine;

namespace DragRacing
{
    /// <summary>
    /// First-race hints, shown while the tutorial is on: what to do at each step of the race.
    /// IGameManager enables it from the saved tutorial setting.
    /// </summary>
    public class Tutorial : MonoBehaviour
    {
        public TextMesh hintText;

        void OnDisable()
        {
            if (hintText != null)
            {
                hintText.text = string.Empty;
            }
        }

        void Update()
        {
            if (hintText == null || JohnPlayer.johnPlayer == null)
            {
                return;
            }
            bool shake = IGameInfo.igameInfo._inputtype == IGameInfo.INPUTTYPE.ACCELEROMETER;
            switch (JohnPlayer.johnPlayer._gameState)
            {
                case JohnPlayer.GAMESTATES.IDLE:
                    hintText.text = shake ? "SHAKE TO REV UP" : "HOLD THE ACCELERATOR TO REV UP";
                    break;
                case JohnPlayer.GAMESTATES.PRELAUNCH:
                    hintText.text = "KEEP THE NEEDLE IN THE GREEN ZONE AND WAIT FOR THE GREEN LIGHT";
                    break;
                case JohnPlayer.GAMESTATES.ONGAME:
                    hintText.text = shake ? "SHAKE TO SHIFT WHEN THE LIGHTS ARE ON" : "TAP SHIFT WHEN THE LIGHTS ARE ON";
                    break;
                default:
                    hintText.text = string.Empty;
                    break;
            }
        }
    }
}
