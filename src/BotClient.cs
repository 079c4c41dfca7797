/*
 * Drives a computer-controlled opponent in a networked match by answering the match protocol's
 * request messages with generated data. GetUser must run first: it picks the name and stats that
 * later replies and the start-up message reuse. OnMessageReceived records the request index and
 * replies through PostMessage, which tags each reply with that index and queues it on the
 * SfsClient component that Update finds. Update also completes a turn three seconds after an
 * ASKTURN request. While the network event is STARTED, it posts the opening ASKGUID message with a
 * random stadium and the generated stats.
 */
using System.Collections.Generic;
using Privador.GameConsts.Enums;
using Privador;

public class BotClient
{
    /// <summary>
    /// Built by GetUser; its display name is later cut to three letters to form the team label in
    /// the ASKPLAYERS reply.
    /// </summary>
    MatchMaker.UserDetails userInfo;
    NetworkEventManager netManager;
    /// <summary>
    /// Found lazily in Update from the network manager's object; PostMessage drops replies while it
    /// is still null.
    /// </summary>
    SfsClient opponent;
    /// <summary>
    /// Seconds elapsed since an ASKTURN request started the turn countdown; it only advances while
    /// isTimerSet is true.
    /// </summary>
    float timer;
    /// <summary>
    /// Generated career figures sent with the ASKGUID message; all of them are derived from
    /// totalWins in GenerateRandomStats.
    /// </summary>
    int totalWins;
    int totalFours;
    int totalWickets;
    int totalSixes;
    int totalRuns;
    NetworkEventManager.BowlingAttributes bowlingAttributes;
    NetworkEventManager.BattingAttributes battingAttributes;
    bool isTimerSet;
    /// <summary>
    /// Index passed with the latest request; PostMessage appends it to each reply sent afterwards.
    /// </summary>
    int currentIndex;
    int waitCount;

    string[] namesList = new string[] { "Aarav", "Rohan", "Vikram", "Nikhil", "Arun", "Manoj",
                                            "Deepak","Ajay","Kunal","Pranav","Tarun","Harish"};

    string[] Tags = new string[] { "Stars", "11", "Riders", "Dragons", "Eleven", "CC" };

    public static string BOT_USER = "X*|$|*x";
    public static int BOT_ID = -100;
    /// <summary>
    /// Position in namesList chosen by the latest GetUser call; it stays -1 until the first call.
    /// </summary>
    public static int NameIndex = -1;

    public BotClient()
    {
        netManager = SingleTon<NetworkEventManager>.Instance;
        bowlingAttributes = new NetworkEventManager.BowlingAttributes();
        battingAttributes = new NetworkEventManager.BattingAttributes();
    }

    /// <summary>
    /// Creates a fresh bot profile on each call: a random name from namesList, a Facebook id made
    /// by putting the same string as BOT_USER in front of that name, the BOT_USER server id and
    /// newly rolled stats.
    /// </summary>
    public MatchMaker.UserDetails GetUser()
    {
        userInfo = new MatchMaker.UserDetails();
        NameIndex = UnityEngine.Random.Range(0, namesList.Length);
        userInfo.displayName = namesList[NameIndex];
        userInfo.facebookId = "X*|$|*x" + userInfo.displayName;
        userInfo.serverId = BOT_USER;
        GenerateRandomStats();
        return userInfo;
    }

    /// <summary>
    /// Scales every figure from one roll of wins so they rise together; Unity's integer
    /// Random.Range excludes its upper bound. Example: 150 wins gives fours 1200 to 1209, wickets
    /// 915 to 922, sixes 620 to 639 and runs 7650 to 7659.
    /// </summary>
    void GenerateRandomStats()
    {
        totalWins = UnityEngine.Random.Range(150, 200);
        totalFours = totalWins * 8 + UnityEngine.Random.Range(0, 10);
        totalWickets = totalWins * 6 + UnityEngine.Random.Range(15, 23);
        totalSixes = totalWins * 4 + UnityEngine.Random.Range(20, 40);
        totalRuns = totalWins * 51 + UnityEngine.Random.Range(0, 10);
    }

