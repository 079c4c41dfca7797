/*
 * Static entry points that forward achievement and leaderboard events to their tracker singletons.
 * Both look up the tracker's dictionary by the enum value's name and ignore names that are not in
 * it. Both also drop events while an automatic session is in progress.
 */
using UnityEngine;


public class PluginController : MonoBehaviour {

	public static void CallAchivementID(Privador.GameConsts.Enums.AchievementNames achivement, bool incremental){
		
		// When a tracker exists but lacks this achievement, the call returns here, before
		// SessionManager is consulted.
		if (SingleTon<AchievementTracker>.Instance && !SingleTon<AchievementTracker>.Instance.achievemnts.ContainsKey(achivement.ToString())) {
			return;
		}
		
		// Achievements are never recorded during an auto session.
		if (SingleTon<SessionManager>.Instance.IsAutoSessionInProgress){
			return;
		}
		
		if (SingleTon<AchievementTracker>.Instance) {
			if (!SingleTon<AchievementTracker>.Instance.achievemnts.ContainsKey(achivement.ToString())) {
				return;
			}
			SingleTon<AchievementTracker>.Instance.TrackAchievement (SingleTon<AchievementTracker>.Instance.achievemnts [achivement.ToString()], incremental);	
		}
    }

    public static void CallLeaderBoardID(Privador.GameConsts.Enums.LeaderboardNames LeaderBoards,int data)
    {
        // The auto-session skip applies only when there is no Launcher instance.
        if (Launcher.Instance == null && SingleTon<SessionManager>.Instance != null && SingleTon<SessionManager>.Instance.IsAutoSessionInProgress)
        {
            return;
        }
        if (SingleTon<LeaderboardTracker>.Instance)
        {
            if (!SingleTon<LeaderboardTracker>.Instance.leaderboards.ContainsKey(LeaderBoards.ToString()))
            {
                return;
            }
            // The enum name is the dictionary key, so a leaderboard missing from the dictionary is
            // skipped silently.
            SingleTon<LeaderboardTracker>.Instance.TrackLeaderBoard(SingleTon<LeaderboardTracker>.Instance.leaderboards[LeaderBoards.ToString()], data);            
        }
    }
}
