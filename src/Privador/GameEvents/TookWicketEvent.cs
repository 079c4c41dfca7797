/*
 * A GameEvent recording a dismissal: bowler, batsman and optional catcher IDs plus LBW and run-out
 * flags, with -1 meaning no player. The constructor stores these and builds Description once
 * through GetDescription, which looks up names in DataManager, so later reads reuse that text.
 */
namespace Privador.GameEvents
{
    public class TookWicketEvent : GameEvent
    {
        private bool _isLBW = false;
        private bool _isRunout = false;

        private int _batsmanID = -1;
        private int _bowlerID = -1;
        private int _caughtByID = -1;

        private string _description = string.Empty;

        /// <summary>
        /// Only the bowler and batsman IDs are required; the rest default to no catcher and neither
        /// LBW nor run out. Description is built last because GetDescription reads the fields just
        /// assigned.
        /// </summary>
        public TookWicketEvent(int bowlerID, int batsmanID, int caughtByID = -1, bool isLBW = false, bool isRunout = false)
        {
            _bowlerID = bowlerID;
            _batsmanID = batsmanID;
            _caughtByID = caughtByID;
            _isLBW = isLBW;
            _isRunout = isRunout;

            _description = GetDescription();
        }

        public int BatsmanID
        {
            get { return _batsmanID; }
        }

        public int BowlerID
        {
            get { return _bowlerID; }
        }

        public int CaughtByID
        {
            get { return _caughtByID; }
        }

        public string Description
        {
            get { return _description; }
        }

        /// <summary>
        /// The first matching case wins, in the order catch, LBW, run out, so a catcher ID outranks
        /// both flags. When the catcher is the bowler, the bowler is named once. With no catcher
        /// and neither flag set, the result is empty: TookWicketEvent(5, 9) has an empty
        /// Description.
        /// </summary>
        private string GetDescription()
        {
            string _description = string.Empty;
            if (_caughtByID != -1)
            {
                if (_bowlerID == _caughtByID)
                {
                    _description = "c b" + DataManager.Instance.GetPlayerName(_bowlerID);
                }
                else
                {
                    // Catcher 3 and bowler 5 give "c " followed by player 3's name, then " b " and
                    // player 5's name.
                    _description = string.Format("c {0} b {1}", DataManager.Instance.GetPlayerName(_caughtByID), DataManager.Instance.GetPlayerName(_bowlerID));
                }
            }
            else if (_isLBW)
            {
                _description = "lbw b" + DataManager.Instance.GetPlayerName(_bowlerID);
            }
            else if (_isRunout)
            {
                _description = "run out";
            }

            return _description;
        }
    }
}
