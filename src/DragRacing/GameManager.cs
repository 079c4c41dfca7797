/*
 * Sets up persistent player data when the menu scene loads and switches between menu pages. Awake
 * seeds PlayerPrefs defaults on first launch, applies any pending race prize and career win, and
 * submits the player's money when a table id is stored. It then loads the current bike and its
 * stats into GameInfo. Start turns saved settings into GameInfo flags and picks the opening page;
 * handleCommon later swaps pages by toggling the objects that GameInfo loaded from the layout XML.
 */
using UnityEngine;
using Privador;

namespace DragRacing
{
    public class GameManager : MonoBehaviour
    {

        public static GameObject popUP = null;
    
        string currentPage;
        int winPrize;
        public static bool popResult = false;
        public static bool popReply = false;
        static bool backKey = false;
        WWW earnSubmit;
        bool _dataSent;
        public static int inGameIntroIndex;
        bool _firstTime = true;
    
        void Awake()
        {
    
            // GetInt returns 0 for a missing key, so this block runs on a fresh install and is
            // then disabled by setting firstTimeUse to 1 at its end.
            if (PlayerPrefs.GetInt("firstTimeUse") == 0)
            {

                PlayerPrefs.SetInt("activeStage", 1);
                PlayerPrefs.SetInt("activeRace", 1);
                PlayerPrefs.SetInt("sfxState", 1);
                PlayerPrefs.SetInt("musicState", 1);
                PlayerPrefs.SetInt("vibrateState", 1);
                PlayerPrefs.SetInt("shakeState", 0);
                // Keeps any bike choice that is already saved.
                if (!PlayerPrefs.HasKey("currBike"))
                {
                    PlayerPrefs.SetString("currBike", "bike1");
                }
                // Money is stored as a string; Awake reads it back with int.Parse.
                PlayerPrefs.SetString("playerMoney", "90000");
                PlayerPrefs.SetInt("upgradePurchase", 0);
                PlayerPrefs.SetInt("costumePurchase", 0);
                PlayerPrefs.SetInt("bikePurchase", 0);
                // Each slot is "slot#equipped#available", the format that
                // GameInfo.readAvailUpgrade parses.
                PlayerPrefs.SetString("bike1Upg", "engine#0#1,turbo#0#1,trans#0#1,ecu#0#1,nitro#0#1,wheels#0#1,frame#0#1");

                // The overview and per-bike stat strings use the key#value format read by
                // readOverviewStats and readCurrBikeStats.
                PlayerPrefs.SetString("overview", "tSpeed#0,tBikes#1,tDist#0,tCash#300,fHalf#0,fQuad#0,fOct#0,tRaces#0,tVict#0");
                PlayerPrefs.SetString("bike1Stats", "tLevel#1,tSpeed#0,fHalf#0,fQuad#0,fOct#0,tDist#0,tVict#0");
                PlayerPrefs.SetString("bike2Stats", "tLevel#2,tSpeed#0,fHalf#0,fQuad#0,fOct#0,tDist#0,tVict#0");
                PlayerPrefs.SetString("bike3Stats", "tLevel#3,tSpeed#0,fHalf#0,fQuad#0,fOct#0,tDist#0,tVict#0");
                PlayerPrefs.SetString("bike4Stats", "tLevel#4,tSpeed#0,fHalf#0,fQuad#0,fOct#0,tDist#0,tVict#0");
                PlayerPrefs.SetString("bike5Stats", "tLevel#5,tSpeed#0,fHalf#0,fQuad#0,fOct#0,tDist#0,tVict#0");

                PlayerPrefs.SetString("johnWardrobe", "helmetMesh#HEL_1#helmet_1,shirtMesh#U_1#shirt_1,jacketMesh#U_0#jacket_2,pantsMesh#L_1#pants_2,shoesMesh_obj#S_1#shoes_1,glovesMesh_obj#H_0#gloves_1,shadesMesh#F_1#shades_1,watchMesh#H_0#extra_2,armPadMesh_obj#AP_0#extra_1,kneePadMesh_obj#KP_0#extra_1");

                PlayerPrefs.SetString("achievement", "begin#0,tutorial#0,hardcore#0,winStreak#0,shiftExp#0,lookG#0,all#0,dazz#0,raceM#0,upgSp#0,halfway#0,bikeLover#0,bikeEnth#0");

                PlayerPrefs.SetInt("firstTimeUse", 1);

                if (PrivadorAnalytics.GetInstance())
                {
                    PrivadorAnalytics.GetInstance().LogEvent("BIKE MODE LAUNCHED, BIKE-" + SaveManager.GetString("currBike", ""));
                }

            }

            _dataSent = false;

            GameInfo.tableName = "John";
            GameInfo.tableId = PlayerPrefs.GetString("tableId");
            GameInfo.playerName = PlayerPrefs.GetString("playerName");
            GameInfo.playerMoney = int.Parse(PlayerPrefs.GetString("playerMoney"));
    
            // A missing key reads as an empty string. A pending prize is added once, then cleared
            // and saved right away so that a later load does not add it again.
            string pStr = PlayerPrefs.GetString("winPrize");
            if (pStr != string.Empty)
            {
                winPrize = int.Parse(pStr);
                GameInfo.playerMoney += winPrize;
                PlayerPrefs.SetString("winPrize", string.Empty);
                PlayerPrefs.SetString("playerMoney", GameInfo.playerMoney.ToString());
                PlayerPrefs.Save();
            }
    
            if (PlayerPrefs.GetString("raceMode") == "career")
            {
                string raceResult = PlayerPrefs.GetString("raceResult");
                if (raceResult == "win")
                {
                    int activeStage;
                    int activeRace;
                    activeStage = PlayerPrefs.GetInt("activeStage");
                    activeRace = PlayerPrefs.GetInt("activeRace");
                    // Advances career progress, e.g. stage 3 race 4 becomes race 5, and stage 3
                    // race 10 becomes stage 4 race 1. Stage 10 race 10 becomes 11/11; after that,
                    // no branch matches, so the values stay.
                    if (activeRace < 10 && activeStage <= 10)
                    {
                        activeRace++;
                    }
                    else if (activeRace == 10 && activeStage < 10)
                    {
                        activeRace = 1;
                        activeStage++;
                    }
                    else if (activeRace == 10 && activeStage == 10)
                    {
                        activeRace++;
                        activeStage++;
                    }
                    PlayerPrefs.SetInt("activeStage", activeStage);
                    PlayerPrefs.SetInt("activeRace", activeRace);
                    // Clears the result so that reloading the scene does not advance progress
                    // twice.
                    PlayerPrefs.SetString("raceResult", string.Empty);
                    PlayerPrefs.Save();
                }
            }
    
            // Earnings are only submitted when a table id has been stored.
            if (GameInfo.tableId != string.Empty)
            {
                submitEarnings();
            }

            // Must come after the first-time defaults so that currBike exists; readCurrBikeStats
            // then reads the key currBike + "Stats".
            GameInfo.currBike = PlayerPrefs.GetString("currBike");
    
            //Stats related
            GameInfo.readOverviewStats();
            GameInfo.readCurrBikeStats(GameInfo.currBike);
        }

