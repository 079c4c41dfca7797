/*
 * Supplies the game's fixed English interface text as read-only static properties. Each member is
 * an expression-bodied getter that returns one string literal, so the class holds no state, needs
 * no setup or call order, and has no per-language lookup. Callers read a property wherever a
 * label, popup, tutorial hint, store description or match result is shown. Members whose text
 * holds {0}, {1} or {2} are composite format templates for string.Format. A few others end in a
 * space so that more text can be appended to them. Full team names and their SHORT_ abbreviations
 * are separate members with no mapping between them.
 */
using UnityEngine;

/// <summary>
/// A static class cannot be instantiated or inherited, so every member is read through the type
/// name. The properties have no setters, which means text can only change by editing these
/// literals. Each get returns the same interned literal instance, so comparisons with == give the
/// same result on every call.
/// </summary>
public static class Locale
{
	public static string KO => "KO!";
	/// <summary>
	/// This and MP_EXIT_OPP_LEFT can be joined. Because the next line ends in a space,
	/// MP_EXIT_OPP_LEFT + MP_EXIT_YOU_WON gives "OPPONENT HAS LEFT THE GAME. YOU HAVE WON THE
	/// MATCH." with a single separating space.
	/// </summary>
	public static string MP_EXIT_YOU_WON => "YOU HAVE WON THE MATCH.";
	public static string MP_EXIT_OPP_LEFT => "OPPONENT HAS LEFT THE GAME. ";
	public static string LOFT => "Loft";
	/// <summary>
	/// SHORT_ members hold the compact team codes. Their full-name counterparts, such as SriLanka
	/// further down, are written without spaces, so "SriLanka" and "SL" refer to the same team only
	/// by naming convention.
	/// </summary>
	public static string SHORT_SriLanka => "SL";
	/// <summary>
	/// Holds a single {0} slot for a price or amount string. For example,
	/// string.Format(SL_TIP_STORE, "1.99") gives "Buy this pack and unlock everything in the game
	/// for 1.99.".
	/// </summary>
	public static string SL_TIP_STORE => "Buy this pack and unlock everything in the game for {0}.";
	public static string SHORT_SouthAfrica => "SA";
	public static string SouthAfrica => "SouthAfrica";
	/// <summary>
	/// Has no placeholder and ends in a space, so an item name has to be concatenated after it,
	/// along with any closing punctuation. CONFIRM_GAME_MODE_PURCHASE instead takes the name
	/// through {0} and already includes " ?".
	/// </summary>
	public static string CONFIRM_ITEM_PURCHASE => "Are you sure you want to buy ";
	public static string CONTINUE => "CONTINUE";
	public static string SHORT_Zimbabwe => "ZMB";
	public static string FREE => "Free";
	/// <summary>
	/// Its text is identical to SL_TIP_COINS. The two are separate literals, so editing one leaves
	/// the other unchanged.
	/// </summary>
	public static string STORE_DESC_COINS_DOUBLER => "This will help you to win double coins everywhere in the game. Purchase this for just {0}.";
	public static string OPPONENT => "OPPONENT";
	public static string DEFENDO => "DEFENDO!!!";
	/// <summary>
	/// The three MP_CON_FAILED_INFO_ messages are independent literals. The ONE/TWO/THREE suffix is
	/// only part of their names and is not an index the class exposes.
	/// </summary>
	public static string MP_CON_FAILED_INFO_ONE => "USER NOT AVAILABLE. PLEASE REFRESH AND SELECT THE USER AGAIN";
	public static string MP_CON_FAILED_INFO_TWO => "FAILED TO PROCESS YOUR REQUEST. PLEASE REFRESH AND TRY AGAIN";
	public static string MP_CON_FAILED_INFO_THREE => "WAITING FOR SERVER RESPONSE?";
	public static string STADIUMS => "STADIUMS";
	/// <summary>
	/// The "\n" starts a new line when rendered. Because a space sits on both sides of it, the
	/// second line begins with a space.
	/// </summary>
	public static string COMMENTARY_DOWNLOADING_FAILED => "You are offline. \n Please check your internet connection.";
	public static string PLT => "PLT";
    public static string LEG_SPINNER => "Leg Spinner";
    public static string MEDIUM_PACER => "Medium pacer";
	public static string GROUND => "Ground";
	public static string EXHIBIT_TEAM_SELECTION => "EXHIBITION TEAM SELECTION";
	public static string SL_TIP_COINS => "This will help you to win double coins everywhere in the game. Purchase this for just {0}.";
	public static string POWER_SHOTS => "PowerShots";
	public static string STAR => "STAR";
	public static string  SHORT_Sachin11 => "SXI";
	public static string  SHORT_Dhoni11 => "DXI";
	public static string SHORT_EightyAllStars => "80S";
	public static string VIDEO_UNAVAILABLE => "VIDEO UNAVAILBLE";
	public static string SHORT_Australia => "AUS";

