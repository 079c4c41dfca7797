/*
 * Holds career totals in static int counters and moves them through PlayerProfileSystem as
 * strings. SaveUserDetails writes every counter and then persists the map. LoadUserDetails reloads
 * from PlayerPrefs and parses each counter, using 0 for any that are absent. SaveChallengeData
 * records the current challenge slot with the match's overs and target, then advances the slot.
 * The profile reference is taken in Awake, so the helpers depend on Awake having run.
 */
using System;
using System.Text;
using UnityEngine;
using Privador;


namespace Privador
{
    public class PlayerStats:SingleTon<PlayerStats> {
        private PlayerProfileSystem ps;

        


        /// <summary>
        /// The counters are static and are shared by every instance, not stored per object.
        /// </summary>
        public static int TotalNoOfRuns=0;

		public static int TotalNoOfFours;
		public static int TotalNoOfSixes;
		public static int TotalNoOfWickets;
		public static int TotalNoOf_HatTrickWickets;
		public static int TotalNoOfWins;
		public static int TotalNoOf_TournamentCupWins;
        public static int TotalNoOf_HalfCenturies;
        public static int TotalNoOf_Centuries;


		private static PlayerStats _instance;
		/// <summary>
		/// Selects the Challenge_N key and cycles 1 to 5. It is not written to the profile, so it
		/// starts at 1 again for each new instance.
		/// </summary>
		public int chalenge_no=1;

        private void Awake()
        {
            ps=SingleTon<PlayerProfileSystem>.Instance;
        }

        public void SaveUserDetails() {
            SetPlayerData(EnumData._Stats.TotalRunScored, TotalNoOfRuns.ToString());                  
            SetPlayerData(EnumData._Stats.TotalNoOfFours, TotalNoOfFours.ToString());
			SetPlayerData(EnumData._Stats.TotalNoOfSixes, TotalNoOfSixes.ToString());
			SetPlayerData(EnumData._Stats.TotalNoOfWickets, TotalNoOfWickets.ToString());
			SetPlayerData(EnumData._Stats.TotalNoOfHatTrickWickets, TotalNoOf_HatTrickWickets.ToString());
			SetPlayerData (EnumData._Stats.TotalNoOfWins, TotalNoOfWins.ToString());
			SetPlayerData (EnumData._Stats.TotalNoOfTournamentWins, TotalNoOf_TournamentCupWins.ToString());
            SetPlayerData(EnumData._Stats.TotalNoOfHalfCenturies, TotalNoOf_HalfCenturies.ToString());
            SetPlayerData(EnumData._Stats.TotalNoOfCenturies, TotalNoOf_Centuries.ToString());
            SavePlayerData();
        }

        public void LoadUserDetails() {
            loadPlayerData();
       
            // Each value is fetched twice. int.Parse throws if the stored text is not a number.
            TotalNoOfRuns =GetPlayerData(EnumData._Stats.TotalRunScored)!=null ? int.Parse(GetPlayerData(EnumData._Stats.TotalRunScored)):0;                     
            TotalNoOfFours = GetPlayerData(EnumData._Stats.TotalNoOfFours) != null ? int.Parse(GetPlayerData(EnumData._Stats.TotalNoOfFours)) : 0;
			TotalNoOfSixes = GetPlayerData(EnumData._Stats.TotalNoOfSixes) != null ? int.Parse(GetPlayerData(EnumData._Stats.TotalNoOfSixes)) : 0;
			TotalNoOfWickets = GetPlayerData(EnumData._Stats.TotalNoOfWickets) != null ? int.Parse(GetPlayerData(EnumData._Stats.TotalNoOfWickets)) : 0;
			TotalNoOf_HatTrickWickets = GetPlayerData(EnumData._Stats.TotalNoOfHatTrickWickets) != null ? int.Parse(GetPlayerData(EnumData._Stats.TotalNoOfHatTrickWickets)) : 0;
			TotalNoOfWins = GetPlayerData(EnumData._Stats.TotalNoOfWins) != null ? int.Parse(GetPlayerData(EnumData._Stats.TotalNoOfWins)) : 0;
			TotalNoOf_TournamentCupWins = GetPlayerData(EnumData._Stats.TotalNoOfTournamentWins) != null ? int.Parse(GetPlayerData(EnumData._Stats.TotalNoOfTournamentWins)) : 0;
            TotalNoOf_HalfCenturies = GetPlayerData(EnumData._Stats.TotalNoOfHalfCenturies) != null ? int.Parse(GetPlayerData(EnumData._Stats.TotalNoOfHalfCenturies)) : 0;
            TotalNoOf_Centuries = GetPlayerData(EnumData._Stats.TotalNoOfCenturies) != null ? int.Parse(GetPlayerData(EnumData._Stats.TotalNoOfCenturies)) : 0;
        }

		

        public void SaveChallengeData() {
            Debug.Log ("Saved");
                // For example, with chalenge_no at 3, Challenge_3 is set to "Batting". Overs and
                // target go to single keys, so each save overwrites the previous challenge's
                // values.
                SetPlayerData ((EnumData._Stats)Enum.Parse (typeof(EnumData._Stats), "Challenge_" + chalenge_no), "Batting");
                SetPlayerData (EnumData._Stats.noOfOvers, SingleTon<GameManager>.Instance.numberOfOvers.ToString());
                SetPlayerData (EnumData._Stats.noOfRunsToWin, SingleTon<GameManager>.Instance.TartgetScore.ToString());
                SavePlayerData ();
                // After slot 5 the slot wraps back to 1.
                if (chalenge_no >= 5)
                chalenge_no = 1;
                else
                { chalenge_no++; }
                Debug.Log((EnumData._Stats)Enum.Parse(typeof(EnumData._Stats), "Challenge_" + chalenge_no));
        }



        //INTERNAL

        public void SetPlayerData(EnumData._Stats e, string s) {
            ps.SetString(e, s);
        }

        public string GetPlayerData(EnumData._Stats e) {
            // Returns null when the key is absent, the same as the profile lookup.
            string result =ps.GetString(e);            
            if (result != null)                
                return result;            
            else
                return null;
        }
        /// <summary>
        /// Persists the whole map, including entries set through SetPlayerData elsewhere.
        /// </summary>
        public void SavePlayerData() {
            ps.Save();
        }

        public void loadPlayerData() {
            ps.Load();
        }
    }
}
