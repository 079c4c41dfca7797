public class EnumData
{
	public enum GameType{singlesession,multisession}
	
	/// <summary>
	/// swipe starts at 1 and Tap is 2, so a zero value matches no member.
	/// </summary>
	public enum InputControl{swipe=1,Tap}
	
	/// <summary>
	/// These names are stored as text by PlayerProfileSystem and read back with Enum.Parse.
	/// Renaming or removing a member makes saved data under the old name throw on load. Challenge_1
	/// to Challenge_5 are also built from "Challenge_" plus a number.
	/// </summary>
	public enum _Stats { Challenge_1,Challenge_2,Challenge_3,Challenge_4,Challenge_5,noOfOvers,noOfRunsToWin, Result, PlayerStats, TotalRunScored, TotalNoOfFours,TotalNoOfSixes,TotalNoOfWickets,TotalNoOfWins, Coins, TotalNoOfHatTrickWickets, TotalNoOfTournamentWins, ConsecutiveWinsAllModes, TotalNoOfHalfCenturies, TotalNoOfCenturies}

	public enum AudioStates{
		Ball_Body, //single session ball hit to batting effect
		Ball_Hit_Pad, //single session ball hit to pad effect
		Ball_Pitch, //single session ball hit to pitch effect
		Bat_whoosh, //single session bat misses ball effect
		Bat_Big_Hit, //big hit effect sound (cheering like loft hit)
		Bowled,
		CrowdNoise, //First three ball of a new over crowd sound until a loft or six
		CaughtOut, //Wicket by catch
		CrowdApalause, //crowd positive appropriation
		CHeering_BigHits, //crowd sound for six hit (applaud till ball returns to ground)
		Bat_Defence_Shot,
		Bat_Normal_Shot,
		Bat_Edge,
		RunOut, //run out sound
		missedBall, //missed ball sound
		Bowled_CrowdNoise, //bowled ball crowd sound
		Loft_CrowdSound,
		Appeal,
		BowlingMachineSound, //Bowling Machine Sound
		Timer_Slow,//slow timer sound (tick-tick-tick-tick) for 5 to 8 sec in last over
		Timer_Fast,//fast timer sound (fast tick-tick-tick) for 0 to 5 sec in last over
		Timer_Horn,//final 5 sec timer sound (loud horn sound) in last over
		BowlerSound,//taking run-up
		HitSixerCrowdSound,//Crowd sound when we hit a six
		HitSixerCheerLeaderSound//Cheer leader sound when we hit a six
}
}