    /// <summary>
    /// Scoreboard column titles. SCOREBOARD_WICKETS_TITLE is written in mixed case, while WICKET_S
    /// further down holds the upper-case form.
    /// </summary>
    public static string  SCOREBOARD_WICKETS_TITLE => "Wicket(S)";
    public static string SCOREBOARD_FOURS_TITLE => "4(S)";
    public static string SCOREBOARD_SIXES_TITLE => "6(S)";
    /// <summary>
    /// Takes one argument: string.Format(RUNS_INFO, 24) gives "NEED 24 RUNS".
    /// </summary>
    public static string RUNS_INFO => "NEED {0} RUNS";
	/// <summary>
	/// Takes two arguments in order, runs then balls: string.Format(RUNS_INFO_IN_BALLS, 24, 12)
	/// gives "NEED 24 RUNS IN 12 BALLS". Passing only one argument makes string.Format throw
	/// FormatException, because {1} has no value.
	/// </summary>
	public static string RUNS_INFO_IN_BALLS => "NEED {0} RUNS IN {1} BALLS";
	public static string BOWLER => "Bowler";
	public static string SELECT_BOWLER => "SELECT BOWLER";
	/// <summary>
	/// {0} sits right before "Would", with no punctuation of its own. The inserted text must supply
	/// its own ending, as in string.Format(TOSS_LOST, "You will bowl.") giving "You have lost the
	/// toss, You will bowl. Would you like to change?".
	/// </summary>
	public static string TOSS_LOST => "You have lost the toss, {0} Would you like to change?";
	public static string TOSS_LOST_MP => "You have lost the toss, Please wait your opponent decides to bat or ball";
	public static string TOSS_WON => "You have won the toss, choose batting or bowling";
	public static string OVERS_LEFT => "Overs Left:";
	/// <summary>
	/// Needs three arguments: string.Format(TEAM_RUNS_SCORED_INFO, "AUS", 150, "20 overs") gives
	/// "AUS Scored 150 in 20 overs". Any argument count below three throws FormatException.
	/// </summary>
	public static string TEAM_RUNS_SCORED_INFO => "{0} Scored {1} in {2}";
	public static string GPG_ENABLED => "Google Play Games is enabled. You can disable it via Settings.";
	public static string BEST => "Best";
	public static string CHALLENGE => "Challenge";
	/// <summary>
	/// string.Format(INVITATION_RECIEVED_INFO, "Player1") gives "Player1 has sent an invitation".
	/// The name is inserted exactly as passed.
	/// </summary>
	public static string INVITATION_RECIEVED_INFO => "{0} has sent an invitation";
	public static string COMPLETED => "Completed";
	public static string CURRENTLY_RUNNING => "CURRENTLY RUNNING";
	public static string UPCOMING => "UPCOMING";
	public static string CLAIM => "Claim";
	public static string DECISION_PENDING => "Decision Pending";
	public static string CHALLENGE_COMPLETE => "CHALLENGE\u00A0COMPLETE!";
	public static string LOST_CHALLENGE => "YOU HAVE LOST THE CHALLENGE!";
	/// <summary>
	/// The BAT. and BOWL. values on the next two lines already end with a period, so this template
	/// adds none. For example, string.Format(AI_TOSS_DECISION, "AUS", AI_TOSS_DECISION_BAT) gives
	/// "AUS choose to BAT.".
	/// </summary>
	public static string AI_TOSS_DECISION => "{0} choose to {1}";
	public static string AI_TOSS_DECISION_BAT => "BAT.";
	public static string AI_TOSS_DECISION_BOWL => "BOWL.";
	public static string OFFLINE => "Offline";
	public static string ONLINE => "Online";
	public static string CLAIMED => "Claimed";
	public static string CHALLENGES_DOWNLOADING => "Challenges are downloading please wait !!";
	public static string COMMENTARY_DOWNLOADING_IN_PROGRESS => "Commentary is downloading please wait !!";
	public static string Target => "Target";
	/// <summary>
	/// Coins and COINS (further down) return the same text, but as separate literals. Changing one
	/// does not change the other.
	/// </summary>
	public static string Coins => "COINS";
	public static string WAITING_FOR_OPP => "WAITING FOR OPPONENT";
	public static string BEST_SCORE => "Best Score";
	public static string CURRENT_SCORE => "Current Score";
	public static string MAX_DRAG => "Max Drag";
	public static string MAX_SPEED => "Max Speed";
	public static string MIN_SPEED => "Min Speed";
	public static string SPEED => "Speed";
	public static string SKIP_INNINGS => "Skip Innings";
	public static string PURCHASE_SUCCESS_BAT => "You have unlocked Bat!";
	public static string PURCHASE_SUCCESS_BALL => "You have unlocked BALL!";
	public static string PURCHASE_SUCCESS_PACK => "You have unlocked the Pack!";
	public static string ZOOM => "Zoom:";
	public static string MISS => "MISS";
	public static string SCORE => "Score";
	public static string EXHIBIT_SELECTION => "EXHIBITION  SELECTION";
	public static string OVER_SELECTION => "OVER SELECTION";
	public static string SERIES => "Series";
	public static string SHORT_WestIndies => "WI";
	public static string SriLanka => "SriLanka";
	public static string SHORT_NewZealand => "NZ";
	public static string SHORT_England => "ENG";
	public static string SHORT_Bangladesh => "BAN";
    public static string BOWLING_HELP_ONE => "Choose bowling side, tap anywhere on screen to stop the swing meter.";
	public static string BOWLING_HELP_TWO => "Tap anywhere on screen to stop Bowling speed meter, if it enters red area its a No Ball.";
	public static string BOWLING_HELP_THREE => "Hold and drag the blinking ball marker to position Line and Length.";
	/// <summary>
	/// Holds an embedded "\n", so the rendered hint takes two lines, breaking after "play a shot,".
	/// </summary>
	public static string BATTING_TUT_ONE => "Swipe in any direction to play a shot,\nlet's try now swipe in the direction displayed to play the Shot.";
	public static string BATTING_TUT_DOWN => "Swipe DOWN to play deffence.";
	public static string BATTING_TUT_UP => "Swipe UP to play deffence.";
	/// <summary>
	/// The "\n" splits this hint into two lines: the first says what the button controls, and the
	/// second says what to tap.
	/// </summary>
	public static string TUT_GROUND_SHOT => "This button controls the type of shot. \nTap on it to toggle and select the Ground Shot.";
	public static string TUT_LOFT_SHOT => "Now let's give a try for Lofted shot, select Loft Shot.";
	public static string TUT_COMPLETE_WELL_DONE => "Well Done.  Lets Get Real";
	public static string BOWLING_TUT_FIELD_PRESET => "Choose your fielding preset by tapping on one of these dots";
	public static string BOWLING_TUT_SWIPE_TIMING => "swipe before it reaches NO BALL AREA";
	public static string BOWLING_TUT_SWIPE_DIR_UP => "Swipe Up for straight delivery. The faster you swipe the faster the ball goes?";
	public static string BOWLING_TUT_SWIPE_DIR_RIGHT => "Swipe Right for OffSpin/InSwinger";
	public static string BOWLING_TUT_SWIPE_DIR_LEFT => "Swipe Left for LegSpin/OutSwinger";
	public static string BOWLING_TUT_MOVE_MARKER => "Move Marker anywhere on highlighted area";

