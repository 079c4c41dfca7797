/*
 * Keeps long-term race records in PlayerPrefs. At start it parses the "overview" record and the
 * current bike's record into two dictionaries. When the player reaches the win line after the
 * result is decided, it updates both and writes them back. Each record is a comma-separated list
 * of key#value pairs with invariant-culture numbers, for example "tSpeed#212.5,tBikes#3". The
 * register flag lets this save run once, so a race adds its distance, race count and win a single
 * time.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Globalization;

namespace DragRacing
{
    public class GameStats : MonoBehaviour 
    {
        /// <summary>
        /// Keys are record names such as tSpeed or fHalf; the update and writer methods index them
        /// directly, so a record missing any of them throws KeyNotFoundException.
        /// </summary>
        public Dictionary<string, float> overviewstat = new Dictionary<string, float>();
        public Dictionary<string, float> bikestat = new Dictionary<string, float>();
        private bool register;
        private string bikeStat;

        /// <summary>
        /// Always writes '.' as the decimal mark, matching the invariant parse in the readers; a
        /// culture that writes a decimal comma would split a pair at the record's ',' separator.
        /// </summary>
        private static string Inv(float v)
        {
            return v.ToString(CultureInfo.InvariantCulture);
        }

        void Start () 
        {
            overviewreader();
            bikestatsreader();
            register = false;
    	}
    	
    	void Update () 
        {
    	    // The whole save runs only after the result leaves EVALUATION and the player's state
    	    // is WINLINE; register then blocks it on every later frame.
    	    if(IGameManager.igameManager._raceResult != IGameManager.RACERESULT.EVALUATION && JohnPlayer.johnPlayer._gameState == JohnPlayer.GAMESTATES.WINLINE && !register)
            {
                overviewupdate();
                overviewwriter();

                bikestatupdate();
                bikestatswriter();

                register = true;
            }
    	}
        /// <summary>
        /// Expects the key to hold a full record. An empty value splits into one entry with no '#',
        /// so reading index 1 throws, and a repeated key makes Add throw.
        /// </summary>
        void overviewreader()
        {
            string overviewRaw = PlayerPrefs.GetString("overview");
            string[] qt 
                = overviewRaw.Split(',');
            foreach (string q in qt)
            {
                string[] http_url = q.Split('#');
                overviewstat.Add(http_url[0], float.Parse(http_url[1], CultureInfo.InvariantCulture));
            }
        }
        void bikestatsreader()
        {
            string currBike = PlayerPrefs.GetString("currBike");
            // The key is the current bike's name plus "Stats", so each bike keeps its own record.
            bikeStat = PlayerPrefs.GetString(currBike+"Stats");

            string[] qt = bikeStat.Split(',');
            foreach (string q in qt)
            {
                string[] http_url = q.Split('#');
                bikestat.Add(http_url[0], float.Parse(http_url[1], CultureInfo.InvariantCulture));
            }
        }
        void overviewupdate()
        {

            // Top speed only ever rises, while distance grows by this track's length every race.
            if (overviewstat["tSpeed"] < JohnPlayer.johnPlayer._maxSpeed)
            {
                overviewstat["tSpeed"] = JohnPlayer.johnPlayer._maxSpeed;
            }

            overviewstat["tDist"] += IGameManager.igameManager._trackLength;
          
            switch(IGameManager.igameManager._tracks)
            {
                case IGameManager.TRACKS.HALFMILE:
                    // The stored time is replaced only by a smaller one, so fHalf, fQuad and fOct
                    // keep the shortest time; 0 means no time yet.
                    if (overviewstat["fHalf"] == 0 || overviewstat["fHalf"] > JohnPlayer.johnPlayer._timer)
                    {
                        overviewstat["fHalf"] = JohnPlayer.johnPlayer._timer;
                    }
                    break;
            case IGameManager.TRACKS.QUADMILE:
                    if (overviewstat["fQuad"] == 0 || overviewstat["fQuad"] > JohnPlayer.johnPlayer._timer)
                    {
                        overviewstat["fQuad"] = JohnPlayer.johnPlayer._timer;
                    }
                    break;
            case IGameManager.TRACKS.MILE:
                    if (overviewstat["fOct"] == 0 || overviewstat["fOct"] > JohnPlayer.johnPlayer._timer)
                    {
                        overviewstat["fOct"] = JohnPlayer.johnPlayer._timer;
                    }
                    break;
            }

            if (IGameManager.igameManager._raceResult != IGameManager.RACERESULT.EVALUATION)
            {
                overviewstat["tRaces"]++;
            }
            // tRaces counts every decided race, but tVict counts only wins.
            if (IGameManager.igameManager._raceResult == IGameManager.RACERESULT.WIN)
            {
                overviewstat["tVict"]++;
            }
        }

        void overviewwriter()
        {
            // Writes exactly these nine keys in this order. Any other key read at start is
            // dropped, and tBikes and tCash go back unchanged.
            string _write = "tSpeed#" + Inv(overviewstat["tSpeed"]) + ",tBikes#" + Inv(overviewstat["tBikes"]) + ",tDist#" + Inv(overviewstat["tDist"]) + ",tCash#" + Inv(overviewstat["tCash"]) +
                            ",fHalf#" + Inv(overviewstat["fHalf"]) + ",fQuad#" + Inv(overviewstat["fQuad"]) + ",fOct#" + Inv(overviewstat["fOct"]) + ",tRaces#" + Inv(overviewstat["tRaces"]) + ",tVict#" + Inv(overviewstat["tVict"])
                            ;
            PlayerPrefs.SetString("overview", _write);
            PlayerPrefs.Save();
            Debug.Log(_write);
        }
        void bikestatupdate()
        {
            // The level is overwritten with the current one rather than compared, unlike the speed
            // and the times.
            bikestat["tLevel"] =  JohnPlayer.johnPlayer.jp._bikeLevel;

            if (bikestat["tSpeed"] < JohnPlayer.johnPlayer._maxSpeed)
            {
                bikestat["tSpeed"] = JohnPlayer.johnPlayer._maxSpeed;
            }

            switch (IGameManager.igameManager._tracks)
            {
                case IGameManager.TRACKS.HALFMILE:
                    if (bikestat["fHalf"] == 0 || bikestat["fHalf"] > JohnPlayer.johnPlayer._timer)
                    {
                        bikestat["fHalf"] = JohnPlayer.johnPlayer._timer;
                    }
                    break;
                case IGameManager.TRACKS.QUADMILE:
                    if (bikestat["fQuad"] == 0 || bikestat["fQuad"] > JohnPlayer.johnPlayer._timer)
                    {
                        bikestat["fQuad"] = JohnPlayer.johnPlayer._timer;
                    }
                    break;
                case IGameManager.TRACKS.MILE:
                    if (bikestat["fOct"] == 0 || bikestat["fOct"] > JohnPlayer.johnPlayer._timer)
                    {
                        bikestat["fOct"] = JohnPlayer.johnPlayer._timer;
                    }
                    break;
            }

            bikestat["tDist"] += IGameManager.igameManager._trackLength;

            if (IGameManager.igameManager._raceResult == IGameManager.RACERESULT.WIN)
            {
                bikestat["tVict"]++;
            }
        }
        void bikestatswriter()
        {
            string _write = "tLevel#" + Inv(bikestat["tLevel"]) + ",tSpeed#" + Inv(bikestat["tSpeed"]) + 
                            ",fHalf#" + Inv(bikestat["fHalf"]) + ",fQuad#" + Inv(bikestat["fQuad"]) + ",fOct#" + Inv(bikestat["fOct"]) +
                            ",tDist#" + Inv(bikestat["tDist"]) +  ",tVict#" + Inv(bikestat["tVict"])
                            ;

            // Rebuilds the same key that bikestatsreader used, reading "currBike" again at write
            // time.
            string currBike = PlayerPrefs.GetString("currBike")+"Stats";
                            
            PlayerPrefs.SetString(currBike, _write);
            PlayerPrefs.Save();
            Debug.Log(_write);
        }
    }
}
