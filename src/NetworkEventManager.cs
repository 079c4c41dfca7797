/*
 * Keeps a two-player cricket match in step over a network client by trading short text messages of
 * the form tag#data#ballIndex. Update runs a heartbeat: every 0.3 seconds it sends one request
 * chosen by the current NetEvent state. OnMessageReceived answers the opponent's requests or
 * applies its replies, and those replies move CurentEvent forward through SetEventState. Per-ball
 * input (bowling marker, speed, swing, side, preset, batting swipe, timing and bat velocity) is
 * gathered in BowlingAttributes and BattingAttributes, joined with underscores, and rebuilt on the
 * other side. After each ball, OnTurnCompletedEvent keeps that ball's data for late requests,
 * clears per-ball state and advances currentBallIndex, which every message carries so stale
 * replies can be told apart.
 */
using System;
using UnityEngine;
using Privador;
using System.Collections.Generic;
using Privador.GameConsts;
using Privador.GameEvents;
using System.Text;
using System.Globalization;
using UnityEngine.Events;

public class NetworkEventManager : SingleTon<NetworkEventManager>
{

    /// <summary>
    /// Role flag used to split the handshake: -1 means undecided. 0 makes this side ask for the
    /// toss and the bat decision, and 1 makes it ask whether the scene has loaded. SetServer
    /// assigns it from the opponent's value so the two sides end up with opposite roles.
    /// </summary>
    public int isServer = -1;
    /// <summary>
    /// The declaration order matters: SetEventState and Update compare states with &lt; and &gt;,
    /// so STARTED..BATBALLWAIT form the one-way setup phase, and TAPTOCONTINUE..BALLDATADONE is the
    /// in-ball range watched for a poor connection. The integer value of each member is also sent
    /// in DPK messages, so reordering would change what the opponent reads.
    /// </summary>
    public enum NetEvent
    {
        NONE,
        STARTED,
        GUID,
        PLAYERS,
        PLAYERREADY,
        LOADING,
        SCENELOADED,
        TOSS,
        WAITTOSS,
        TOSSSELCTED,
        BATTINGSELECTION,
        BATTINGDECISION,
        BATBALLWAIT,
        WAIT_FOR_TURN,
        DISCONNECTED,
        TAPTOCONTINUE,
        BOWLING,
        BOWLING_ATTRIB,
        BOWLINGWAIT,
        BATTING,
        BATTING_ATTRIB,
        BATTINGWAIT,
        BATTING_DATA,
        FIELDING,
        WAIT_FORBALL_DATA,
        BALLDATADONE,
        GAMECOMPLETE,
        GAMEOVER,
        WAIT_FOR_OTHER_SESSION_END,
        WAIT_FOR_MY_SESSION_END,
        ASK_PRIVATE_MESSAGE,
        PRIVATE_MESSAGE,
    }

    private string remoteIPAddress = string.Empty;
    float RunTimer
    {
        get
        {
            return runTimer;
        }
        set
        {
            runTimer = value;
        }
    }

    /// <summary>
    /// Clears the per-ball input and any queued run replays, then returns to WAIT_FOR_TURN, which
    /// is past the setup phase and so is accepted by SetEventState even when it moves backwards.
    /// The attribute objects must exist here, so this must not be called after StopClient(true) has
    /// set them to null.
    /// </summary>
    public void Reset()
    {
        BowlingAtrribs.Reset();
        BattingAttribs.Reset();

        runParameters.Clear();
        startRun = false;
        runTimer = 0f;
        SetEventState(NetEvent.WAIT_FOR_TURN);
    }

    /// <summary>
    /// Last state number the opponent reported through a DPK message. It starts at STARTED and is
    /// set back to NONE only when this side enters NONE through SetEventState.
    /// </summary>
    public NetEvent OpponentStatus
    {
        get
        {
            return opponentEvent;
        }
    }

    public bool IsMySessionOver
    {
        get
        {
            return isMySessionOver;
        }
        set
        {
            isMySessionOver = value;
        }
    }

    public bool IsOtherSessionOver
    {
        get
        {
            return isOtherSessionOver;
        }
    }

    /// <summary>
    /// Sends GORUN#flag_time, where flag is 0 for a cancel and 1 otherwise and time is the run
    /// timer with two decimals. For example, a run at 1.234 seconds on ball 4 goes out as
    /// GORUN#1_1.23#4. The receiving side queues it in runParameters and replays it from Update
    /// when its own run timer reaches the same time.
    /// </summary>
    public void onRunButtonClicked(bool isCancel)
    {
        PostMessage("GORUN#" + (isCancel ? 0 : 1).ToString() + "_" + runTimer.ToString("0.00", CultureInfo.InvariantCulture), -1);
        if (!startRun)
        {
            Debug.Log("SomethingWent Wrong");
        }
    }

    [HideInInspector]
    public int variable_1 = 0;

    public void SetVariable_1_State(int val)
    {
        variable_1 = val;
    }

    /// <summary>
    /// True while at least one GORUN message from the opponent is queued and not yet replayed.
    /// </summary>
    public bool IsRunStarted()
    {
        return runParameters.Count > 0;
    }

    /// <summary>
    /// Same flag as IsBallDataDone. It is set once a RAISEBDATA message for the current ball has
    /// been applied, and cleared by TURNCOMPLETED.
    /// </summary>
    public bool IsBallTurnOver()
    {
        return isBallDataDone;
    }

    /// <summary>
    /// Against a bot every side may produce ball data, so this returns true. Otherwise only the
    /// batting side does.
    /// </summary>
    public bool AllowBallData()
    {
        if (MatchMaker.Instance.IsBot())
        {
            return true;
        }
        return isBatting;
    }
    [HideInInspector]
    public int variable_2 = 0;
    public void SetVariable_2_State(int val)
    {
        variable_2 = val;
    }
    /// <summary>
    /// Stores whether this side bats, then moves to WAIT_FOR_TURN so the per-ball loop can start.
    /// The BATTEAMELECTED handler calls it with the inverse of the opponent's choice.
    /// </summary>
    public void SetBattingDecision(bool chooseBatting)
    {
        isBatting = chooseBatting;
        SetEventState(NetEvent.WAIT_FOR_TURN);
    }

    public List<int> OtherPlayers
    {
        get
        {
            return otherPlayers;
        }
    }

    public string OtherTeamName
    {
        get
        {
            return otherTeamName;
        }
    }

    public BowlingAttributes BowlingAtrribs
    {
        get
        {
            return bowlingAtrributes;
        }
    }

    public BattingAttributes BattingAttribs
    {
        get
        {
            return battingAttribs;
        }
    }

    public bool IsBallDataDone
    {
        get
        {
            return isBallDataDone;
        }
    }

    public bool IsBallDataProcessed
    {
        get
        {
            return isBallDataProcessed;
        }

        set
        {
            isBallDataProcessed = value;
        }
    }

    /// <summary>
    /// Holds the five numbers the opponent sent after the stadium in ASKGUID, in the order wins,
    /// fours, wickets, sixes, runs. It stays null until Start has run.
    /// </summary>
    public int[] OpponentStats
    {
        get
        {
            return opponentStats;
        }
    }

    /// <summary>
    /// Stored in the batting attributes and sent with the next BATTINGATTRIB or BATDATA message. A
    /// value below 1000 makes the receiving side move its batsman to this x position.
    /// </summary>
    public void OnBatsmanPositionChanged(float position)
    {
        battingAttribs.batsmanPosition = position;
        Debug.Log("Sending Batsman pos Batting Side  : " + position);
    }

    public void OnShotParameter(int ballLengthType, int ballDirection, int randVal)
    {
        battingAttribs.ballLengthType = ballLengthType;
        battingAttribs.ballDirection = ballDirection;
        battingAttribs.randomFactor = randVal;
    }