    /// <summary>
    /// Sorts every player of every available team into lists by role, splitting batsmen and bowlers
    /// by whether their rating maps to three stars. It then draws eleven ids: two top batsmen, one
    /// wicketkeeper, two all-rounders, two top bowlers, two other bowlers and two other batsmen.
    /// </summary>
    List<int> GenerateRandomTeam(List<int> ignorePlayers)
    {
        var allteams = SingleTon<DataManager>.Instance.GetAvailableTeams(true);
        var batMans = new List<int>();
        var allRounders = new List<int>();
        var batmansSecondGrade = new List<int>();
        var bowlsers = new List<int>();
        var bowlsersSecondGarde = new List<int>();
        var wks = new List<int>();

        foreach (var team in allteams)
        {
            var list = SingleTon<DataManager>.Instance.GetPlayerIDsInTeam(team, false);
            var playersData = SingleTon<DataManager>.Instance.GetPlayersData(list, false);
            foreach (var player in playersData)
            {
                // The rating used for the star grade depends on role: bowling for bowlers, the
                // mean of bowling and batting for all-rounders, and batting for anyone else.
                // Example: an all-rounder with 80 bowling and 60 batting is graded on 70.
                float firstParam = 0;
                if (player.Value.playerType == PlayerType.Bowler)
                {
                    firstParam = player.Value.bowlingParam1;
                }
                else if (player.Value.playerType == PlayerType.AllRounder)
                {
                    firstParam = (player.Value.bowlingParam1 + player.Value.battingParam1) * 0.5f;
                }
                else
                {
                    firstParam = player.Value.battingParam1;
                }

                StarType stypes = SingleTon<GameManager>.Instance.GetStarsByRating(firstParam);
                // Wicketkeepers and all-rounders each go into a single list whatever their grade;
                // only batsmen and bowlers are split by star grade.
                switch (player.Value.playerType)
                {
                    case PlayerType.BatsMan:
                        if (stypes == StarType.ThreeStar)
                        {
                            batMans.Add(player.Key);
                        }
                        else
                        {
                            batmansSecondGrade.Add(player.Key);
                        }
                        break;

                    case PlayerType.Bowler:
                        if (stypes == StarType.ThreeStar) { bowlsers.Add(player.Key); }
                        else
                        {
                            bowlsersSecondGarde.Add(player.Key);
                        }
                        break;
                    case PlayerType.WicketKeeper:
                        wks.Add(player.Key);
                        break;
                    case PlayerType.AllRounder:
                        allRounders.Add(player.Key);
                        break;
                }
            }
        }
        List<int> finalTeam = new List<int>();
        int index;
        int count;
        int index2;

        // Each pair takes one id from the lower half and one from the upper half of its list, so
        // the two picks differ whenever the list holds two or more entries. Example: 7 batsmen
        // give count 3, index from 0 to 2 and index2 from 3 to 6.
        count = batMans.Count / 2;
        index = UnityEngine.Random.Range(0, count);
        index2 = UnityEngine.Random.Range(count, batMans.Count);
        finalTeam.Add(batMans[index]);
        finalTeam.Add(batMans[index2]);
        index = UnityEngine.Random.Range(0, wks.Count);
        finalTeam.Add(wks[index]);

        count = allRounders.Count / 2;
        index = UnityEngine.Random.Range(0, count);
        index2 = UnityEngine.Random.Range(count, allRounders.Count);
        finalTeam.Add(allRounders[index]);
        finalTeam.Add(allRounders[index2]);

        count = bowlsers.Count / 2;
        index = UnityEngine.Random.Range(0, count);
        index2 = UnityEngine.Random.Range(count, bowlsers.Count);
        finalTeam.Add(bowlsers[index]);
        finalTeam.Add(bowlsers[index2]);

        count = bowlsersSecondGarde.Count / 2;
        index = UnityEngine.Random.Range(0, count);
        index2 = UnityEngine.Random.Range(count, bowlsersSecondGarde.Count);
        finalTeam.Add(bowlsersSecondGarde[index]);
        finalTeam.Add(bowlsersSecondGarde[index2]);

        count = batmansSecondGrade.Count / 2;
        index = UnityEngine.Random.Range(0, count);
        index2 = UnityEngine.Random.Range(count, batmansSecondGrade.Count);
        finalTeam.Add(batmansSecondGrade[index]);
        finalTeam.Add(batmansSecondGrade[index2]);

        return finalTeam;
    }

