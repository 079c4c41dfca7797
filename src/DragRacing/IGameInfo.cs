/*
 * Holds the player's settings as enums on one shared instance. Awake reads the race mode and the
 * tutorial flag from PlayerPrefs, and the other settings keep their inspector values.
 */
using UnityEngine;

namespace DragRacing
{
    public class IGameInfo : MonoBehaviour 
    {
        public static IGameInfo igameInfo;
        public enum VIBRATION
        {
            ON,
            OFF,
        }
        public enum SFX
        {
            ON,
            OFF,
        }
        public enum TUTORIAL
        {
            ON,
            OFF,
        }
        public enum GAMEMODE
        {
            QUICK,
            CAREER,
        }
        public enum INPUTTYPE
        {
            TOUCH,
            ACCELEROMETER,
        }

        public SFX _sfx;
        public VIBRATION _vibration;
        public INPUTTYPE _inputtype;
        public TUTORIAL _tutorial;
        public GAMEMODE _gamemode;


        void Awake()
        {
            // Only the first instance is stored, but every instance still reads the preferences
            // below.
            if (igameInfo == null)
            {
                igameInfo = this;
            }

            // A raceMode other than "quick" or "career", including a missing one, leaves _gamemode
            // unchanged.
            if (PlayerPrefs.GetString("raceMode") == "quick")
            {
                _gamemode = GAMEMODE.QUICK;
            }
            else if (PlayerPrefs.GetString("raceMode") == "career")
            {
                _gamemode = GAMEMODE.CAREER;
            }

            // GetInt returns 0 for a missing key, so a fresh install turns the tutorial on.
            if(PlayerPrefs.GetInt("tutorial") == 0)
            {
                _tutorial = TUTORIAL.ON;
            }
            else if(PlayerPrefs.GetInt("tutorial") == 1)
            {
                _tutorial = TUTORIAL.OFF;
            }
            
        }
         
    }
}