        void Start()
        {

            if (PlayerPrefs.GetInt("sfxState") == 1)
            {
                GameInfo.sfx = true;
            }
            else
            {
                GameInfo.sfx = false;
            }
    
            if (PlayerPrefs.GetInt("musicState") == 1)
            {
                GameInfo.music = true;
            }
            else
            {
                GameInfo.music = false;
            }
    
            if (PlayerPrefs.GetString("raceMode") == "career")
            {
                currentPage = "career";
                // On return from a career race, the camera animation is stopped and the camera is
                // reset to the origin.
                Camera.main.GetComponent<Animation>().Stop();
                Camera.main.transform.position = Vector3.zero;
                Camera.main.transform.localRotation = Quaternion.Euler(Vector3.zero);
                // Switches back to quick mode so that the next load opens the home page unless
                // career mode is set again.
                PlayerPrefs.SetString("raceMode", "quick");
            }
            else
            {
                currentPage = "home";
            }
    
            if (currentPage == "career")
            {
                // Relies on GameInfo.Awake having filled elementList, since GetElement returns
                // null otherwise.
                GameInfo.selectedElements.Add(GameInfo.GetElement("CareerButton"));
            }
            else
            {
                GameInfo.selectedElements.Add(GameInfo.GetElement("HomeButton"));
            }
    
            // If an object named addNetwork is present, a createBanner message is sent to it.
            if (GameObject.Find("addNetwork") != null)
            {
                GameObject adContainer = GameObject.Find("addNetwork");
                adContainer.SendMessage("createBanner");
            }
        }

        /// <summary>
        /// Shows the menu page named by grouped: it hides everything in currentActiveObj, then
        /// activates that page's top-level layout objects and sends Reset to its manager.
        /// </summary>
        public static void handleCommon(string grouped)
        {
            PlayerPrefs.SetString("raceMode", "quick");
            Camera.main.transform.position = Vector3.zero;
            Camera.main.transform.localRotation = Quaternion.Euler(Vector3.zero);
            foreach (GameObject go in GameInfo.currentActiveObj)
            {
                // Objects whose name contains "Manager" get a Destroy message before they are
                // deactivated.
                if (go.name.Contains("Manager"))
                {
                    go.SendMessage("Destroy");
                }
                go.SetActive(false);
            }
            GameInfo.currentActiveObj.Clear();
            // Frees assets no longer referenced after the previous page is hidden.
            Resources.UnloadUnusedAssets();
            GameObject mgr = null;
            for (int i = 0; i <= GameInfo.elementList.Count - 1; i++)
            {
                Element el = GameInfo.elementList[i];
                // Only elements with an empty subPart are shown; index i is reused in objectList
                // because the two lists are parallel.
                if (el.page == grouped && el.subPart == string.Empty)
                {
                    GameObject go = GameInfo.objectList[i];
                    go.SetActive(true);
                    GameInfo.currentActiveObj.Add(go);
                    if (go.name.Contains("Manager"))
                    {
                        // If several activated objects contain "Manager", the last one in list
                        // order receives Reset.
                        mgr = go;
                    }
                }
            }

            mgr.SendMessage("Reset");
        }
    
        public void submitEarnings()
        {
            // Unity's WWW starts the request when it is constructed; the query carries the table
            // id and the current playerMoney.
            earnSubmit = new WWW("http://scores.example/GSCommonBoard/scoreManager.php?" + "action=highest" + "&tableName=" + GameInfo.tableName + "&fid=" + 0 + "&uid=" + GameInfo.tableId + "&value=" + GameInfo.playerMoney);
            _dataSent = true;
        }
    
        public static void showPopUp(string msg, string accept, string deny, string ok)
        {
        }
    
    }
}