    /// <summary>
    /// Answers each request name with one reply. Names not listed below get the current network
    /// event code, as DPK does. The index recorded first is what PostMessage attaches to the reply.
    /// </summary>
    public void OnMessageReceived(string msg, string data, int index)
    {
        currentIndex = index;
        switch (msg)
        {
            case "ASKGUID":
                PostMessage("GUID#" + BOT_USER);
                break;

            case "ASKPLAYERS":
                int ran = UnityEngine.Random.Range(0, Tags.Length);
                // The label is the first three letters of the bot's name plus a random tag, and
                // each player id follows it after an underscore, for example "Aru
                // Riders_12_40_..." with eleven ids. This needs GetUser to have set userInfo.
                var players = userInfo.displayName.Substring(0, 3) + " " + Tags[ran];
                var customTeam = SingleTon<DataManager>.Instance.GetPlayerIDsInTeam(Nation.Custom, true);
                var teamPlayers = GenerateRandomTeam(customTeam);
                for (int i = 0; i < teamPlayers.Count; i++)
                {
                    players += "_";
                    players += teamPlayers[i];
                }
                PostMessage("PLAYERS#" + players);
                break;

            case "DPK":
                PostMessage("DPK#" + (int)netManager.CurentEvent);
                break;

            case "ASKREADY":
                PostMessage("ASKREADY#0");
                break;

            case "ASKSCENELOADED":
                PostMessage("SCENELOADED#1");
                break;

            case "ASKBATORBALL":
                // An even or odd roll out of 0 to 99 sends 0 or 1, each with equal chance.
                int ran1 = UnityEngine.Random.Range(0, 100) % 2;
                PostMessage("BATTEAMELECTED#" + ran1);
                break;

            case "ASKTURN":
                // A repeated ASKTURN does not restart a countdown that is already running; Update
                // sends TURNCOMPLETED once the timer passes three seconds and then clears the
                // flag.
                if (!isTimerSet)
                {
                    timer = 0;
                    isTimerSet = true;
                }
                break;

            case "ASKBOWLATTRIB":
                var bowler = PlayerManagement.Instance.currentBowler;
                // isLeft is 0 when the bowler is on the left side and 1 otherwise. Marker X and Z
                // come from the bowler's own random values with length and direction both NONE.
                // Speed is capped at 0.72, while swing spans 0 to 1.
                bowlingAttributes.isLeft = (bowler.BowlerCurrentSide == PlayerSide.Left) ? 0 : 1;
                bowlingAttributes.markerPos = new UnityEngine.Vector3(bowler.GetRandomValue(AIController.PropertyType.P_Marker_X, BallLength.NONE, BallDirection.NONE), 0, bowler.GetRandomValue(AIController.PropertyType.P_Marker_Z, BallLength.NONE, BallDirection.NONE));
                bowlingAttributes.preset = (int)PlayerManagement.Instance.CurrentPreset;
                bowlingAttributes.speed = UnityEngine.Random.Range(0.0f, 0.72f);
                bowlingAttributes.swing = UnityEngine.Random.Range(0.0f, 1.0f);
                PostMessage("BOWLINGATTRIB#" + bowlingAttributes.Serialize());
                break;

            case "ASKBATATRRIBS":
                var ran2 = UnityEngine.Random.Range(0, 200);
                // Even values of 0 to 199 select a lofted shot, so about half of the shots are
                // lofted; the remaining fields are always set to true or 1.
                battingAttributes.isloft = (ran2 % 2 == 0) ? true : false;
                battingAttributes.isReady = true;
                battingAttributes.startBowling = 1;
                battingAttributes.isBallReleased = 1;
                battingAttributes.swipe = 1;
                PostMessage("BATTINGATTRIB#" + battingAttributes.Serialize());
                break;

            case "ASKSESSION":
                // The session is reported complete only while the network manager waits for either
                // side's session end; at any other point the bot answers with the current event
                // code instead.
                if (SingleTon<NetworkEventManager>.Instance.CurentEvent == NetworkEventManager.NetEvent.WAIT_FOR_MY_SESSION_END ||
                    SingleTon<NetworkEventManager>.Instance.CurentEvent == NetworkEventManager.NetEvent.WAIT_FOR_OTHER_SESSION_END)
                {
                    PostMessage("SESSIONCOMPLETED#1");
                }
                else
                {
                    PostMessage("DPK#" + (int)netManager.CurentEvent);
                }
                break;

            case "ASKGAMECOMPLETE":
                PostMessage("GAMECOMPLETED#1");
                break;

            default:
                // Unknown requests still get an answer carrying the current network event code,
                // and the request name is logged.
                var e = (int)netManager.CurentEvent;
                PostMessage("DPK#" + e);
                UnityEngine.Debug.Log("BOT : Recv - " + msg);
                break;
        }
    }

    void PostMessage(string message)
    {
        // Replies are dropped, not buffered, until Update has found the SfsClient. Each message
        // gets "#" and the request index appended, then Unity's SendMessage calls
        // addMessageToQueue on the components of the client's object.
        if (opponent != null)
        {
            var str = message + "#" + currentIndex;
            opponent.SendMessage("addMessageToQueue", str);
        }
    }

    /// <summary>
    /// The countdown adds Time.deltaTime on each call, so it measures seconds only when Update is
    /// called once per frame; the client lookup also happens here.
    /// </summary>
    public void Update()
    {
        if (opponent == null)
        {
            opponent = netManager.GetComponent<SfsClient>();
        }

        if (isTimerSet)
        {
            timer += UnityEngine.Time.deltaTime;
            // Example: at 60 frames per second the timer passes 3 after just over 180 frames, and
            // a single TURNCOMPLETED is sent.
            if (timer > 3)
            {
                PostMessage("TURNCOMPLETED#1");
                isTimerSet = false;
            }
        }

        switch (netManager.CurentEvent)
        {
            // While the event stays STARTED, this posts ASKGUID on every call, each time with a
            // newly drawn stadium followed by the stats in the order wins, fours, wickets, sixes,
            // runs.
            case NetworkEventManager.NetEvent.STARTED:
                var temp = SingleTon<GameManager>.Instance.GetAvailableStadiums();
                var rndx = temp[UnityEngine.Random.Range(0, temp.Count)];
                string resultStr = string.Format("{0}_{1}_{2}_{3}_{4}_{5}", (int)rndx, totalWins, totalFours, totalWickets, totalSixes, totalRuns);
                PostMessage("ASKGUID#" + resultStr);
                break;

            default:
                waitCount = 0;
                break;
        }
    }
}