	/// <summary>
	/// string.Format(STORE_DESC_BUY_STORE, 500) gives "Purchase to get 500 Coins.".
	/// </summary>
	public static string STORE_DESC_BUY_STORE => "Purchase to get {0} Coins.";
	/// <summary>
	/// These four timing texts sit apart from TIMING_PERFECT, which is defined near the end of the
	/// class. The short GOOD, GREAT, LATE and EARLY members are a separate set of words.
	/// </summary>
	public static string TIMING_EARLY => "Timed Early!";
	public static string TIMING_LATE => "Late Timing!";
	public static string TIMING_GOOD => "Good Timing!";
	public static string TIMING_MISS => "Timing Missed";
	public static string Bengal => "Bengal";
	public static string CONFIRM_BUY => "CONFIRM BUY";
	public static string CANCEL => "CANCEL";
	public static string CURRENT_COINS => "Current Coins";
	/// <summary>
	/// The title ends in "?" as part of the literal, so callers should not add their own
	/// punctuation.
	/// </summary>
	public static string IN_APP_STORE_REDIRECT_TITLE => "Insufficient Coins Taking you to InApp Store?";
	public static string REDIRECT_STORE_TITLE => "TAKE ME TO STORE NOW ?";
	public static string NO_INTERNET => "NO INTERNET CONNECTION.";
	public static string CHECK_INTERNET => "Check your internet connection";
	/// <summary>
	/// string.Format(POP_UP_TIMER, 5) gives "This pop-up will be closed automatically in 5 secs".
	/// The unit word is fixed and does not change for a count of 1.
	/// </summary>
	public static string POP_UP_TIMER => "This pop-up will be closed automatically in {0} secs";
	public static string CHOOSE_YOUR_TEAM => "CHOOSE YOUR TEAM";
	public static string TEAM_NAME => "Team Name";
	public static string MP_EXIT_CONNECTION_LOST => "CONNECTION LOST! PLEASE CHECK YOUR INTERNET CONNECTION";
	public static string MP_EXIT_NETWORK_PROBLEM => "NETWORK PROBLEM!";
	public static string FAILED => "FAILED!";
	public static string NEXT => "NEXT";
	public static string GO_ => "Go!";
	public static string COINS => "COINS";
	public static string UPGRADE_COST => "Upgrade Cost";
	public static string HongKong => "HongKong";
	public static string TOURN_PL => "PREMIER LEAGUE";
	public static string PLAY => "PLAY";
	public static string CAREER => "CAREER";
	public static string TOURN_WC => "WORLD CUP";
	public static string TOURN_WC_T20 => "WORLD T20 CUP";
	public static string TOURNAMENTS => "TOURNAMENTS";
	public static string PLAYERS => "PLAYERS";
	public static string VIDEO_AD => "Video Ad";
	public static string RESTART_STORY_CONFIRMATION => "ARE YOU SURE, YOU WANT TO START A NEW GAME? YOU WILL LOOSE CURRENT PROGRESSION DATA.";
	public static string CONGRATULATIONS => "Congratulations!!!";
	/// <summary>
	/// The two "\n" breaks lay this out over three lines, with the unlocked item's name filling {0}
	/// alone on the last line. ITEM_UNLOCKED uses the same layout without the thank-you opening.
	/// </summary>
	public static string VIDEO_AD_THANK_YOU => "Thank You for watching ,Congratulation!!!\nyou have unlocked\n{0}";
	public static string SUBSCRIBE => "SUBSCRIBE";
	public static string SUBSCRIBED => "SUBSCRIBED";
	// menu
	public static string LEFT_ARM => "LeftArm";
	public static string RIGHT_ARM => "RightArm";
	public static string BATSMAN => "BatsMan";
	public static string ARE_YOU_SURE => "Are you Sure?";
	/// <summary>
	/// The "\n" puts the question on a second line under "INSUFFICIENT COINS!".
	/// </summary>
	public static string NO_COINS_ALERT => "INSUFFICIENT COINS! \nDO YOU WANT TO BUY MORE COINS?";
	public static string CONFIRM_EXIT_TITLE => "Are you sure you want to Exit?";
	public static string CONFIRM_TOURNAMENT_QUIT_TITLE => "YOU WILL LOSE THE TOURNAMENT!!! DO YOU WANT TO CONTINUE?";
	public static string CONFIRM_QUIT_TITLE => "ARE YOU SURE YOU WANT TO QUIT?";
	public static string CONFIRM_RESTART_TITLE => "Are you sure  you want to Restart?";
	/// <summary>
	/// string.Format(CONFIRM_GAME_MODE_PURCHASE, "WORLD CUP") gives "Are you sure you want to Buy
	/// WORLD CUP ?". The space before "?" comes from the literal.
	/// </summary>
	public static string CONFIRM_GAME_MODE_PURCHASE => "Are you sure you want to Buy {0} ?";
	public static string TOURN_W_T20_TITLE => "WELCOME TO THE WORLD T20 CUP TOURNAMENT";
	/// <summary>
	/// Every tournament's DESC_ONE member returns the same sentence, each as its own literal.
	/// DESC_TWO text is shared by the W_T20, BASH and ASIA_CUP members, while the other two
	/// tournaments have their own wording.
	/// </summary>
	public static string TOURN_W_T20_DESC_ONE => "IT IS GONG TO BE AN EXCITING SEASON, WITH LOT OF NEW OVERSEAS PLAYERS BEEN ADDED IN THE POOL. SO WHAT ARE YOU WAITING FOR?";
	public static string TOURN_W_T20_DESC_TWO => "CHOOSE YOUR LEAGUE TEAM OR CREATE YOUR OWN FRANCHISE AND COMPETE IN THE TOURNAMENT";
	public static string TOURN_IPL_TITLE => "WELCOME TO THE 2018 PREMIER LEAGUE TOURNAMENT";
	public static string TOURN_IPL_DESC_ONE => "IT IS GONG TO BE AN EXCITING SEASON, WITH LOT OF NEW OVERSEAS PLAYERS BEEN ADDED IN THE POOL. SO WHAT ARE YOU WAITING FOR?";
	public static string TOURN_IPL_DESC_TWO => "CHOOSE YOUR PREMIER LEAGUE TEAM OR CREATE YOUR OWN FRANCHISE AND COMPETE IN THE TOURNAMENT";
	public static string TOURN_WC_TITLE => "WELCOME TO THE WORLD CUP TOURNAMENT";
	public static string TOURN_WC_DESC_ONE => "IT IS GONG TO BE AN EXCITING SEASON, WITH LOT OF NEW OVERSEAS PLAYERS BEEN ADDED IN THE POOL. SO WHAT ARE YOU WAITING FOR?";
	public static string TOURN_WC_DESC_TWO => "CHOOSE YOUR NATION OR CREATE YOUR OWN TEAM AND COMPETE IN THE TOURNAMENT";
	public static string TOURN_BASH_TITLE => "WELCOME TO THE BASH TOURNAMENT";
	public static string TOURN_BASH_DESC_ONE => "IT IS GONG TO BE AN EXCITING SEASON, WITH LOT OF NEW OVERSEAS PLAYERS BEEN ADDED IN THE POOL. SO WHAT ARE YOU WAITING FOR?";
	public static string TOURN_BASH_DESC_TWO => "CHOOSE YOUR LEAGUE TEAM OR CREATE YOUR OWN FRANCHISE AND COMPETE IN THE TOURNAMENT";
	public static string TOURN_ASIA_CUP_TITLE => "WELCOME TO THE ASIA CUP TOURNAMENT";
	public static string TOURN_ASIA_CUP_DESC_ONE => "IT IS GONG TO BE AN EXCITING SEASON, WITH LOT OF NEW OVERSEAS PLAYERS BEEN ADDED IN THE POOL. SO WHAT ARE YOU WAITING FOR?";
	public static string TOURN_ASIA_CUP_DESC_TWO => "CHOOSE YOUR LEAGUE TEAM OR CREATE YOUR OWN FRANCHISE AND COMPETE IN THE TOURNAMENT";
	public static string CREATE_TEAM_TITLE => "Please Choose Your Team Name";
	/// <summary>
	/// The squad size 15 is part of the literal text and is not a parameter. In contrast,
	/// CREATE_TEAM_INFO_TWO and _THREE take their counts through {0}.
	/// </summary>
	public static string CREATE_TEAM_INFO_ONE => "This Is Your Squad Scroll Down To View Your 15 Players";
	/// <summary>
	/// string.Format(CREATE_TEAM_INFO_TWO, 20) gives "You Have Total Of 20 Players To Choose For
	/// your squad".
	/// </summary>
	public static string CREATE_TEAM_INFO_TWO => "You Have Total Of {0} Players To Choose For your squad";
	public static string CREATE_TEAM_INFO_THREE => "{0} Players Are Available Now";
	/// <summary>
	/// The "3 Star" rating is fixed text and is not a format slot.
	/// </summary>
	public static string CREATE_TEAM_INFO_FOUR => "3 Star Batsmen Are Very Skilled. They Can Play Big Shots With Ease And Bowl Better Than Others. Now Choose";
	public static string CREATE_TEAM_INFO_FIVE => "Select The Unlocked Player From This Group.";
	public static string CREATE_TEAM_INFO_SIX => "Choose a Player In Your Squad To Whom You Want To Replace";
	/// <summary>
	/// The double spaces inside this literal are kept exactly as written when it is rendered.
	/// </summary>
	public static string CREATE_TEAM_INFO_SEVEN => "Congratulations !!! You Have  Successfully Swapped  Players.";
	//Shop
	public static string BUY => "BUY";
	public static string COMING_SOON => "COMING SOON";
	public static string WATCH_VIDEO => "WATCH VIDEO";
	public static string PURCHASED => "PURCHASED";
	public static string UnitedArabEmirates => "UnitedArabEmirates";
	public static string Oman => "Oman";
	public static string PunjabXIKings => "PunjabXIKings";
	public static string DelhiLions => "DelhiLions";
	public static string RoyalRajasthan => "RoyalRajasthan";
	public static string PuneSupergiant => "PuneSupergiant";
	public static string ChennaiKings => "ChennaiKings";
	public static string HyderabadSunrisers => "HyderabadSunrisers";
	public static string MumbaiBlasters => "MumbaiBlasters";
	public static string KolkataRiders => "KolkataRiders";
	public static string GujaratTigers => "GujaratTigers";
	public static string SydneySixes => "SydneySixes";
	public static string SydneyFighter => "SydneyFighter";
	public static string AdelaideChallengers => "AdelaideChallengers";
	public static string BrisbaneChampion => "BrisbaneChampion";
	public static string BangaloreChallengers => "BangaloreChallengers";
	public static string MelbourneRiders => "MelbourneRiders";
	public static string MelbourneChampions => "MelbourneChampions";
	public static string PerthBlasters => "PerthBlasters";
	public static string HobartRiders => "HobartRiders";
	public static string TOURN_ASIA_CUP => "ASIA CUP";
	public static string Afghanisthan => "Afghanisthan";
	public static string Australia => "Australia";
	public static string Bangaluru => "Bangaluru";
	public static string Bangladesh => "Bangladesh";
	public static string Baroda => "Baroda";
	public static string Bihar => "Bihar";
	public static string Chennai => "Chennai";
	public static string EastZone => "EastZone";
	public static string England => "England";
	public static string Hyderabad => "Hyderabad";
	public static string India => "India";
	public static string Mumbai => "Mumbai";
	public static string NewZealand => "NewZealand";
	public static string PAKISTAN => "Pakistan";
	public static string Pune => "Pune";
	public static string Punjab => "Punjab";
	public static string Rajasthan => "Rajasthan";
	public static string Ranchi => "Ranchi";
	public static string WestIndies => "WestIndies";
	public static string Zimbabwe => "Zimbabwe";
	/// <summary>
	/// League-team codes. SHORT_BangaloreChallengers returns "BNG", the same as SHORT_Bangaluru, so
	/// a reverse lookup from code to team would not be unique.
	/// </summary>
	public static string SHORT_AdelaideChallengers => "ADC";
	public static string SHORT_SydneyFighter => "SFT";
	public static string SHORT_BrisbaneChampion => "BRC";
	public static string SHORT_BangaloreChallengers => "BNG";
	public static string SHORT_MelbourneRiders => "MRD";
	public static string SHORT_MelbourneChampions => "MCP";
	public static string SHORT_PerthBlasters => "PRT";
	public static string SHORT_SydneySixes => "SSX";
	public static string SHORT_HobartRiders => "HBR";
	/// <summary>
	/// The three input-field messages are independent. The 4 in INPUT_FIELD_MIN_CHAR_SIZE_ERROR is
	/// literal text, so it does not follow any length value defined elsewhere.
	/// </summary>
	public static string INPUT_FIELD_EMPTY_ERROR => "Do not Leave Empty";
	public static string INPUT_FIELD_MIN_CHAR_SIZE_ERROR => "Required atleast 4 letters";
	public static string INPUT_FIELD_SPACE_CHAR_ERROR => "Space not allowed as first letter";
	public static string SHORT_Afghanisthan => "AFG";
	public static string SHORT_Bangaluru => "BNG";
	public static string SHORT_Baroda => "BRD";
	public static string SHORT_Bihar => "BH";
	public static string SHORT_Chennai => "CNI";
	/// <summary>
	/// Returns the full "EastZone" rather than a short code. SHORT_Bengal does the same, so space
	/// sized for two- or three-letter codes gets a longer string for these two.
	/// </summary>
	public static string SHORT_EastZone => "EastZone";
	public static string SHORT_Hyderabad => "HYD";
	public static string SHORT_India => "IND";
	public static string SHORT_Mumbai => "MBI";
	public static string SHORT_Pakistan => "PAK";
	public static string SHORT_Pune => "PNE";
	public static string SHORT_Punjab => "PJB";
	public static string SHORT_Rajasthan => "RR";
	public static string SHORT_Ranchi => "RNC";
	public static string Assam => "Assam";
	public static string SHORT_Assam => "ASM";
	/// <summary>
	/// The value is written with an underscore, like an identifier, unlike
	/// TEST_MATCH_OVER_SELECTION and TEST_MATCH_TEAM_SELECTION, which are spaced display text.
	/// </summary>
	public static string TEST_MATCH => "TEST_MATCH";
	public static string TEST_MATCH_OVER_SELECTION => "TEST MATCH OVER SELECTION";

