/*
 * Runs the results screen after a race: at start it places copies of the player's and the AI's
 * bikes on two anchors, and on each running frame it spins them, fills the stat labels from
 * JohnPlayer and AiPlayer, and checks the two buttons by raycast. Once the race result has left
 * EVALUATION, prize_calculations runs a single time, guarded by prize_calculate, to fill the prize
 * labels and save "winPrize". Both buttons go to the "loading" scene and pass the destination
 * through the "goTo" preference.
 */
using UnityEngine;

namespace DragRacing
{
    public class GameOverStat : MonoBehaviour
    {
        public TextMesh win_loss,
                        player_timer,
                        player_top_speed,
                        player_top_speed_100,
                        AI_timer,
                        AI_top_speed,
                        AI_top_speed_100,
                        win_prize,
                        Bonus_prize,
                        total;

        /// <summary>
        /// Index 0 is the idle look and index 1 the pressed look; update swaps between them for
        /// each button.
        /// </summary>
        public Texture2D[] continue_button = new Texture2D[2];
        public Texture2D[] Replay_button = new Texture2D[2];


        /// <summary>
        /// playerbike and aibike are anchors whose position and scale the spawned bikes copy.
        /// </summary>
        public GameObject continue_plane,
                          Replay_plane,
                          playerbike,
                          aibike;

        GameObject bike1, 
                   bike2;

        bool _istouchdown;

        /// <summary>
        /// Set once the prize has been computed, so the one-time work in prize_calculations is not
        /// repeated on later frames.
        /// </summary>
        bool prize_calculate;
            

        void Start()
        {
            // The copy takes the anchor's position and scale with no rotation, then is parented so
            // it moves with the anchor.
            bike1 = Instantiate(JohnPlayer.johnPlayer._bike, playerbike.transform.position, Quaternion.Euler(0f, 0f, 0f)) as GameObject;
            bike1.transform.localScale = playerbike.transform.localScale;
            bike1.transform.parent = playerbike.transform;

            bike2 = Instantiate(AiPlayer.aiPlayer._bike, aibike.transform.position, Quaternion.Euler(0f, 0f, 0f)) as GameObject;
            bike2.transform.localScale = aibike.transform.localScale;
            bike2.transform.parent = aibike.transform;
        }

        void Update()
        {
            // Only RUNNING does work, since the switch has no default; in any other state the
            // bikes stop spinning, the labels freeze and touches are ignored.
            switch (IGameManager.igameManager._gamePlayState)
            {
                case IGameManager.GAMEPLAYSTATE.RUNNING:
                    update();
                    break;
                case IGameManager.GAMEPLAYSTATE.PAUSE:
                    break;
            }
        }

        void update()
        {
            bike1.transform.RotateAround(Vector3.up, Time.deltaTime);
            // The AI bike turns at 0.9 times the player's rate, so the two drift out of step.
            bike2.transform.RotateAround(Vector3.up, Time.deltaTime * 0.9f);

            player_timer.text       = string.Empty + JohnPlayer.johnPlayer._timer + " s";
            player_top_speed.text   = string.Empty + roundto2(JohnPlayer.johnPlayer._maxSpeed) +" KMPH";
            player_top_speed_100.text = string.Empty + JohnPlayer.johnPlayer._timeToSpeed100 + " s";



            AI_timer.text = string.Empty + AiPlayer.aiPlayer._timer + " s";
            AI_top_speed.text = string.Empty + roundto2(AiPlayer.aiPlayer._maxSpeed) + " KMPH";
            AI_top_speed_100.text = string.Empty + AiPlayer.aiPlayer._timeToSpeed100 + " s";


            player_timer.text             = player_timer.text == "0" ? "---" : player_timer.text;
            player_top_speed.text         = player_top_speed.text == "0" ? "---" : player_top_speed.text;
            // Time to 100 shows "---" whenever the recorded top speed is under 100, whatever
            // _timeToSpeed100 holds.
            player_top_speed_100.text     = JohnPlayer.johnPlayer._maxSpeed < 100f ? "---" : player_top_speed_100.text;

            AI_timer.text                 = AI_timer.text == "0" ? "---" : AI_timer.text;
            AI_top_speed.text             = AI_top_speed.text == "0" ? "---" : AI_top_speed.text;
            AI_top_speed_100.text         = AiPlayer.aiPlayer._maxSpeed < 100f ? "---" : AI_top_speed_100.text;

            // While a touch is held, a hit on layer 11 shows the pressed texture, stores
            // "interface" under "goTo" and loads "loading"; Save runs before the load so the next
            // scene finds the value.
            if (IInputManager._Iinput.touch)
            {
                if (Raycasting(11))
                {
                    continue_plane.GetComponent<Renderer>().material.mainTexture = continue_button[1];
                    PlayerPrefs.SetString("goTo", "interface");
                    PlayerPrefs.Save();
                    Application.LoadLevel("loading");
                }
            }
            else
            {
                continue_plane.GetComponent<Renderer>().material.mainTexture = continue_button[0];
            }
                

            // The replay button works the same way on layer 12 and stores "GAMEPLAY" as the
            // destination.
            if (IInputManager._Iinput.touch)
            {
                if (Raycasting(12))
                {
                    Replay_plane.GetComponent<Renderer>().material.mainTexture = Replay_button[1];
                    PlayerPrefs.SetString("goTo", "GAMEPLAY");
                    PlayerPrefs.Save();
                    Application.LoadLevel("loading");
                }
            }
            else
            {
                Replay_plane.GetComponent<Renderer>().material.mainTexture = Replay_button[0];
            }
                

            if (!IInputManager._Iinput.touch)
            {
                continue_plane.GetComponent<Renderer>().material.mainTexture = continue_button[0];
                Replay_plane.GetComponent<Renderer>().material.mainTexture = Replay_button[0];
            }
            
            // Until the result is decided the method returns here, so labels keep updating but no
            // prize is shown or saved.
            if (IGameManager.igameManager._raceResult == IGameManager.RACERESULT.EVALUATION)
            {
                return;
            }

            if (!prize_calculate)
            {
                prize_calculations();
                prize_calculate = true;
            }
        }

