using UnityEngine;
using System.Collections.Generic;
using System;

namespace DragRacing
{
    /// <summary>
    /// Keeps lifetime and per-bike statistics in PlayerPrefs as "key#value" pairs joined by commas,
    /// and updates them once at the finish line.
    /// </summary>
    public class GameStats : MonoBehaviour 
    {
        public Dictionary<string, float> overviewstat = new Dictionary<string, float>();
        public Dictionary<string, float> bikestat = new Dictionary<string, float>();
        private bool register;
        private string bikeStat;

        void Start () 
        {
            overviewreader();
            bikestatsreader();
            register = false;
    	}
    	
    	void Update () 
        {
    	    // Runs once, when a result exists and the player has reached the finish line; the flag
    	    // stops repeat counting on later frames.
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
        /// An empty or malformed "overview" string throws here, since a split with no '#' has no
        /// second part; a repeated key throws on Add.
        /// </summary>
        void overviewreader()
        {
            string overviewRaw = PlayerPrefs.GetString("overview");
            string[] qt 
                = overviewRaw.Split(',');
            foreach (string q in qt)
            {
                string[] http_url = q.Split('#');
                overviewstat.Add(http_url[0], float.Parse(http_url[1]));
            }
        }
        void bikestatsreader()
        {
            string currBike = PlayerPrefs.GetString("currBike");
            // Per-bike stats live under the current bike's name plus "Stats", for example
            // "bike1Stats".
            bikeStat = PlayerPrefs.GetString(currBike+"Stats");

            string[] qt = bikeStat.Split(',');
            foreach (string q in qt)
            {
                string[] http_url = q.Split('#');
                bikestat.Add(http_url[0], float.Parse(http_url[1]));
            }
        }
        void overviewupdate()
        {

            // Top speed only ever grows.
            if (overviewstat["tSpeed"] < JohnPlayer.johnPlayer._maxSpeed)
            {
                overviewstat["tSpeed"] = JohnPlayer.johnPlayer._maxSpeed;
            }

            overviewstat["tDist"] += IGameManager.igameManager._trackLength;
          
            switch(IGameManager.igameManager._tracks)
            {
                case IGameManager.TRACKS.HALFMILE:
                    // The stored time is kept when it is larger, so fHalf, fQuad and fOct keep the
                    // longest time, not the shortest.
                    if (overviewstat["fHalf"] < JohnPlayer.johnPlayer._timer)
                    {
                        overviewstat["fHalf"] = JohnPlayer.johnPlayer._timer;
                    }
                    break;
            case IGameManager.TRACKS.QUADMILE:
                    if (overviewstat["fQuad"] < JohnPlayer.johnPlayer._timer)
                    {
                        overviewstat["fQuad"] = JohnPlayer.johnPlayer._timer;
                    }
                    break;
            case IGameManager.TRACKS.MILE:
                    // MILE results are stored under "fOct".
                    if (overviewstat["fOct"] < JohnPlayer.johnPlayer._timer)
                    {
                        overviewstat["fOct"] = JohnPlayer.johnPlayer._timer;
                    }
                    break;
            }

            // Always true here, since Update only calls this once a result exists.
            if (IGameManager.igameManager._raceResult != IGameManager.RACERESULT.EVALUATION)
            {
                overviewstat["tRaces"]++;
            }
            if (IGameManager.igameManager._raceResult == IGameManager.RACERESULT.WIN)
            {
                overviewstat["tVict"]++;
            }
        }

        void overviewwriter()
        {
            // The writer must name every key the reader expects; tBikes and tCash are written back
            // unchanged, and any key not listed is lost on save.
            string _write = "tSpeed#" + overviewstat["tSpeed"] + ",tBikes#" + overviewstat["tBikes"] + ",tDist#" + overviewstat["tDist"] + ",tCash#" + overviewstat["tCash"] +
                            ",fHalf#" + overviewstat["fHalf"] + ",fQuad#" + overviewstat["fQuad"] + ",fOct#" + overviewstat["fOct"] + ",tRaces#" + overviewstat["tRaces"] + ",tVict#" + overviewstat["tVict"]
                            ;
            PlayerPrefs.SetString("overview", _write);
            PlayerPrefs.Save();
            Debug.Log(_write);
        }
        void bikestatupdate()
        {
            // The bike level is overwritten each race, not compared.
            bikestat["tLevel"] =  JohnPlayer.johnPlayer.jp._bikeLevel;

            if (bikestat["tSpeed"] < JohnPlayer.johnPlayer._maxSpeed)
            {
                bikestat["tSpeed"] = JohnPlayer.johnPlayer._maxSpeed;
            }

            switch (IGameManager.igameManager._tracks)
            {
                case IGameManager.TRACKS.HALFMILE:
                    if (bikestat["fHalf"] < JohnPlayer.johnPlayer._timer)
                    {
                        bikestat["fHalf"] = JohnPlayer.johnPlayer._timer;
                    }
                    break;
                case IGameManager.TRACKS.QUADMILE:
                    if (bikestat["fQuad"] < JohnPlayer.johnPlayer._timer)
                    {
                        bikestat["fQuad"] = JohnPlayer.johnPlayer._timer;
                    }
                    break;
                case IGameManager.TRACKS.MILE:
                    if (bikestat["fOct"] < JohnPlayer.johnPlayer._timer)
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
            string _write = "tLevel#" + bikestat["tLevel"] + ",tSpeed#" + bikestat["tSpeed"] + 
                            ",fHalf#" + bikestat["fHalf"] + ",fQuad#" + bikestat["fQuad"] + ",fOct#" + bikestat["fOct"] +
                            ",tDist#" + bikestat["tDist"] +  ",tVict#" + bikestat["tVict"]
                            ;

            // The key is looked up again at save time, so a change of "currBike" mid-race writes
            // these stats to the other bike.
            string currBike = PlayerPrefs.GetString("currBike")+"Stats";
                            
            PlayerPrefs.SetString(currBike, _write);
            PlayerPrefs.Save();
            Debug.Log(_write);
        }
    }
}