	public static string CLICKED_LEFT => "Clicked left";
	public static string CLICKED_RIGHT => "Clicked right";

	public static string WICKET_S => "WICKET(S)";
	public static string VS => "Vs";
	public static string POSITION => "Position";
	public static string OVERS => "Overs:";
	public static string MATCHES => "Matches";
	public static string LOCKED => "LOCKED";
	public static string RANK => "RANK";
	public static string WINNERS => "WINNERS";
	public static string STAY_TUNED => "Stay Tuned!";
	/// <summary>
	/// MINUTE and MINUTES are separate singular and plural forms. Choosing between them by count is
	/// left to the caller, because nothing here does it.
	/// </summary>
	public static string DAYS => "Days";
	public static string MINUTE => "Minute";
	public static string HOURS => "Hours";
	public static string MINUTES => "Minutes";
	public static string CONTEST_COMING_SOON => "Contest coming soon  stay tuned";
	public static string CONTEST_COMPLETED => "CONTEST COMPLETED";
	public static string YOU_WON => "YOU WON!";
	public static string YOU_LOST => "YOU LOST!";
	public static string IT_S_A_TIE => "IT's A TIE";
	public static string NOT_AVAILBLE => "Not Available";
	public static string SUCCESS => "SUCCESS!";
	public static string TIE => "TIE!";
	/// <summary>
	/// The literal contains two spaces between "Target" and "Score", and they are rendered as
	/// written.
	/// </summary>
	public static string TARGET_SCORE => "Target  Score";
	public static string OUT => "Out";
	public static string NOT_OUT => "Not Out";
	public static string BALLS => "BALLS";
	public static string STARS => "STARS";
	public static string STAR_S => "Star(s)";
	public static string SERIES_COMPLETE => "YOU HAVE SUCCESSFULLY COMPLETED SERIES MODE. STAY TUNED FOR MORE CHALLENGES!";
	/// <summary>
	/// string.Format(YOU_WON_AGAINST, "ENG") gives "YOU HAVE WON THE MATCH AGAINST ENG".
	/// YOU_LOST_AGAINST works the same way.
	/// </summary>
	public static string YOU_WON_AGAINST => "YOU HAVE WON THE MATCH AGAINST {0}";
	public static string YOU_LOST_AGAINST => "YOU HAVE LOST THE MATCH AGAINST {0}";
	/// <summary>
	/// string.Format(BALLS_FACED, 18) gives "BALLS FACED 18".
	/// </summary>
	public static string BALLS_FACED => "BALLS FACED {0}";
	public static string STORY_WON => "YOU HAVE WON THE STORY MODE CHALLENGE!";
	public static string STORY_LOST => "YOU HAVE LOST THE STORY MODE CHALLENGE!";
	public static string STORY_COMPLETE => "STORY MODE COMPLETE!";
	/// <summary>
	/// The contest name is fixed inside this literal and in HGC_COMING_SOON. Both must be edited to
	/// change it.
	/// </summary>
	public static string HGC_COMPLETED => "THANK YOU FOR PLAYING! NORMETIX GAMES CONTEST MODE IS COMPLETED";
	/// <summary>
	/// These two email messages are all lower case, unlike most messages here.
	/// </summary>
	public static string INVALID_EMAIL_ID => "invalid email id";
	public static string CONFIRM_EMAIL_INCORRECT => "confirm email was incorrect";
	public static string YOU_LOST_TOURN => "YOU HAVE LOST THE TOURNAMENT!.";
	public static string YOU_HAVE_LOST_THE_MATCH => "YOU HAVE LOST THE MATCH";
	public static string LOST_TOURN => "LOST TOURNAMENT!";
	public static string TOURN_K_O => "YOU HAVE BEEN KNOCKED OUT OF TOURNAMENT.";
	public static string YOU_WON_TOURN => "YOU HAVE WON THE TOURNAMENT!";
	public static string YOU_HAVE_WON_THE_MATCH => "YOU HAVE WON THE MATCH";
	public static string MATCH_DRAW => "MATCH DRAW!";
	public static string DAILY_OBJ_COMPLETE => "DAILY OBJECTIVE COMPLETE!";
	public static string DAILY_OBJ_LOST => "YOU HAVE LOST DAILY OBJECTIVE!";
	public static string TOURN_WON => "TOURNAMENT WON!";
	/// <summary>
	/// Same three-line layout as VIDEO_AD_THANK_YOU: string.Format(ITEM_UNLOCKED, "BAT") puts "BAT"
	/// alone on the third line.
	/// </summary>
	public static string ITEM_UNLOCKED => "Congratulation!!!\nyou have unlocked\n{0}";
	public static string YOU_WON_SERIES => "YOU HAVE WON A SERIES MODE CHALLENGE!";
	public static string LEADERBOARD => "LEADERBOARD";
	public static string REMATCH => "REMATCH";
	public static string YOU_NEED_TO_REPLAY_MATCH => "YOU NEED TO REPLAY THIS MATCH!.";
	public static string HIGH_SCORE => "HighScore";
	public static string GAMEPLAY => "GAMEPLAY";
	public static string PLAYER_STATS => "PLAYER STATS";
	public static string PLAYER_ALL_ROUNDER => "AllRounder";
	public static string PLAYER_WICKET_KEEPER => "WicketKeeper";
	public static string TAP_TO_CONTINUE => "Tap To Continue";
	public static string REMOVE_ADS => "RemoveAds";
	public static string EQUIP => "EQUIP";
	public static string EQUIPPED => "Equipped";
	public static string BEACH_MODE_OVER_SELECTION => "BEACH MODE OVER SELECTION";
	public static string BEACH_TEAM_SELECTION => "BEACH TEAM SELECTION";
	public static string JOIN => "JOIN";
	public static string WAITING => "WAITING";
	public static string GOOD => "GOOD";
	public static string OFF_SPINNER => "Off-Spinner";
	public static string PACER => "Pacer";
	public static string GREAT => "GREAT";
	public static string LATE => "LATE";
	public static string EARLY => "EARLY";
	/// <summary>
	/// Rank texts exist for places one to four only. No member covers fifth place or lower.
	/// </summary>
	public static string STORY_RANK_ONE => "CONGRATS! YOU ARE THE WINNER";
	public static string STORY_RANK_TWO => "YOU FINISHED AT 2ND PLACE";
	public static string STORY_RANK_THREE => "YOU FINISHED AT 3RD PLACE";
	public static string STORY_RANK_FOUR => "YOU FINISHED AT 4TH PLACE";
	public static string WORLD_CUP_K_O_TITLE => "You Have Been Knocked Out From the World Cup Tournament!";
	/// <summary>
	/// The team counts 10 and 8 in these store texts are literal and are not format slots.
	/// </summary>
	public static string STORE_TOURN_W_T20 => "Compete with all the 10 international teams and win the world T20 cup.";
	public static string STORE_TOURN_IPL => "Defeat all the 8 teams and lift the IPL trophy.";
	public static string STORE_TOURN_ASIA_CUP => "Defeat all the asian teams and win the Asia cup";
	public static string STORE_TOURN_COMBO => "Purchase this pack to unlock all the tournaments for discounted price";
	/// <summary>
	/// Same wording as STORE_DESC_OFFLINE_MODE, except that the latter ends with " ." after {0}.
	/// For example, with "0.99" this gives "…forjust 0.99" and the other gives "…forjust 0.99 .".
	/// </summary>
	public static string SL_TIP_OFFLINE => "play the game without internet forjust {0}";
	public static string BATS => "BATS";
	public static string CONTEST_STARTS_ON => "Contest Starts On";
	public static string Dhoni11 => "Dhoni11";
	public static string ENTER_EMAIL_ID => "please enter your email ID";
	public static string EightyAllStars => "EightyAllStars";
	public static string GOOD_SHOT => "GOOD SHOT";
	public static string HGC_COMING_SOON => "NORMETIX GAMES CONTEST COMING SOON";
	public static string LeftHand => "LeftHand";
	public static string METERS => "Meters";
	public static string NOT_NOW => "NOT NOW";
	/// <summary>
	/// string.Format(OBJECTIVE_INFO, 36) gives "Objective - Score 36 runs to win the match".
	/// </summary>
	public static string OBJECTIVE_INFO => "Objective - Score {0} runs to win the match";
	public static string REJECTED => "REJECTED";
	public static string REVIVES => "REVIVES";
	public static string RUN => "RUN";
	public static string RightHand => "RightHand";
	public static string SELECT_BATSMAN => "Select Batsman";
	public static string SHORT_Bengal => "Bengal";
	/// <summary>
	/// Several of these codes repeat codes defined earlier. ChennaiKings matches Chennai ("CNI"),
	/// HyderabadSunrisers matches Hyderabad ("HYD"), MumbaiBlasters matches Mumbai ("MBI"),
	/// PuneSupergiant matches Pune ("PNE"), PunjabXIKings matches Punjab ("PJB"), and
	/// RoyalRajasthan matches Rajasthan ("RR").
	/// </summary>
	public static string SHORT_ChennaiKings => "CNI";
	public static string SHORT_DelhiLions => "DHL";
	public static string SHORT_GujaratTigers => "GJT";
	public static string SHORT_HongKong => "HK";
	public static string SHORT_HyderabadSunrisers => "HYD";
	public static string SHORT_KolkataRiders => "KKR";
	public static string SHORT_MumbaiBlasters => "MBI";
	public static string SHORT_Oman => "OMN";
	public static string SHORT_PuneSupergiant => "PNE";
	public static string SHORT_PunjabXIKings => "PJB";
	public static string SHORT_RoyalRajasthan => "RR";
	public static string SHORT_UnitedArabEmirates => "UAE";
	public static string SPECIAL_SHOTS => "Special Shots";
	public static string STORE_DESC_OFFLINE_MODE => "play the game without internet forjust {0} .";
	public static string Sachin11 => "Sachin11";
	public static string TEST_MATCH_TEAM_SELECTION => "TEST MATCH Team SELECTION";
	/// <summary>
	/// TIMING_PERFECT completes the timing set begun with TIMING_EARLY. It is defined here rather
	/// than beside the other timing texts.
	/// </summary>
	public static string TIMING_PERFECT => "Perfect Timing!";
	public static string TOURN_BASH => "BASH LEAGUE";
	public static string VIDEO_AD_UNABLE_TO_SHOW => "Unable to show Video Ad!";
	public static string WT20_CUP => "WORLD T20 CUP";
	public static string YOUR_SCORE => "Your Score";
}