    public void OnTimingSelected(int timing, int subPart)
    {
        battingAttribs.timing = timing;
        battingAttribs.subPart = subPart;
    }
    /// <summary>
    /// Records the bat position and velocity, sends the full batting attributes at once as BATDATA,
    /// and moves to FIELDING. It is the last batting input of a ball, so it must come after the
    /// swipe, timing and shot calls whose values it carries.
    /// </summary>
    public void OnBattingVelocity(Vector3 pos, Vector3 vel)
    {
        battingAttribs.position = pos;
        battingAttribs.velocity = vel;
        PostMessage("BATDATA#" + battingAttribs.Serialize(), -1);
        SetEventState(NetEvent.FIELDING);
    }
    public void OnSwipeSelected(bool isLoft, int swipe, bool isBatConnect, float angle, float batSpeed)
    {
        battingAttribs.isloft = isLoft;
        battingAttribs.swipe = swipe;
        battingAttribs.connectionWithBat = isBatConnect;
        battingAttribs.angle = angle;
        battingAttribs.batSpeed = batSpeed;
    }
    /// <summary>
    /// Set by StartRunCounter. While it is true, Update advances runTimer and replays queued
    /// opponent runs against it.
    /// </summary>
    bool startRun = false;
    public bool isBatting = false;
    float runTimer;
    int[] opponentStats;
    string myteamname = string.Empty;
    bool isOpponentReady = false;
    bool isUserReady = false;
    bool isTossSelected = false;
    /// <summary>
    /// Holds the toss result as seen by this side. TOSSTEAMSELECTED stores the inverse of the
    /// opponent's value, so the two sides always hold opposite results.
    /// </summary>
    bool isTossVariable = false;
    bool isMySessionOver = false;
    bool isOtherSessionOver = false;
    BowlingAttributes bowlingAtrributes;
    BattingAttributes battingAttribs;
    public bool IsOpponentQuit
    {
        get
        {
            return isOpponentQuit;
        }
    }

    public ChatMessenger GetMessenger()
    {
        return messenger;
    }

    public int GetMyChatId()
    {
        return mClient.MyChatId;
    }

    /// <summary>
    /// Builds a message with the messenger's next index, this client's chat id and the elapsed chat
    /// time. It is sent, and the index advanced, only when AddMessage accepts it, so a rejected
    /// message uses no index. The opponent can later ask for any stored index again with ASKPSMG.
    /// </summary>
    public void SendPrivateMessage(string message)
    {
        if (messenger != null && mClient != null)
        {
            float timeElapsed = messenger.GetTimeElapsed();
            ChatMessenger.PrivateMessage privateMessage = new ChatMessenger.PrivateMessage(messenger.MessageIndex, mClient.MyChatId, message, timeElapsed);
            if (messenger.AddMessage(privateMessage))
            {
                string serializedData = privateMessage.Serialize();
                PostMessage("PMSG#" + serializedData, -1);
                messenger.MessageIndex++;
            }
        }
    }

    public bool IsSwingReady()
    {
        // Swing and speed both start at -1 after a reset, so any value of 0 or more counts as
        // chosen.
        return bowlingAtrributes.swing >= 0f;
    }

    public bool IsSpeedReady()
    {
        return bowlingAtrributes.speed >= 0f;
    }

    /// <summary>
    /// The origin doubles as the "no marker" value, so a marker placed exactly at Vector3.zero
    /// reads as not placed and is not applied on the batting side.
    /// </summary>
    public bool IsMarkerPlaced()
    {
        return !bowlingAtrributes.markerPos.Equals(Vector3.zero);
    }

    /// <summary>
    /// Marks the toss as chosen so later ASKTOSS requests are answered with TOSS#1, and moves to
    /// TOSSSELCTED. SetEventState ignores this if the state is already past TOSSSELCTED.
    /// </summary>
    public void SetTossSelected()
    {
        isTossSelected = true;
        SingleTon<NetworkEventManager>.Instance.SetEventState(NetEvent.TOSSSELCTED);
    }

    /// <summary>
    /// Sets the local half of the ready check and enters PLAYERREADY. There the heartbeat asks the
    /// opponent until both flags are true and then starts loading the level.
    /// </summary>
    public void SetUserReady()
    {
        isUserReady = true;
        SetEventState(NetEvent.PLAYERREADY);
    }

    public bool IsTossWon()
    {
        return isTossVariable;
    }

    public void SetTossVariable(bool isHeads)
    {
        isTossVariable = isHeads;
    }

    /// <summary>
    /// Copy of the last completed ball's ball data and batting attributes. It lets requests
    /// carrying an older ball index be answered after currentBallIndex has moved on. Only one ball
    /// is kept, so any older index gets this same data, tagged with the index that was asked for.
    /// </summary>
    private class PreviousData
    {
        public string ballData = string.Empty;
        public string battingAtrribs = string.Empty;
    }

    /// <summary>
    /// One queued run decision from a GORUN message: whether the batsman ran, and the run-timer
    /// time at which to replay it.
    /// </summary>
    private class RunParams
    {
        public bool isRun = false;
        public float timer = 0f;
        private void Reset()
        {
            isRun = false;
            timer = 0f;
        }
    }

    /// <summary>
    /// Per-ball batting input that is sent to the bowling side. Reset puts -1 in integer fields
    /// that have not been chosen yet and 1000 in batsmanPosition, and the receiving code treats
    /// those as "not set".
    /// </summary>
    public class BattingAttributes
    {
        public bool isReady;
        public int timing;
        public int swipe;
        public bool connectionWithBat;
        public int subPart;
        public int ballLengthType;
        public int ballDirection;
        public int randomFactor;
        public bool isloft;
        public Vector3 position;
        public Vector3 velocity;
        public float angle;
        public float batSpeed;
        public int startBowling;
        public Vector3 ballPosition;
        public int isBallReleased;
        public float batsmanPosition;

        public BattingAttributes()
        {
            Reset();
        }

        public void Reset()
        {
            timing = -1;
            swipe = -1;
            connectionWithBat = false;
            subPart = -1;
            ballLengthType = -1;
            ballDirection = -1;
            randomFactor = -1;
            isloft = false;
            position = Vector3.zero;
            velocity = Vector3.zero;
            angle = 0f;
            batSpeed = 0f;
            startBowling = -1;
            ballPosition = Vector3.zero;
            isBallReleased = -1;
            isReady = false;
            batsmanPosition = 1000f;
            Debug.Log("BattingAttributes.Reset()");
        }

        /// <summary>
        /// Writes 23 underscore-separated values in the fixed order that Deserialize reads them by
        /// position. Booleans become 1 or 0 and most floats get two decimals with the invariant
        /// culture, so the decimal point never turns into a comma. batsmanPosition is written
        /// unrounded.
        /// </summary>
        public string Serialize()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(isReady ? "1_" : "0_");
            builder.Append(timing + "_");
            builder.Append(swipe + "_");
            builder.Append((connectionWithBat ? 1 : 0) + "_");
            builder.Append(subPart + "_");
            builder.Append(ballLengthType + "_");
            builder.Append(ballDirection + "_");
            builder.Append(randomFactor + "_");
            builder.Append((isloft ? 1 : 0) + "_");
            builder.Append(position.x.ToString("0.00", CultureInfo.InvariantCulture) + "_");
            builder.Append(position.y.ToString("0.00", CultureInfo.InvariantCulture) + "_");
            builder.Append(position.z.ToString("0.00", CultureInfo.InvariantCulture) + "_");
            builder.Append(velocity.x.ToString("0.00", CultureInfo.InvariantCulture) + "_");
            builder.Append(velocity.y.ToString("0.00", CultureInfo.InvariantCulture) + "_");
            builder.Append(velocity.z.ToString("0.00", CultureInfo.InvariantCulture) + "_");
            builder.Append(angle.ToString("0.00", CultureInfo.InvariantCulture) + "_");
            builder.Append(batSpeed.ToString("0.00", CultureInfo.InvariantCulture) + "_");
            builder.Append(startBowling + "_");
            builder.Append(ballPosition.x.ToString("0.00", CultureInfo.InvariantCulture) + "_");
            builder.Append(ballPosition.y.ToString("0.00", CultureInfo.InvariantCulture) + "_");
            builder.Append(ballPosition.z.ToString("0.00", CultureInfo.InvariantCulture) + "_");
            builder.Append(isBallReleased + "_");
            builder.Append(batsmanPosition.ToString(CultureInfo.InvariantCulture));
            return builder.ToString();
        }