        /// <summary>
        /// Casts from the main camera through the pointer position against a single layer; layer 11
        /// gives the mask 1 &lt;&lt; 11 = 2048. Hits farther than 5 units are ignored.
        /// </summary>
        bool Raycasting(int layermask)
        {
            Ray ray;
            RaycastHit hit;

            ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            int layer_mask = 1 << layermask;

            if (Physics.Raycast(ray, out hit, 5.0f, layer_mask))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A loss keeps winPrize / 5 with integer division, so 753 becomes 150. The bonus is 20 per
        /// second of gap between the two finish times, rounded: 10.3 s against 11.1 s gives 0.8 *
        /// 20 = 16. A win of 750 therefore totals 766.
        /// </summary>
        void prize_calculations()
        {
            // _gamemode QUICK RACE, select random winprizie
            // _gamemode CAREER RACE Ai user stored winprize 
            int winPrize = IGameInfo.igameInfo._gamemode == IGameInfo.GAMEMODE.QUICK ? Quick_race_winprize() : (int)AiPlayer.aiPlayer._winprize;

            // if race outcome is LOSS , give only 20% of actual winPrize 
            winPrize = IGameManager.igameManager._raceResult == IGameManager.RACERESULT.WIN ? winPrize : winPrize / 5;

            //calculate the bonus
            float _bonus = Mathf.Abs(JohnPlayer.johnPlayer._timer - AiPlayer.aiPlayer._timer);

            // The gap counts the same whichever bike finished first, because Mathf.Abs drops the
            // sign.
            _bonus *= 20f;
            _bonus = Mathf.RoundToInt(IGameManager.igameManager._raceResult == IGameManager.RACERESULT.WIN ? _bonus : _bonus);

            // total prize bounced from win prize plus the bonus
            int total_prize = Mathf.RoundToInt(winPrize + _bonus);
            
            win_loss.text = IGameManager.igameManager._raceResult == IGameManager.RACERESULT.WIN ? "YOU WIN" : "YOU LOSE";
            win_prize.text = "$ " + winPrize;
            Bonus_prize.text = "$ " + _bonus;
            total.text = "$ " + total_prize;

            // The total is stored as text, so whatever reads "winPrize" has to parse it.
            PlayerPrefs.SetString("winPrize", string.Empty + total_prize);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Rounds to two decimals with halves away from zero: 87.125 becomes 87.13, not the 87.12
        /// that banker's rounding gives.
        /// </summary>
        float roundto2(float v)
        {
           return (float)System.Math.Round(v, 2, System.MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// The int form of Random.Range excludes its upper bound, so level 1 yields 400 to 799. A
        /// level outside 1 to 5 matches no case and returns 1.
        /// </summary>
        int Quick_race_winprize()
        {
            int _winPrize = 1;

            switch (JohnPlayer.johnPlayer.jp._bikeLevel)
            {
                case 1:
                    _winPrize = Random.Range(400, 800);
                    break;

                case 2:
                    _winPrize = Random.Range(600, 1000);
                    break;

                case 3:
                    _winPrize = Random.Range(700, 1200);
                    break;
                case 4:
                    _winPrize = Random.Range(800, 1200);
                    break;
                case 5:
                    _winPrize = Random.Range(900, 1200);
                    break;
            }

            return _winPrize;
        }
    }
}
