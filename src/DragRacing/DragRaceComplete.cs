/*
 * Shows the results screen at the end of a drag race. Awake caches named child widgets and wires
 * every child Button to OnClick. It then fills in the player's time, top speed and 0-100 time from
 * JohnPlayer, updates the stored rank, picks the bike sprite and logs the result to analytics. The
 * race result in IGameManager decides which buttons appear: after a loss Retry shows at once,
 * while after a win Next and the bottom bar show only once ClaimRewards is pressed. Escape or
 * MainMenu asks for confirmation before loading the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Privador.UI;
using Privador;

namespace DragRacing
{
    public class DragRaceComplete : MonoBehaviour
    {
        Text                _title;
        Text                _timeTxt;
        Text                _topSpeedTxt;
        Text                _zeroTo100Txt;
        Image               _bikeImg;


        GameObject          _bottomButtons;
        GameObject          _retryButton;
        GameObject          _nextButton;
        GameObject          _claimRewardsButton;
        


        /// <summary>
        /// Indexed 0 to 4 by SetBikeImage for bike1 to bike5.
        /// </summary>
        public Sprite[]     bikeImages = new Sprite[5];

        void Awake()
        {
            _title          = GlobalHelper.FindChildGameObject(transform, "Title"           ,   true).GetComponent<Text>();
            _timeTxt        = GlobalHelper.FindChildGameObject(transform, "TimeTxt"           , true).GetComponent<Text>();
            _topSpeedTxt    = GlobalHelper.FindChildGameObject(transform, "TopSpeedTxt"       , true).GetComponent<Text>();
            _zeroTo100Txt   = GlobalHelper.FindChildGameObject(transform, "0TO100Txt"         , true).GetComponent<Text>();
            _bikeImg        = GlobalHelper.FindChildGameObject(transform, "BikeImg"           , true).GetComponent<Image>();

            _bottomButtons  = GlobalHelper.FindChildGameObject(transform, "BottomButtonContainer"  , true);
            _retryButton    = GlobalHelper.FindChildGameObject(transform, "Retry"             , true);
            _nextButton     = GlobalHelper.FindChildGameObject(transform, "Next"              , true);

            _claimRewardsButton = GlobalHelper.FindChildGameObject(transform, "ClaimRewards"    , true);
            

            // The true argument includes inactive children, so buttons hidden at this point, such
            // as Next, still get a listener.
            foreach( Button b in GetComponentsInChildren<Button>(true))
            {
                // Each listener captures its own button, so OnClick can switch on the clicked
                // button's name.
                Button     button   = b;

                b.onClick.AddListener(()=>{
                    OnClick(button);
                });
            }

            
            ShowStats();
            SetUserRank();
            SetBikeImage();

            // On a win this is skipped, and the ClaimRewards click enables the buttons instead.
            if (IGameManager.igameManager._raceResult == IGameManager.RACERESULT.LOSE)
                EnableRequiredElements();


            if( PrivadorAnalytics.GetInstance() != null )
            {
                PrivadorAnalytics.GetInstance().LogEvent("BIKE MODE FINISHED : RESULT : " + ( IGameManager.igameManager._raceResult == IGameManager.RACERESULT.WIN ? "PLAYER WON" : "PLAYER LOST"  ));
            }
            


        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // The quit prompt is shown only when no popup panel is found under the popup
                // manager; otherwise the panel found is set active again.
                UIPopupPanel p = UIPopUpManager.Instance.transform.GetComponentInChildren<UIPopupPanel>();
                if (p == null)
                {
                    UIPopUpManager.Instance.ShowPopup("ARE YOU SURE, YOU WANT TO QUIT TO MAIN MENU?", OnQuitYes, OnQuitNo);
                }
                else
                {
                    p.gameObject.SetActive(true);
                }
            }
        }

        void SetUserRank()
        {
            if (IGameManager.igameManager._raceResult == IGameManager.RACERESULT.WIN)
            {
                // The rank defaults to 10 and falls by one per win, never below 0: a stored 10
                // becomes 9, while a stored 0 stays 0.
                int rank = SaveManager.GetInt("D@R@Rank", 10);
                if( (rank-1) >= 0 )
                    SaveManager.SetInt("D@R@Rank", (rank -1));
                
            }

            


        }

        void SetBikeImage()
        {
            if(_bikeImg != null)
            {
                // The checks run in order with Contains, so the first match wins; for example,
                // "bike10" contains "bike1" and gets bikeImages[0]. A key that matches none leaves
                // the sprite as it was.
                string bikeKey = SaveManager.GetString("currBike", "bike1");
                if (bikeKey.Contains("bike1"))
                {
                    _bikeImg.sprite = bikeImages[0];
                }
                else if (bikeKey.Contains("bike2"))
                {
                    _bikeImg.sprite = bikeImages[1];
                }
                else if (bikeKey.Contains("bike3"))
                {
                    _bikeImg.sprite = bikeImages[2];
                }
                else if (bikeKey.Contains("bike4"))
                {
                    _bikeImg.sprite = bikeImages[3];
                }
                else if(bikeKey.Contains("bike5"))
                {
                    _bikeImg.sprite = bikeImages[4];
                }

            }
        }


        void ShowStats()
        {
            if (_title != null)
            {
                string titleStr = IGameManager.igameManager._raceResult == IGameManager.RACERESULT.WIN ? "YOU WIN" : "YOU LOSE";
                _title.text = titleStr;
            }

            if (_timeTxt != null)
            {
                // Time and 0-100 time are shown unrounded, while top speed goes through RoundTo.
                _timeTxt.text = JohnPlayer.johnPlayer._timer + " s";
            }

            if (_topSpeedTxt != null)
            { 
                _topSpeedTxt.text = RoundTo(2, JohnPlayer.johnPlayer._maxSpeed) + " KMPH";
            }

            if (_zeroTo100Txt != null)
            {
                _zeroTo100Txt.text = JohnPlayer.johnPlayer._timeToSpeed100 + " s";
            }
        }

        float RoundTo(int decimals, float val)
        {
            // Rounds half away from zero in double precision; for example, 187.346 with two
            // decimals becomes 187.35.
            return (float)System.Math.Round(val, decimals, MidpointRounding.AwayFromZero);
        }

        public void OnClick(Button b)
        {
            switch(b.name)
            {
                case "MainMenu":
                        UIPopUpManager.Instance.ShowPopup("ARE YOU SURE, YOU WANT TO QUIT TO MAIN MENU?", OnQuitYes, OnQuitNo);
                    break;

                case "Retry":
                case "Next":
                    // Both buttons reload the same race scene.
                    Application.LoadLevel("DragRace");
                    break;

                case "ClaimRewards":
                    // Hiding the button before adding the 50 coins means it can be pressed only
                    // once per showing of this screen.
                    b.gameObject.SetActive(false);
                    SingleTon<StoreManager>.Instance.AddCoins(50, false);
                    EnableRequiredElements();
                    break;
            }
        }

        void OnQuitYes()
        {
            SingleTon<Privador.GameManager>.Instance.LoadLevel(GameConsts.Enums.Scenes.MainMenu);
        }

        /// <summary>
        /// Passed to the popup as the decline callback; it runs no code.
        /// </summary>
        void OnQuitNo()
        {

        }

        void EnableRequiredElements()
        {
            // On a win the ClaimRewards button is left alone, since its own click already hid it;
            // on a loss it is hidden together with Next.
            if(IGameManager.igameManager._raceResult == IGameManager.RACERESULT.WIN)
            {
                _retryButton.SetActive(false);
                _nextButton.SetActive(true);
               _bottomButtons.SetActive(true);

            }else
            {
                _retryButton.SetActive(true);
                _nextButton.SetActive(false);
                _claimRewardsButton.SetActive(false);
                _bottomButtons.SetActive(true);
            }
        }
    }
}