        /// <summary>
        /// Accepts 22 or more fields, so the last field, batsmanPosition, is optional. A field that
        /// does not parse is skipped and keeps its old value. Every field is parsed as a float and
        /// integer fields are cast, so "3.7" would become 3. Fields after index 22 are ignored.
        /// </summary>
        public void Deserialize(string data)
        {
            string[] values = data.Split('_');
            if (values != null && values.Length >= 22)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    float v = -1f;
                    if (!float.TryParse(values[i], NumberStyles.Float, CultureInfo.InvariantCulture, out v))
                    {
                        continue;
                    }
                    switch (i)
                    {
                        case 0: isReady = v == 1f; break;
                        case 1: timing = (int)v; break;
                        case 2: swipe = (int)v; break;
                        case 3: connectionWithBat = v == 1f; break;
                        case 4: subPart = (int)v; break;
                        case 5: ballLengthType = (int)v; break;
                        case 6: ballDirection = (int)v; break;
                        case 7: randomFactor = (int)v; break;
                        case 8: isloft = v == 1f; break;
                        case 9: position.x = v; break;
                        case 10: position.y = v; break;
                        case 11: position.z = v; break;
                        case 12: velocity.x = v; break;
                        case 13: velocity.y = v; break;
                        case 14: velocity.z = v; break;
                        case 15: angle = v; break;
                        case 16: batSpeed = v; break;
                        case 17: startBowling = (int)v; break;
                        case 18: ballPosition.x = v; break;
                        case 19: ballPosition.y = v; break;
                        case 20: ballPosition.z = v; break;
                        case 21: isBallReleased = (int)v; break;
                        case 22: batsmanPosition = v; break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Per-ball bowling input that the batting side fetches with ASKBOWLATTRIB. isLeft uses 0 for
    /// left, 1 for right and -1 for unset. preset uses -1 for unset.
    /// </summary>
    public class BowlingAttributes
    {
        public Vector3 markerPos;
        public float swing;
        public float speed;
        public int isLeft;
        public int preset;

        public BowlingAttributes()
        {
            Reset();
        }

        public void Reset()
        {
            markerPos = Vector3.zero;
            swing = -1f;
            speed = -1f;
            isLeft = -1;
            preset = -1;
            Debug.Log("BowlingAttributes.Reset()");
        }

        /// <summary>
        /// Seven underscore-separated values: marker x, y and z, swing and speed with two decimals,
        /// then the side and the preset as integers.
        /// </summary>
        public string Serialize()
        {
            return markerPos.x.ToString("0.00", CultureInfo.InvariantCulture) + "_" + markerPos.y.ToString("0.00", CultureInfo.InvariantCulture) + "_" + markerPos.z.ToString("0.00", CultureInfo.InvariantCulture) + "_"
                + swing.ToString("0.00", CultureInfo.InvariantCulture) + "_" + speed.ToString("0.00", CultureInfo.InvariantCulture) + "_" + isLeft + "_" + preset;
        }

        /// <summary>
        /// Needs exactly seven fields, otherwise nothing changes. As in the batting version, a
        /// field that fails to parse keeps its old value and integer fields are cast from floats.
        /// </summary>
        public void DeSerialize(string data)
        {
            string[] values = data.Split('_');
            if (values != null && values.Length == 7)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    float v = -1f;
                    if (!float.TryParse(values[i], NumberStyles.Float, CultureInfo.InvariantCulture, out v))
                    {
                        continue;
                    }
                    switch (i)
                    {
                        case 0: markerPos.x = v; break;
                        case 1: markerPos.y = v; break;
                        case 2: markerPos.z = v; break;
                        case 3: swing = v; break;
                        case 4: speed = v; break;
                        case 5: isLeft = (int)v; break;
                        case 6: preset = (int)v; break;
                    }
                }
            }
        }
    }

    private void OnStateExit(NetEvent eve)
    {

    }

    private void OnStateEnter(NetEvent eve)
    {

    }

    /// <summary>
    /// Requests a state change. A request for a setup-phase state (STARTED through BATBALLWAIT)
    /// that is lower than the current state is ignored, so late handshake replies cannot move the
    /// match backwards. From NONE, only STARTED is accepted. States after BATBALLWAIT may go
    /// backwards, for example Reset returning to WAIT_FOR_TURN. Entering NONE clears opponentEvent,
    /// and entering DISCONNECTED closes the client.
    /// </summary>
    public void SetEventState(NetEvent eve)
    {

        if (eve > NetEvent.NONE && eve <= NetEvent.BATBALLWAIT)
        {
            if (CurentEvent > eve)
            {
                return;
            }
        }

        if (CurentEvent == NetEvent.NONE && eve != NetEvent.STARTED)
        {
            return;
        }

      OnStateExit(CurentEvent);
       CurentEvent = eve;
       OnStateEnter(CurentEvent);

        if (CurentEvent == NetEvent.NONE)
        {
            opponentEvent = NetEvent.NONE;
        }

        if (CurentEvent == NetEvent.DISCONNECTED)
        {
            // Clearing the silence timer here keeps it from starting out past its limit when a
            // later StartClient sets isStarted again.
            lastMessageTimeElapsed = 0;
            mClient.Close();
        }


    }

    public bool IsMultiplayerMode()
    {
        return GameManager.Instance.GameMode == Enums.GameMode.MultiPlayer;
    }

    IClient mClient;
    bool isStarted = false;
    float pingTimer = 0;
    float lastMessageTimeElapsed;
    bool isOpponentQuit;
    ChatMessenger messenger;
    private List<string> private_messages = new List<string>();

    PreviousData previousData;

    public void QuitMatch()
    {
        PostMessage("QMATCH#1", -1);
    }

    /// <summary>
    /// Appends the ball index as the last #-field. When index is -1 it uses currentBallIndex,
    /// otherwise the given index, which lets replies about an earlier ball be tagged with that
    /// ball's number. For example, PostMessage("ASKTURN#0") on ball 4 sends "ASKTURN#0#4". Nothing
    /// is sent when mClient is not set.
    /// </summary>
    void PostMessage(string data, int index = -1)
    {
        string msg = string.Empty;

        if (index == -1)
        {
            msg = data + "#" + currentBallIndex;
        }
        else
        {
            msg = data + "#" + index;
        }

        if (mClient)
        {
            mClient.Send(msg);
        }
    }

    UnityAction<bool> sfxCallback = null;

