/*
 * Records one delivery as a ball type plus four nested records for bowling, batting, scoring and
 * wicket, each built by its own setter, which replaces any earlier instance. SerializedString
 * joins the ball type and each record's underscore-separated Serialize output with "@", but only
 * once all four records are set. SetWicketsInfo reads the bowler ID from the bowling record, so
 * SetBallData must run first, after construction or Reset, or a NullReferenceException is thrown.
 * Reset clears the four records but leaves the ball type as it was.
 */
using System;
using UnityEngine;
using Privador.GameConsts.Enums;

[Serializable]
public class BallData
{
    private ScoringData _scoreInfo;
    private BowlingData _bowlingInfo;
    private BattingData _battingInfo;
    private WicketData _wicketInfo;

    public BowlingData BowlingInfo { get => _bowlingInfo; }
    public BattingData BattingInfo { get => _battingInfo; }
    public ScoringData ScoreInfo { get => _scoreInfo; }
    public WicketData WicketInfo { get => _wicketInfo; }

    private BallType _ballType;
    public BallType BallType { get => _ballType; set => _ballType=value; }

    [Serializable]
    public class  BowlingData
    {
        private int _bowerID = -1;
        private bool _isKeeperCaught;

        public BowlingData(int bowlerID, bool isKeeperCaught)
        {
            _bowerID = bowlerID;
            _isKeeperCaught= isKeeperCaught;
        }
        public int BowerID => _bowerID;
        public bool IsKeeperCaught => _isKeeperCaught;

        public string Serialize()
        {
            // The flag is written as 1 or 0, so bowler 7 with a keeper catch gives "7_1".
            return string.Empty + _bowerID + "_"+ (_isKeeperCaught?1:0);
        }
    }
    [Serializable]
    public class BattingData
    {
        private int _batsmanID = -1;

        public BattingData(int batsmanID)
        {
            _batsmanID = batsmanID;
        }
        public int BatsmanID => _batsmanID; 
        public string Serialize()
        {
            return _batsmanID.ToString();
        }
    }

    [Serializable]
    public class ScoringData
    {
        public ScoringData(int playerScore, int extrasScore, ByesType byesType = ByesType.None)
        {
            PlayerScored = playerScore;
            ExtrasScored = extrasScore;
            this.byesType = byesType;
        }

        public int PlayerScored { get; private set; }
        public int ExtrasScored { get; private set; }
        public ByesType byesType { get; private set; }
        public int TotalScore => (PlayerScored + ExtrasScored);

        public string Serialize()
        {
            // The byes type is written as its integer enum value, so 2 runs and 1 extra give
            // "2_1_" followed by that number.
            return string.Empty + PlayerScored.ToString()+"_"+ExtrasScored+"_"+((int)byesType).ToString();
        }
    }
    [Serializable]
    public class WicketData
    {

        /// <summary>
        /// An ID of -1 means not given, and GetDescription relies on -1 to skip the caught form.
        /// </summary>
        public WicketData(WicketType wicketType, int bowlerID = -1, int batsmanID = -1, int caughtByID = -1)
        {
            BowlerID = bowlerID;
            WicketType = wicketType;
            CaughtByID = caughtByID;
            BatsmanID = batsmanID;
            // Description is computed once, here. Later changes through the WicketType or BowlerID
            // setters, or through ResetWicketType, leave it unchanged.
            Description = GetDescription();
        }

        public int BowlerID { get; set; }
        public int BatsmanID { get; set; }

        public int CaughtByID { get; private set; }
        public WicketType WicketType { get; set; }
        public string Description { get; private set; }


        public string Serialize()
        {
            // BowlerID is not written out, because the bowling record already carries it. The
            // order is type_batsman_caughtBy.
            return string.Empty+(int)WicketType+"_"+BatsmanID+"_"+CaughtByID;
        }

        public void ResetWicketType()
        {
            WicketType = WicketType.None;
        }

        public string GetDescription()
        {
            string description =string.Empty;
            // A catch with no fielder (-1) fails this test and matches no later branch, so it
            // yields an empty description.
            if (CaughtByID!=-1 && WicketType == WicketType.Caught)
            {
                // When the fielder is also the bowler, the short "c b" form names that player
                // once.
                if (CaughtByID == BowlerID)
                {
                    description = "c b " + DataManager.Instance.GetPlayerName(CaughtByID);
                }
                else
                {
                    description = string.Format("c {0} b {1}", DataManager.Instance.GetPlayerName(CaughtByID), DataManager.Instance.GetPlayerName(BowlerID));
                }
            }
            else if (WicketType == WicketType.LBW)
            {
                description = "lbw b " + DataManager.Instance.GetPlayerName(BowlerID);
            }
            else if(WicketType == WicketType.Bowled)
            {
                description = "b "+ DataManager.Instance.GetPlayerName(BowlerID);
            }
            else if(WicketType == WicketType.Runout)
            {
                description = TextUtils.Get(Locale.RUN)+" "+ TextUtils.Get(Locale.OUT);
            }
            else if(WicketType == WicketType.Stumped)
            {
                // The keeper named here is the current keeper from PlayerManagement, not
                // CaughtByID.
                description = string.Format("st {0} b {1}", DataManager.Instance.GetPlayerName(PlayerManagement.Instance.keeper.PlayerId),
                    DataManager.Instance.GetPlayerName(BowlerID));
            }

            // Any wicket type not matched above, such as None, returns an empty string.
            return description;
        }
    }

    public BallData()
    {
    }

    public void Reset()
    {
        _wicketInfo = null;
        _bowlingInfo = null;
        _battingInfo = null;
        _scoreInfo = null;
    }

    public string SerializedString()
    {
        // If any record is missing, the method returns an empty string rather than a partial one.
        if(_wicketInfo==null || _bowlingInfo==null || _battingInfo ==null || _scoreInfo==null)
        {
            return string.Empty;
        }
        // Full shape: type@bowler_keeper@batsman@player_extras_byes@wicket_batsman_caughtBy.
        return string.Empty+ (int)_ballType+"@"+
            _bowlingInfo.Serialize()+"@"+
            _battingInfo.Serialize()+"@"+
            _scoreInfo.Serialize()+"@"+
            _wicketInfo.Serialize();
    }

    /// <summary>
    /// Each call replaces the bowling record, and a later SetWicketsInfo picks up whichever bowler
    /// ID was set here.
    /// </summary>
    public void SetBallData(int bowlerID, BallType ballType = BallType.Valid, bool isKeeperCaught = false)
    {
        _ballType = ballType;
        _bowlingInfo= new BowlingData(bowlerID, isKeeperCaught);
    }


    public void SetBattingData(int batsmanID, Vector3 startPoint, Vector3 forceFromBat, float shotTime)
    {
        _battingInfo = new BattingData(batsmanID);
    }

    public void SetScoreInfo(int playerScore, int extraScore, ByesType byesType = ByesType.None)
    {
        _scoreInfo = new ScoringData(playerScore, extraScore, byesType);
    }

    public void SetWicketsInfo(WicketType wicketType, int batsmanID = -1, int caughtByID=-1)
    {
        _wicketInfo = new WicketData(wicketType, _bowlingInfo.BowerID, batsmanID, caughtByID);
    }

}