    /// <summary>
    /// Reuses or adds an SfsClient on this object. If it already reports a successful room for the
    /// same id, the callback is invoked with true at once. Otherwise the client is created for uId
    /// and initialized with the callback, which keeps it for later. Returns true whenever a client
    /// component exists.
    /// </summary>
    public bool CreateSocket(string uId, UnityAction<bool> mResult)
    {
        sfxCallback = mResult;
        mClient = GetComponent<SfsClient>();
        if (mClient == null)
        {
            mClient = gameObject.AddComponent<SfsClient>();
        }
        if (mClient)
        {
            if (mClient.IsRoomSucces() && mClient.UniqueId.Equals(uId))
            {
                if (mResult != null)
                {
                    mResult(true);
                    mResult = null;
                }
            }
            else
            {
                if (mClient)
                {
                    mClient.CreateClient(uId);
                }
                mClient.Initialize(mResult);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// StopClient(false) runs first, so the state is NONE and the setup flags are cleared. That is
    /// why SetEventState(STARTED) below is accepted. If the opponent cannot be reached, the method
    /// stops with the old attribute objects still in place. On success, fresh attribute and
    /// previous-data objects are made and the ball index is set to 0.
    /// </summary>
    public bool StartClient(string remoteId)
    {
        StopClient(false);
        if (messenger != null)
        {
            messenger.EnableChat(true);
        }
        if (!mClient.StartClient(remoteId))
        {
            Debug.Log("Opponent not connected to Smartfox");
            return false;
        }

        isOpponentQuit = false;
        previousData = new PreviousData();
        bowlingAtrributes = new BowlingAttributes();
        battingAttribs = new BattingAttributes();


        isStarted = true;
        lastMessageTimeElapsed = 0;

        SetEventState(NetEvent.STARTED);
        currentBallIndex = 0;
        isBatting = false;

        Debug.Log("Client Started");

        isMySessionOver = false;
        isOtherSessionOver = false;

        myteamname = GameManager.Instance.GetTeamDisplayName(Enums.Nation.Custom);
        return true;
    }

    public void SetUserIDToSFX(string usrId)
    {

    }

    /// <summary>
    /// Zeroes the opponent stats, so it relies on Start having created that array. With bDestroy,
    /// it also drops the attribute objects and the random stadium, clears the matchmaker's pending
    /// requests and closes the client. Without it, it only stops the client. Either way the match
    /// flags are cleared and CurentEvent is set to NONE directly, so the DISCONNECTED handling in
    /// SetEventState does not run.
    /// </summary>
    public void StopClient(bool bDestroy)
    {
        Debug.Log("NetworkEventManager-->StopClient-->bDestroy:" + bDestroy + "-->mClient" +mClient);
        for(int i = 0; i<OpponentStats.Length;i++)
        {
            OpponentStats[i] = 0;
        }
        if (messenger != null)
        {
            messenger.EnableChat(false);
        }
        if (mClient)
        {
            if (bDestroy)
            {
                randomStadium = Enums.Scenes.NONE;
                previousData = null;
                bowlingAtrributes = null;
                battingAttribs = null;


                if (MatchMaker.Instance)
                {
                    MatchMaker.Instance.ClearRequests();
                }

                mClient.Close();
            }
            else
            {
                mClient.StopClient();
            }
        }

        remoteIPAddress = string.Empty;
        OtherPlayers.Clear();
        isTossSelected = false;
        isUserReady = false;
        isStarted = false;
        CurentEvent = NetEvent.NONE;
        isMySessionOver = false;
        isOtherSessionOver = false;

        otherTeamName = string.Empty;
        otherPlayers.Clear();
        isOpponentReady = false;
    }

    private void Awake()
    {
        CheckForAppQuitting = false;
       DoNotDestroyOnLoad = true;
        myteamname = GameManager.Instance.GetTeamDisplayName(Enums.Nation.Custom);
    }

    void Start()
    {
        // Five entries, matching the five stats that follow the stadium number in an ASKGUID
        // message.
        opponentStats = new int[5];
        messenger = GlobalHelper.GetOrAddComponent<ChatMessenger>(transform);
        SetPoorConnectionTextGUI();
    }

    /// <summary>
    /// On the bowling side, speed is the last bowling choice. It moves the state to BOWLING, where
    /// the heartbeat starts asking for the batting attributes, and arms checkTurnCompleted so the
    /// next OnTurnCompletedEvent is processed.
    /// </summary>
    public void OnSpeedSelected(float speed)
    {
        if (!isBatting)
        {
            if (bowlingAtrributes != null)
            {
              bowlingAtrributes.speed =  speed;
            }
			SingleTon<NetworkEventManager>.Instance.SetEventState(NetEvent.BOWLING);
            checkTurnCompleted = true;
        }
    }

    /// <summary>
    /// Gate for OnTurnCompletedEvent. The bowling side sets it in OnSpeedSelected and the batting
    /// side sets it when it receives usable bowling attributes, so each ball is completed once.
    /// </summary>
    private bool checkTurnCompleted;

   /// <summary>
   /// Encodes the side as 0 for left and 1 for right. UpdateBowlingAttributes on the other side
   /// decodes the same way.
   /// </summary>
   public void OnSideSelection(bool isLeft)
   {
        bowlingAtrributes.isLeft = isLeft ? 0 : 1;
   }

   public void OnPresetSelected(int preset)
   {
        bowlingAtrributes.preset = preset;
   }

	public void OnSwingSelected(float swing)
	{
		bowlingAtrributes.swing = swing;
	}

	public void OnMarkerMoved(Vector3 markerPos)
	{
		if (!isBatting)
		{
           bowlingAtrributes.markerPos = markerPos;
		}
	}

    /// <summary>
    /// Runs on the bowling side when batting attributes arrive. If a batsman position was sent
    /// (below 1000) and the batsman is human-controlled, the batsman steps toward that x at up to
    /// 10 units per second of this frame. The step happens once per received message, so the
    /// batsman catches up over several messages, and goes idle once it reaches the target. A swipe
    /// above 0 while the batsman is ready to bat moves the state to BATTING_ATTRIB.
    /// </summary>
    private void OnBattingAttribsReceived()
    {
        MyPlayer tempAI = PlayerManagement.Instance.currentBatsman;
        if(tempAI != null && battingAttribs.batsmanPosition < 1000 && !tempAI.IsAIPlayer())
        {
            tempAI.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_BatsmanMovement);
            Vector3 targetpos = tempAI.transform.position;
            targetpos.x = battingAttribs.batsmanPosition;
            tempAI.transform.position = Vector3.MoveTowards(tempAI.transform.position, targetpos, Time.deltaTime * 10);
            Vector3 currentpos = tempAI.transform.position;
            if (currentpos.x.Equals(targetpos.x) && tempAI.currentPlayerAction != MyPlayer.PlayerAction.PA_BattingIdle) 
            {
                tempAI.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_BattingIdle);
            }
            Debug.Log("Batsman Moved Bowling Side : " + battingAttribs.batsmanPosition);
        }
        Debug.Log("--OnBattingAttribsReceived 1--");
		if (tempAI != null && tempAI.CurrentPlayerAction == MyPlayer.PlayerAction.PA_ReadyToBat)
		{
            Debug.Log("--OnBattingAttribsReceived 2--");
            if (battingAttribs.swipe > 0 )
			{
				SingleTon<NetworkEventManager>.Instance.SetEventState(NetEvent.BATTING_ATTRIB);
                Debug.Log("--OnBattingAttribsReceived 3--");
            }
		}

    }

    /// <summary>
    /// Runs on the batting side. Only when the remote bowler is already in its bowling action and a
    /// speed has been received does it enter BATTING and arm the turn-completion gate, so an early
    /// partial message is applied without starting the batting turn.
    /// </summary>
    private void OnBowlingAttribsReceived()
    {
        Debug.Log("OnBowlingAttribsReceived : " + PlayerManagement.Instance.currentBowler.currentPlayerAction);
        Debug.Log("OnBowlingAttribsReceived : bowlingAtrributes.speed :" + bowlingAtrributes.speed);
        if (PlayerManagement.Instance.currentBowler.currentPlayerAction == MyPlayer.PlayerAction.PA_Bowling && bowlingAtrributes.speed >= 0f)
        {
            SingleTon<NetworkEventManager>.Instance.SetEventState(NetEvent.BATTING);
            checkTurnCompleted = true;
        }
    }

    /// <summary>
    /// Decides the role from the opponent's value st. When undecided, this side takes the opposite
    /// of st (st 1 gives 0, any other number gives 1). With no value, it becomes 1 if the user is
    /// already ready, else 0. When decided and equal to st, it flips to the opposite. For example,
    /// both sides at 1 leads the receiver to switch to 0.
    /// </summary>
    void SetServer( int st)
    {
        if (isServer == -1)
        {
            if (st != -1)
            {
                isServer = st == 1 ? 0 : 1;
            }
            else {
                isServer = isUserReady ? 1 : 0;
            }
        }
        else
        {
            if (isServer == st)
            {
                isServer = st == 1 ? 0 : 1;
            }
        }
        Debug.Log(isServer==1? "Server" :"Client");
    }

    /// <summary>
    /// Applies the stored current ball data locally and tells GameMechanics to raise it. It runs
    /// only on the bowling side and only once per RAISEBDATA, because IsBallDataProcessed is
    /// cleared there and set here.
    /// </summary>
    public void BowlingSideRaiseData()
    {
            if (!isBatting && !IsBallDataProcessed)
            {
                RaiseBallData(currentBallData, false);
                IsBallDataProcessed = true;
                GameMechanics.Instance.RaiseBallData();
            }
    }

    /// <summary>
    /// Finishes a ball once per arming of checkTurnCompleted. The batting side saves its current
    /// ball data, both sides save the serialized batting attributes into previousData for late
    /// requests, and the bowling side raises the ball data. The order matters: the batting
    /// attributes must be serialized before Reset clears them, and the ball index must advance
    /// after the save so that old-index requests map to previousData.
    /// </summary>
    public void OnTurnCompletedEvent()
    {
        if(!checkTurnCompleted)
        {
            return;
        }

        checkTurnCompleted = false;

		if (isBatting)
		{
			previousData.ballData = currentBallData;
		}
		string batData = battingAttribs.Serialize();
		previousData.battingAtrribs = batData;
			BowlingSideRaiseData();
		Reset();
		currentBallIndex++;
    }

    /// <summary>
    /// Serializes the local ball result, keeps it as currentBallData (which OnTurnCompletedEvent
    /// later saves), and sends it as RAISEBDATA. The receiver applies that message only once per
    /// ball.
    /// </summary>
    public void PostBallData()
    {
        currentBallData = GameMechanics.Instance._ballData.SerializedString();
        PostMessage("RAISEBDATA#" + currentBallData, -1);
    }

    /// <summary>
    /// Handles one received message already split into tag, payload and ball index. Nothing is
    /// handled while NONE or DISCONNECTED. Any message accepted here, even one with an unknown tag,
    /// resets the silence timer that Update uses to show a poor connection and detect
    /// disconnection. Most tags come in pairs: an ASK... request sent by the heartbeat, and a reply
    /// that moves the state forward.
    /// </summary>
    public void OnMessageReceived(string msg, string data, int index = -1)
    {
        Debug.Log("OnMessageReceived--MSG:" + msg + "-->Index:" + index);
        if (CurentEvent == NetEvent.DISCONNECTED || CurentEvent == NetEvent.NONE)
        {
            return;
        }
        lastMessageTimeElapsed = 0;
        if (msg != null)
        {
            switch (msg)
            {
                case "QMATCH":
                    {
                        isOpponentQuit = true;
                        break;
                    }
                // Heartbeat status: the payload is the opponent's NetEvent as a number.
                case "DPK":
                    {
                        int ievent = -1;
                        if (int.TryParse(data, out ievent))
                        {
                            opponentEvent = (NetEvent)ievent;
                        }
                        break;
                    }
                // First field is the opponent's stadium choice, adopted only if this build has
                // that stadium. The next five fill opponentStats, and extra fields are dropped. A
                // field that does not parse is skipped. The reply always carries this client's
                // unique id, even when the payload was unusable.
                case "ASKGUID":
                    {
                        string[] values = data.Split(new char[] { '_' });
                        if (values != null && values.Length > 0)
                        {
                            for (int i = 0; i < values.Length; i++)
                            {
                                int v = -1;
                                if (int.TryParse(values[i], out v))
                                {
                                    if (i == 0)
                                    {
                                        Enums.Scenes rnd = (Enums.Scenes)v;
                                        List<Enums.Scenes> sceneList = GameManager.Instance.GetAvailableStadiums();
                                        if (sceneList.Contains(rnd))
                                        {
                                            randomStadium = rnd;
                                        }
                                    }
                                    else if (opponentStats != null && i - 1 < opponentStats.Length)
                                    {
                                        opponentStats[i - 1] = v;
                                    }
                                }

                            }
                        }

                        PostMessage("GUID#" + mClient.UniqueId, -1);
                        break;
                    }
                // Marks the opponent ready and settles the server role from its value. A payload
                // that does not parse is treated as -1.
                case "ASKREADY":
                    {
                        isOpponentReady = true;
                        int st = -1;
                        if (int.TryParse(data, out st))
                        {
                            SetServer(st);
                        }
                        else{
                            SetServer(-1);
                        }

                        break;
                    }
                    // Receiving this means the opponent has already passed the ready check, so
                    // both ready flags are set here as well.
                    case "ASKLOADING":
                    {
                        isOpponentReady = true;
                        isUserReady = true;
                        int st = -1;
                        if (int.TryParse(data, out st))
                        {
                            SetServer(st);
                        }
                        else{
                            SetServer(-1);
                        }
                        break;
                    }
                // Storing the opponent's id also stops the STARTED heartbeat from asking again,
                // since it only asks while the remote id is empty.
                case "GUID":
                    {
                        if (!data.Equals(string.Empty))
                        {
                            mClient.SetRemoteID(data);
                            SetEventState(NetEvent.GUID);
                        }
                        break;
                    }
                // Reply is the team display name followed by this side's player ids, all
                // underscore-joined.
                case "ASKPLAYERS":
                    {
                        string platersAndTeamName = myteamname;
                        List<int> playerIds = DataManager.Instance.GetPlayerIDsInTeam(Enums.Nation.Custom, true);
                        for (int i = 0; i < playerIds.Count; i++)
                        {
                            platersAndTeamName += "_";
                            platersAndTeamName += playerIds[i];
                        }
                        PostMessage("PLAYERS#" + platersAndTeamName, -1);
                        break;
                    }
                // The list is cleared even when the message is too short. A full message needs the
                // team name plus at least 11 ids. The state moves to PLAYERS only from PLAYERS or
                // an earlier state.
                case "PLAYERS":
                    {
                        string[] values = data.Split(new char[] { '_' });
                        OtherPlayers.Clear();
                        if (values != null && values.Length >= 12)
                        {
                            for (int i = 0; i < values.Length; i++)
                            {
                                if (i == 0)
                                {
                                    otherTeamName = values[i];
                                }
                                else
                                {
                                    int v = -1;
                                    if (int.TryParse(values[i], out v))
                                    {
                                        OtherPlayers.Add(v);
                                    }
                                }

                            }

                            if (CurentEvent <= NetEvent.PLAYERS)
                            {
                                SetEventState(NetEvent.PLAYERS);
                            }
                        }

                        break;
                    }
                case "TOSSSELECTED":
                    {
                        SingleTon<NetworkEventManager>.Instance.SetEventState(NetEvent.TOSSSELCTED);
                        break;
                    }
                // Answered only after this side has chosen the toss. The reply makes the asker
                // call SetTossSelected as well.
                case "ASKTOSS":
                    {
                        if (isTossSelected)
                        {
                            PostMessage("TOSS#1", -1);
                        }

                        break;
                    }
                case "ASKTAP":
                    {
                        break;
                    }
                case "TAP":
                    {
                        break;
                    }
                case "TOSS":
                    {
                        SetTossSelected();
                        break;
                    }
                // Used while the asker waits in WAIT_FORBALL_DATA. Only an older ball can be
                // answered, and only if previous ball data was saved. The reply is tagged with the
                // asker's index so its index check accepts it.
                case "ASKFORCERAISE":
                    {
                        if (currentBallIndex != 0 && index < currentBallIndex)
                        {
                            if (previousData.ballData.Length > 0)
                            {
                                PostMessage("RAISEBDATA#" + previousData.ballData, index);
                            }
                        }
                        break;
                    }
                case "ASKBOWLATTRIB":
                    {
                        Debug.Log("OnMessageReceived--AskBowlAttrib-->CurentEvent:" + CurentEvent +"-->index:"+ index + "-->currentBallIndex:"+ currentBallIndex);
                        // The bowling attributes are sent only once this side has reached the
                        // in-ball states and both sides agree on the ball number.
                        if (CurentEvent >= NetEvent.TAPTOCONTINUE && index == currentBallIndex)
                        {
                            PostMessage("BOWLINGATTRIB#" + BowlingAtrribs.Serialize(), -1);
                        }
                        break;
                    }
                // The batting side rebuilds the bowling attributes, may start its batting turn,
                // and then mirrors the bowler's preset, side and marker locally.
                case "BOWLINGATTRIB":
                    {
                        Debug.Log("OnMessageReceived--BowlingAttrib-->index:" + index + "-->currentBallIndex:"+ currentBallIndex);
                        if (index == currentBallIndex)
                        {
                            BowlingAtrribs.DeSerialize(data);
                            OnBowlingAttribsReceived();
                            UpdateBowlingAttributes();
                        }
                        break;
                    }
                case "BATTINGATTRIB":
                    {
                        Debug.Log("OnMessageReceived--BattingAttrib-->index:" + index + "-->currentBallIndex:" + currentBallIndex);
                        if (index == currentBallIndex)
                        {
                            BattingAttribs.Deserialize(data);
                            OnBattingAttribsReceived();
                        }
                        break;
                    }
                // For the current ball, the reply comes only while this side is batting or
                // fielding. For an older ball, the saved attributes go back tagged with the
                // requested index.
                case "ASKBATATRRIBS":
                    {
                        if (index == currentBallIndex)
                        {
                            if (CurentEvent == NetEvent.BATTING || CurentEvent == NetEvent.FIELDING)
                            {
                                PostMessage("BATTINGATTRIB#" + BattingAttribs.Serialize(), -1);
                            }
                        }
                        else if (currentBallIndex != 0 && index < currentBallIndex)
                        {
                            PostMessage("BATTINGATTRIB#" + previousData.battingAtrribs, index);
                        }
                        break;
                    }
                // Sent only once this side has reached BATBALLWAIT, so the toss result is settled.
                // The receiver stores the inverse value.
                case "ASKBATDECISION":
                    {
                        if (CurentEvent >= NetEvent.BATBALLWAIT)
                        {
                            PostMessage("TOSSTEAMSELECTED#" + (isTossVariable ? 1 : 0).ToString(), -1);
                        }
                        break;
                    }
                // The opponent's 1 means it won, so this side stores false, and the other way
                // round. The state moves to BATBALLWAIT only in multiplayer mode.
                case "TOSSTEAMSELECTED":
                    {
                        int val = -1;
                        if (int.TryParse(data, out val))
                        {
                            SetTossVariable(val != 1);
                            if (GameManager.Instance.GameMode == Enums.GameMode.MultiPlayer)
                            {
                                SingleTon<NetworkEventManager>.Instance.SetEventState(NetEvent.BATBALLWAIT);
                            }
                        }    
                        break;
                    }

                // Answered only once this side has made its own choice and moved on to
                // WAIT_FOR_TURN or TAPTOCONTINUE.
                case "ASKBATORBALL":
                    {
                        if (CurentEvent == NetEvent.WAIT_FOR_TURN || CurentEvent == NetEvent.TAPTOCONTINUE)
                        {
                            PostMessage("BATTEAMELECTED#" + (isBatting ? 1 : 0).ToString(), -1);
                        }
                        break;
                    }
                // Opposite of the opponent: if it bats (1), this side bowls.
                case "BATTEAMELECTED":
                    {
                        int val = -1;
                        if (int.TryParse(data, out val))
                        {
                            SetBattingDecision(val != 1);
                        }
                      
                        break;
                    }
                case "PRESETCHANGED":
                    {
                        int val = -1;
                        if (int.TryParse(data, out val))
                        {
                            PlayerManagement.Instance.ApplyFieldingPreset((Presets.PresetType)val);
                        }

                        break;
                    }
                // Current ball: send the live ball data if there is any. Older ball: send the
                // saved previous data, tagged with the requested index.
                case "ASKBALLDATA":
                    {
                        if (index == currentBallIndex)
                        {
                            string currentData = GameMechanics.Instance._ballData.SerializedString();
                            if (!string.IsNullOrEmpty(currentData))
                            {
                                PostMessage("BLDATA#" + currentData, -1);
                            }
                        }
                        else if (currentBallIndex != 0 && index < currentBallIndex)
                        {
                            PostMessage("BLDATA#" + previousData.ballData, index);
                        }

                        break;
                    }
                // BLDATA fills in the ball data without marking the ball as done, so later BLDATA
                // or RAISEBDATA messages for the same ball are still applied.
                case "BLDATA":
                    {
                        if (index == currentBallIndex && !isBallDataDone)
                        {
                            RaiseBallData(data, false);
                        }
                        break;
                    }
                // RAISEBDATA is the final ball result. It is applied once per ball, stored as
                // currentBallData, and marks the ball done. Clearing IsBallDataProcessed lets
                // BowlingSideRaiseData raise it on the bowling side.
                case "RAISEBDATA":
                    {
                        if (index == currentBallIndex && !isBallDataDone)
                        {
                            IsBallDataProcessed = false;
                            RaiseBallData(data, true);
                            isBallDataDone = true;
						}
                        break;
                    }
                // The reply confirms this side is no longer in LOADING, and the asker then moves
                // to TOSS.
                case "ASKSCENELOADED":
                    {
                        if (CurentEvent != NetEvent.LOADING)
                        {
                            PostMessage("SCENELOADED#1", -1);
                        }
                        break;
                    }
                case "SCENELOADED":
                    {
                        SetEventState(NetEvent.TOSS);
                        break;
                    }
                // For the current ball, this side reports the turn done while it waits in
                // WAIT_FOR_TURN or TAPTOCONTINUE. For an older ball, only the batting side
                // confirms, tagging the reply with the old index.
                case "ASKTURN":
                    {
                        Debug.Log("ASKTURN-->currentBallIndex:" + currentBallIndex + "-->CurentEvent:" + CurentEvent);
                        if (index == currentBallIndex)
                        {
                            if (CurentEvent == NetEvent.TAPTOCONTINUE || CurentEvent == NetEvent.WAIT_FOR_TURN)
                            {
                                Debug.Log("ASKTURN-->IF case:");
                                PostMessage("TURNCOMPLETED#1", -1);
                            }
                        }
                        else if (currentBallIndex != 0 && index < currentBallIndex)
                        {
                            Debug.Log("ASKTURN-->Else case");
                            if (isBatting)
                            {
                                Debug.Log("ASKTURN-->Else case-->IF case");
                                PostMessage("TURNCOMPLETED#1", index);
                            }
                        }
                        break;
                    }
                // Current and older indices are handled the same way: the ball-done flag is
                // cleared and, if waiting, the state moves to TAPTOCONTINUE.
                case "TURNCOMPLETED":
                    {
                        Debug.Log("TURNCOMPLETED-->currentBallIndex:" + currentBallIndex + "-->CurentEvent:" + CurentEvent);
                        if (index == currentBallIndex)
                        {
                            Debug.Log("TURNCOMPLETED-->IF Case");
                            isBallDataDone = false;
                            if (CurentEvent == NetEvent.WAIT_FOR_TURN)
                            {
                                SetEventState(NetEvent.TAPTOCONTINUE);
                            }
                        }
                        else if (currentBallIndex != 0 && index < currentBallIndex)
                        {
                            Debug.Log("TURNCOMPLETED-->ELSE IF Case");
                            isBallDataDone = false;
                            if (CurentEvent == NetEvent.WAIT_FOR_TURN)
                            {
                                SetEventState(NetEvent.TAPTOCONTINUE);
                            }
                        }
                        break;
                    }
                // For the current ball the reply is sent only after OnBattingVelocity has recorded
                // a non-zero bat position. For an older ball, the saved attributes are sent.
                case "ASKBATDATA":
                    {
                        if (index == currentBallIndex)
                        {
                            if (!battingAttribs.position.Equals(Vector3.zero))
                            {
                                PostMessage("BATDATA#" + battingAttribs.Serialize(), -1);
                            }
                        }
                        else if (currentBallIndex != 0 && index < currentBallIndex)
                        {
                            PostMessage("BATDATA#" + previousData.battingAtrribs, index);
                        }
                        break;
                    }
                // The attributes are always stored for the current ball, but the batsman and state
                // update runs only before the final ball data has arrived.
                case "BATDATA":
                    {
                        if (index == currentBallIndex)
                        {
                            BattingAttribs.Deserialize(data);
                            if (!isBallDataDone)
                            {
                                OnBattingAttribsReceived();
                            }
                        }
                        break;
                    }
                // Payload is flag_time as built by onRunButtonClicked. A payload that does not
                // split into exactly two parts is dropped, and a part that fails to parse leaves
                // the default (no run, time 0).
                case "GORUN":
                    {
                        string[] values = data.Split(new char[] { '_' });
                        if (values != null && values.Length == 2)
                        {
                            RunParams param = new RunParams();
                            int ii = -1;
                            if (int.TryParse(values[0], out ii))
                            {
                                param.isRun = ii == 1;
                            }

                            float v = 0f;
                            if (float.TryParse(values[1], NumberStyles.Float, CultureInfo.InvariantCulture, out v))
                            {
                                param.timer = v;
                            }
                            runParameters.Add(param);
                        }
                        break;
                    }
                case "ASKGAMECOMPLETE":
                    {
                        if (CurentEvent == NetEvent.GAMECOMPLETE || CurentEvent == NetEvent.GAMEOVER)
                        {
                            PostMessage("GAMECOMPLETED#1", -1);
                        }
                        break;
                    }
                case "GAMECOMPLETED":
                    {
                        SetEventState(NetEvent.GAMEOVER);
                        break;
                    }
                // Answered only once this side's session is over. The reply sets
                // isOtherSessionOver on the asker.
                case "ASKSESSION":
                    {
                        if (IsMySessionOver)
                        {
                            PostMessage("SESSIONCOMPLETED#1", -1);
                        }
                        break;
                    }
                case "SESSIONCOMPLETED":
                    {
                        isOtherSessionOver = true;
                        break;
                    }
                //CHAT RELATED MESSAGES
                case "PMSG":
                    {
                        ChatMessenger.PrivateMessage pm = new ChatMessenger.PrivateMessage(data);
                        messenger.AddMessage(pm);
                        break;
                    }
                // Resend request for one chat message by index. Nothing is sent if the messenger
                // has no message with that index.
                case "ASKPSMG":
                    {
                        int ind = -1;
                        if (int.TryParse(data, out ind))
                        {
                            ChatMessenger.PrivateMessage pm = messenger.GetMessageByIndex(ind);
                            if (pm != null)
                            {
                                PostMessage("PMSG#" + pm.Serialize(), -1);
                            }
                        }
                        break;
                    }
            }
        }

    }

    public bool IsSFXServerConnected()
    {
        return mClient.IsConnecting();
    }

    string ballData = string.Empty;
    /// <summary>
    /// Ball number carried by every outgoing message and checked against every incoming one. It
    /// starts at 0 in StartClient and increases by 1 in OnTurnCompletedEvent.
    /// </summary>
    int currentBallIndex = 0;
    bool isBallDataDone = false;
    /// <summary>
    /// Starts true so BowlingSideRaiseData does nothing until a RAISEBDATA message clears it.
    /// </summary>
    bool isBallDataProcessed = true;
    string currentBallData = string.Empty;
    /// <summary>
    /// Seconds between heartbeat messages.
    /// </summary>
    float PING_DURATION = 0.3f;

    float poorConnectionTimer;

    /// <summary>
    /// Expects five @-separated sections: a leading integer, then the ball section (index and a 1/0
    /// release flag), the swipe, the score (runs, fours, byes type) and the wicket (type, batsman
    /// id, fielder id). The leading integer is passed as the ball type in the second section. Any
    /// other section count changes nothing in the ball data. A section with the wrong field count
    /// or a failed parse is skipped. The wicket type is copied to GameMechanics in every case, and
    /// the raw string is kept only when raise is true.
    /// </summary>
    private void RaiseBallData(string data, bool raise)
    {
        string[] arr = data.Split('@');
        int stadiumInd = 0;
        if (arr != null && arr.Length == 5)
        {
            for (int i = 0; i < arr.Length; i++)
            {
                string[] ballData = arr[i].Split('_');
                switch (i)
                {
                    case 0:
                        {
                            if (int.TryParse(ballData[0], out stadiumInd))
                            {

                            }
                            break;
                        }
                    case 1:
                        {
                            if (ballData != null && ballData.Length == 2)
                            {
                                int btInd = -1;
                                int isReleaseable = 0;
                                if (int.TryParse(ballData[0], out btInd) && int.TryParse(ballData[1], out isReleaseable))
                                {
                                    GameMechanics.Instance._ballData.SetBallData(btInd, (Enums.BallType)stadiumInd, isReleaseable == 1);
                                }
                            }
                            break;
                        }
                    case 2:
                        {
                            if (ballData != null && ballData.Length == 1)
                            {
                                int swipe = -1;
                                if (int.TryParse(ballData[0], out swipe))
                                {
                                    GameMechanics.Instance._ballData.SetBattingData(swipe, Vector3.zero, Vector3.zero, 0f);
                                }
                            }
                            break;
                        }
                    case 3:
                        {
                            if (ballData != null && ballData.Length == 3)
                            {
                                int teamRun = -1, fours = -1, byes = -1;

                                if (int.TryParse(ballData[0], out teamRun) && int.TryParse(ballData[1], out fours) && int.TryParse(ballData[2], out byes))
                                {
                                    GameMechanics.Instance._ballData.SetScoreInfo(teamRun, fours, (Enums.ByesType)byes);
                                }

                            }

                            break;
                        }
                    case 4:
                        {
                            if (ballData != null && ballData.Length == 3)
                            {
                                int wicketType = -1, wicketBatsmanID = -1, fielderPlayerId = -1;

                                if (int.TryParse(ballData[0], out wicketType) && int.TryParse(ballData[1], out wicketBatsmanID) && int.TryParse(ballData[2], out fielderPlayerId))
                                {
                                    GameMechanics.Instance._ballData.SetWicketsInfo((Enums.WicketType)wicketType, wicketBatsmanID, fielderPlayerId);
                                }
                            }
                            break;
                        }
                }
            }
        }
        if (GameMechanics.Instance._ballData.WicketInfo != null)

        {
            GameMechanics.Instance.WicketType = GameMechanics.Instance._ballData.WicketInfo.WicketType;
        }
        else
        {
            GameMechanics.Instance.WicketType = Enums.WicketType.None;
        }
        if (raise)
        {
			currentBallData = data;
		}
	}

    /// <summary>
    /// Font size scales with screen width. For example, a 1920-pixel-wide screen gives 1920 / 36 =
    /// 53.
    /// </summary>
    void SetPoorConnectionTextGUI()
    {
        poorConnectionTxt_guiStyle.fontSize = Screen.width / 36;
        poorConnectionTxt_guiStyle.normal.textColor = Color.red;
        poorConnectionTxt_guiStyle.wordWrap = true;
    }

    GUIStyle poorConnectionTxt_guiStyle = new GUIStyle();

    /// <summary>
    /// Draws the warning in the top-right corner, a fifth of the screen wide and 50 pixels from the
    /// top, while poorConnectionTimer is positive. Update keeps that timer at 1 during silence and
    /// lets it run down after messages resume, so the label stays for about a second.
    /// </summary>
    void OnGUI()
    {
        if (isStarted)
        {
            if (poorConnectionTimer > 0)
            {
                int width = Screen.width / 5;
                int height = Screen.height / 8;
                GUI.Label(new Rect(Screen.width - width, 50, width, height), "POOR CONNECTION", poorConnectionTxt_guiStyle);

            }
        }
    }

	/// <summary>
	/// Starts timing the run phase from zero. The time is sent with local run decisions and
	/// compared with queued opponent decisions in Update.
	/// </summary>
	public void StartRunCounter()
	{
		startRun = true;
		runTimer = 0f;
	}

    /// <summary>
    /// Makes the local scene match the received bowling choices. The fielding preset is applied
    /// only when set and different. Side 0 forces left, side 1 forces right, and -1 leaves the side
    /// alone. The marker is moved only when it is not at the origin.
    /// </summary>
    private void UpdateBowlingAttributes()
    {
        if(PlayerManagement.Instance == null)
        {
            return;
        }
        if (SingleTon<NetworkEventManager>.Instance.BowlingAtrribs.preset != -1)
        {
            if ((int)PlayerManagement.Instance.CurrentPreset != SingleTon<NetworkEventManager>.Instance.BowlingAtrribs.preset)
            {
                PlayerManagement.Instance.ApplyFieldingPreset((Presets.PresetType)SingleTon<NetworkEventManager>.Instance.BowlingAtrribs.preset);
            }
        }

        if (SingleTon<NetworkEventManager>.Instance.BowlingAtrribs.isLeft == 0)
        {
            if (PlayerManagement.Instance.currentBowler.BowlerCurrentSide != Enums.PlayerSide.Left)
            {
                PlayerManagement.Instance.currentBowler.ChangeBowlerSide(Enums.PlayerSide.Left);
            }

        }
        else if (SingleTon<NetworkEventManager>.Instance.BowlingAtrribs.isLeft == 1)
        {
            if (PlayerManagement.Instance.currentBowler.BowlerCurrentSide != Enums.PlayerSide.Right)
            {
                PlayerManagement.Instance.currentBowler.ChangeBowlerSide(Enums.PlayerSide.Right);
            }
        }

        if (SingleTon<NetworkEventManager>.Instance.IsMarkerPlaced())
        {
            BowlingMarker.Instance.transform.position = SingleTon<NetworkEventManager>.Instance.BowlingAtrribs.markerPos;
        }
   
    }

	/// <summary>
	/// Does nothing until StartClient sets isStarted. Each frame it adds unscaled time to the
	/// silence and heartbeat timers, updates the poor-connection display, checks the connection,
	/// replays queued runs, and every PING_DURATION seconds sends the request that fits the current
	/// state.
	/// </summary>
	void Update()
	{
		if (isStarted)
		{
			lastMessageTimeElapsed += Time.unscaledDeltaTime;
			pingTimer += Time.unscaledDeltaTime;


			// Allowed seconds without any message before the match counts as disconnected: 10 by
			// default, 25 around loading and the toss wait, and 20 at the start.
			float err = 10f;
			switch (CurentEvent)
			{
				case NetEvent.LOADING:
				case NetEvent.SCENELOADED:
				case NetEvent.WAITTOSS:
				{
					err = 25f;
					break;
				}
				case NetEvent.STARTED:
					{
						err = 20f;
						break;
					}

			}
			// Inside a ball, three seconds of silence counts as a poor connection.
			if (CurentEvent >= NetEvent.TAPTOCONTINUE && CurentEvent <= NetEvent.BALLDATADONE)
			{
				if (lastMessageTimeElapsed > 3f)
				{
					poorConnectionTimer = 1f;
				}
				else
				{
					poorConnectionTimer -= Time.unscaledDeltaTime;
				}
			}
			


			if (!mClient.IsConnected() )
			{
				SetEventState(NetEvent.DISCONNECTED);
				return;
			}

			// In LOADING, running past the limit resets the timer instead of disconnecting, so a
			// long scene load is never treated as a drop.
			if (lastMessageTimeElapsed > err)
			{
				if (CurentEvent != NetEvent.LOADING)
				{
					SetEventState(NetEvent.DISCONNECTED);
				}
				else
				{
					lastMessageTimeElapsed = 0;
				}
				return;
			}


			// runTimer advances with scaled time, unlike the network timers, so it stays on the
			// same clock as the game's run timing.
			if (startRun)
			{
				runTimer += Time.deltaTime;
                // On the bowling side, queued opponent run decisions are replayed in arrival
                // order. Each one fires once the local run timer reaches its time while the
                // batsman is batting or running, and is then removed.
                if (!isBatting && runParameters.Count > 0)
                {
                    bool bowlerRunning = PlayerManagement.Instance.currentBatsman.CurrentPlayerAction == MyPlayer.PlayerAction.PA_Batting
                                        || PlayerManagement.Instance.currentBatsman.CurrentPlayerAction == MyPlayer.PlayerAction.PA_BatsmanRunning;
                    if (bowlerRunning && runParameters[0].timer <= runTimer)
                    {
                        // The event's argument repeats the sender's cancel flag: a queued "no run"
                        // raises the event with true, and a run raises it with false and also sets
                        // both batsmen running.
                        if (!runParameters[0].isRun)
                        {
                            EventManager.Instance.QueueEvent(new RunButtonClickedEvent(true));
                        }
                        else
                        {
                            EventManager.Instance.QueueEvent(new RunButtonClickedEvent(false));
                            PlayerManagement.Instance.currentBatsman.SetStateTo(MyPlayer.PlayerAction.PA_BatsmanRunning);
                            PlayerManagement.Instance.Runner.SetStateTo(MyPlayer.PlayerAction.PA_BatsmanRunning);
                        }
						runParameters.RemoveAt(0);
					}

				}

			}

			// Heartbeat: each state sends the request that drives it forward, or else a DPK
			// message with this side's state number so the opponent sees it and keeps its silence
			// timer reset.
			if (pingTimer > PING_DURATION)
			{
				int msgEvent = (int)CurentEvent;
				switch (CurentEvent)
				{
					case NetEvent.WAIT_FORBALL_DATA:
						{
							PostMessage("ASKFORCERAISE#0", -1);
							break;
						}
					case NetEvent.TAPTOCONTINUE:
						{
							if (isBatting)
							{
								PostMessage("ASKBOWLATTRIB#0", -1);
							}
							else 
							{


								PostMessage("DPK#" + msgEvent, -1);
								// While waiting, the bowling side copies the bowler's current side
								// into the attributes the batting side will fetch.
								BowlingAtrribs.isLeft = PlayerManagement.Instance.currentBowler.BowlerCurrentSide == Enums.PlayerSide.Left ? 0 : 1;
							}

							break;
						}
					case NetEvent.STARTED:
						{
							if (mClient.RemoteUniqueId.Equals(string.Empty))
							{
								// Stadium number followed by five career stats, matching what the
								// ASKGUID handler reads into randomStadium and opponentStats.
								string current_players = string.Format("{0}_{1}_{2}_{3}_{4}_{5}", (int)randomStadium, PlayerStats.TotalNoOfWins, PlayerStats.TotalNoOfFours, PlayerStats.TotalNoOfWickets, PlayerStats.TotalNoOfSixes, PlayerStats.TotalNoOfRuns);
								PostMessage("ASKGUID#" + current_players, -1);
							}
							break;
						}
					case NetEvent.GUID:
						{
							// Keeps asking until at least 11 opponent player ids have arrived.
							if (OtherPlayers.Count < 11)
							{
								PostMessage("ASKPLAYERS#0", -1);
							}
							else
							{
								PostMessage("DPK#" + msgEvent, -1);
							}
							break;
						}
					case NetEvent.PLAYERREADY:
						{
							// Once both ready flags are set, the state moves to LOADING before the
							// level load starts, so the next heartbeat sends ASKLOADING, which
							// marks both sides ready on the opponent too.
							if (isOpponentReady && isUserReady)
							{
								SetEventState(NetEvent.LOADING);
                                LoadRealTimeLevel();
                                PostMessage("DPK#" + msgEvent, -1);
							}
							else
							{
							
								if (!isOpponentReady)
								{
									PostMessage("ASKREADY#" + isServer, -1);
								}
								else
								{
									PostMessage("DPK#" + msgEvent, -1);
								}
							}
							break;
						}


					case NetEvent.LOADING:
						{
							PostMessage("ASKLOADING#" + isServer, -1);
							break;
						}

					case NetEvent.WAITTOSS:
						{
							if (isServer == 0)
							{
								PostMessage("ASKTOSS#0", -1);
							}
							else
							{
								PostMessage("DPK#" + msgEvent, -1);
							}
							break;
						}
					case NetEvent.BATBALLWAIT:
						{
							if (!IsTossWon())
							{
								PostMessage("ASKBATORBALL#0", -1);
							}
                            else
                            {
                                PostMessage("DPK#" + msgEvent, -1);
                            }
							break;
						}
					case NetEvent.TOSSSELCTED:
						{
							if (isServer == 0)
							{
								PostMessage("ASKBATDECISION#0", -1);
							}
							else
							{
								PostMessage("DPK#" + msgEvent, -1);
							}
							break;
						}


					case NetEvent.BOWLING:
						{
							if (!isBatting)
							{
								PostMessage("ASKBATATRRIBS#0", -1);
							}
							else
							{
								PostMessage("DPK#" + msgEvent, -1);
							}
							break;
						}
					case NetEvent.BATTING_ATTRIB:
						{
							// On the bowling side, a bot's batting decision comes from the local
							// batsman, while a human opponent's comes from GameMechanics once it
							// reports the decision made. Either way the next state is
							// BATTING_DATA. Both sides still send their state.
							if (!isBatting)
							{
                                if (MatchMaker.Instance.IsBot())
                                {
                                    MyPlayer tempbatsman = PlayerManagement.Instance.currentBatsman;
                                    GameMechanics.Instance.BattingDecision(tempbatsman.GetBatsmanSwipe(), tempbatsman.GetBatsmanTiming());
                                    SetEventState(NetEvent.BATTING_DATA);
                                }
                                else if (GameMechanics.Instance.MultiplayerBattingDecision())
                                {
                                    SetEventState(NetEvent.BATTING_DATA);
                                }
							}
							PostMessage("DPK#" + msgEvent, -1);
							break;
						}
					case NetEvent.FIELDING:
						{
							if (!isBatting)
							{
								PostMessage("ASKBALLDATA#0", -1);
							}
							else
							{
								PostMessage("DPK#" + msgEvent, -1);
							}
							break;
						}


					case NetEvent.SCENELOADED:
						{
							if (isServer == 1)
							{
								PostMessage("ASKSCENELOADED#0", -1);
							}
							else
							{
								PostMessage("DPK#" + msgEvent, -1);
							}
							break;
						}
					// ASKTURN is always sent here. The bowling side also records the bowler's
					// side, while the batting side additionally reports its state.
					case NetEvent.WAIT_FOR_TURN:
						{
							PostMessage("ASKTURN#0", -1);
							if (!isBatting)
							{
								BowlingAtrribs.isLeft = PlayerManagement.Instance.currentBowler.BowlerCurrentSide == Enums.PlayerSide.Left ? 0 : 1;
							}
                            else
                            {
                                PostMessage("DPK#" + msgEvent, -1);
                            }
							break;
						}

					case NetEvent.BATTING_DATA:
						{
							if (!isBatting)
							{
								PostMessage("ASKBATDATA#0", -1);
								PostMessage("ASKBALLDATA#0", -1);
							}
							else
							{
								PostMessage("DPK#" + msgEvent, -1);
							}
							break;
						}
					case NetEvent.GAMECOMPLETE:
						{
							PostMessage("ASKGAMECOMPLETE#0", -1);
							break;
						}
					case NetEvent.WAIT_FOR_MY_SESSION_END:
						{
							PostMessage("ASKSESSION#0", -1);
							break;
						}
					// Entering this state marks this side's session over before asking, so the
					// opponent's ASKSESSION requests get a reply.
					case NetEvent.WAIT_FOR_OTHER_SESSION_END:
						{
							IsMySessionOver = true;
							PostMessage("ASKSESSION#0", -1);
							break;
						}
					default:
						{
							if (CurentEvent != NetEvent.NONE && CurentEvent != NetEvent.DISCONNECTED)
							{
								PostMessage("DPK#" + msgEvent, -1);
							}
							break;
						}
				}

				pingTimer = 0;
			}
           

		}
	}
    Enums.Scenes randomStadium = Enums.Scenes.NONE;
    public void SetRandomStadium()
    {
        randomStadium = GameManager.Instance.GetRandomStadium();
    }
    /// <summary>
    /// Sets fixed teams and a three-over match, then loads the agreed stadium, or the fallback
    /// stadium when none was chosen or received.
    /// </summary>
    private void LoadRealTimeLevel()
    {
        GameManager.Instance.TeamA = Enums.Nation.Custom;
        GameManager.Instance.TeamB = Enums.Nation.Dhoni11;
        GameManager.Instance.numberOfOvers = 3;
        if (randomStadium != Enums.Scenes.NONE)
        {
            GameManager.Instance.LoadLevel(randomStadium);
        }
        else
        {
            GameManager.Instance.LoadLevel(Enums.Scenes.InGameStadium_Galle);
        }
    }

    private NetEvent opponentEvent = NetEvent.STARTED;
    private List<RunParams> runParameters = new List<RunParams>();

    /// <summary>
    /// Current state of this side. Most changes go through SetEventState, but StopClient writes
    /// NONE directly.
    /// </summary>
    public NetEvent CurentEvent;

    private string otherTeamName = string.Empty;
    private List<int> otherPlayers = new List<int>();
}
