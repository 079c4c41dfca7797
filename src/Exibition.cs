/*
 * Drives the exhibition setup screen: toggles choose a stadium type, buttons switch between the
 * stadium and overs panels, and Play loads a match scene chosen from the stadium type and beach
 * mode. One class serves several screen IDs, and OnBack acts differently for each. The
 * considerDeviceBackBtn flag on UIScreenManager is set by the panel switch and reset on disable,
 * and Update handles Escape itself only while it is false.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.GameConsts;
using Privador.UI;
public class Exibition : UIScreen
{

    public GameObject UserTeam;
    public GameObject OppTeam;
    public RectTransform[] Teams;
    public GameObject StadiumObject;
    public bool OverSelection;
    public GameObject Stadiumlist;
    public GameObject BatsmanList;
    public GameObject stadiumSelectionPanel;
    public GameObject overSelectionPanel;
    GameObject _ResourceItem;

    #region Lords code

    CircularItem userteamHighlight;
    CircularItem oppteamHighlight;

    #endregion Lords code

    #region CODE FOR NETWORK

    static Dictionary<string, int> acj;

    static Dictionary<string, int> ack;
    #endregion
    /// <summary>
    /// Looks up the Resources object, clears any target score left on GameManager and routes the
    /// escape callback to OnBack.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        _ResourceItem = GameObject.Find("Resources");

        SingleTon<GameManager>.Instance.SetTargetScore(null);

        onEscape = () => {
            OnBack();
        };
    }
    public override void Update()
    {
        base.Update();
        // Escape is handled here only while considerDeviceBackBtn is false, which
        // SwitchSelectionPanels sets while the overs panel is shown.
        if (Input.GetKeyDown(KeyCode.Escape) && !UIScreenManager.Instance.considerDeviceBackBtn)
        {
            OnBack();
        }
    }

    /// <summary>
    /// EX_Exibition steps from overs back to stadiums, TournamentOverScreen goes to Tournaments
    /// after setting PreviousStateParamaeter, and Exibition goes to the main menu.
    /// </summary>
    private void OnBack()
    {
        if (screenID == UIEnums.UIScreenID.EX_Exibition)
        {
            SwitchSelectionPanels("DeviceBackBtn");
        }
        else if (screenID == UIEnums.UIScreenID.TournamentOverScreen)
        {
            SingleTon<GameManager>.Instance.PreviousStateParamaeter = 128;
            UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Tournaments);
        }
        else if (screenID == UIEnums.UIScreenID.Exibition)
        {
            UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.MainMenu);
        }

        // This check stands apart from the chain above, so for BeachExhibition back only clears
        // beach mode and navigates nowhere here.
        if (screenID == UIEnums.UIScreenID.BeachExhibition)
        {
            SingleTon<GameManager>.Instance.IsBeachMode = false;
        }
    }
    /// <summary>
    /// In beach mode only Stadium_3 and Stadium_4 of the first four toggles are shown; each enable
    /// opens on the stadium panel.
    /// </summary>
    private void OnEnable()
    {
        if (screenID == UIEnums.UIScreenID.EX_Exibition && SingleTon<GameManager>.Instance.IsBeachMode)
        {
            for (int i = 1; i < 5; i++)
            {
                GlobalHelper.FindChildGameObject(transform,"Stadium_"+i, true).SetActive(i==3 || i==4);
            }
        }

        SwitchSelectionPanels("Stadiums");
    }

    /// <summary>
    /// Restores the default so the next screen does not inherit the overs-panel setting.
    /// </summary>
    private void OnDisable()
    {
        UIScreenManager.Instance.considerDeviceBackBtn = true;
    }

    public override void OnValueChange(Toggle t, bool val)
    {
        base.OnValueChange(t, val);
        // Only turning a toggle on sets the type. In beach mode the visible Stadium_3 gives type
        // 2, which Play sends to the city scene, while Stadium_4 gives type 3, the beach scene.
        if (val)
        {
            switch (t.name)
            {
                // Stadium types follow toggle names, 0 to 10; Play only checks for type 1, or 3 in beach mode.
                case "Stadium_1":
                    SingleTon<GameManager>.Instance.stadiumType = 0;
                    break;
                case "Stadium_2":
                    SingleTon<GameManager>.Instance.stadiumType = 1;
                    break;
                case "Stadium_3":
                    SingleTon<GameManager>.Instance.stadiumType = 2;
                    break;
                case "Stadium_4":
                    SingleTon<GameManager>.Instance.stadiumType = 3;
                    break;
                case "Stadium_5":
                    SingleTon<GameManager>.Instance.stadiumType = 4;
                    break;
                case "Stadium_Dubai":
                    SingleTon<GameManager>.Instance.stadiumType = 5;
                    break;
                case "Stadium_Pune":
                    SingleTon<GameManager>.Instance.stadiumType = 6;
                    break;
                case "Stadium_EdenPark":
                    SingleTon<GameManager>.Instance.stadiumType = 7;
                    break;
                case "Stadium_EdenGarden":
                    SingleTon<GameManager>.Instance.stadiumType = 8;
                    break;
                case "Stadium_Wankhede":
                    SingleTon<GameManager>.Instance.stadiumType = 9;
                    break;
                case "Stadium_IceGround":
                    SingleTon<GameManager>.Instance.stadiumType = 10;
                    break;
            }
        }
    }

    public override void OnClick(Button button)
    {
        base.OnClick(button);
        switch (button.name)
        {
            case "Profile":
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.PlayerProfile);
                break;

            case "Coins":
                // Sets the store flags on GameManager, then asks the MainMenu under
                // UIScreenManager, found even when inactive, to check for the store.
                SingleTon<GameManager>.Instance.whatToShowOnStoreScreen = "Coins";
                SingleTon<GameManager>.Instance.isRequiredToShowStoreScreen = true;
                UIScreenManager.Instance.GetComponentInChildren<MainMenu>(true).CheckForStore();
                break;

            case "Back":
                OnBack();
                break;
            case "btnBack":
                OnBack();
                break;
            case "TestMacthPanelBack":
                break;
            // Each overs button passes its count to Button_Click and loads the scene at once, so
            // this object needs a Button_Click component.
            case "One_Over":
                GetComponent<Button_Click>().NoOfOvers(3);
                GetComponent<Button_Click>().LoadScene();
                break;
            case "Three_Overs":
                GetComponent<Button_Click>().NoOfOvers(10);
                GetComponent<Button_Click>().LoadScene();
                break;
            case "Five_Overs":
                GetComponent<Button_Click>().NoOfOvers(20);
                GetComponent<Button_Click>().LoadScene();
                break;
            case "Play":
                // Nothing happens unless OverSelection is set; the game mode is fixed to Exibition
                // before the scene loads.
                if (OverSelection)
                {
                    SingleTon<GameManager>.Instance.GameMode = Enums.GameMode.Exibition;
                    if (SingleTon<GameManager>.Instance.IsBeachMode)
                    {
                        // Type 3 (Stadium_4) picks the beach scene and type 1 the day scene; every
                        // other type picks the city or night scene.
                        if (SingleTon<GameManager>.Instance.stadiumType == 3)
                        {
                            SingleTon<GameManager>.Instance.LoadLevel(Enums.Scenes.InGameStadium_Beach);
                        }
                        else
                        {
                            SingleTon<GameManager>.Instance.LoadLevel(Enums.Scenes.InGameStadium_City);
                        }
                    }
                    else
                    {
                        if (SingleTon<GameManager>.Instance.stadiumType == 1)
                        {
                            SingleTon<GameManager>.Instance.LoadLevel(Enums.Scenes.InGameStadiumA_DAY);
                        }
                        else
                        {
                            SingleTon<GameManager>.Instance.LoadLevel(Enums.Scenes.InGameStadiumA_NIGHT);
                        }
                    }
                }
                break;
            case "StadiumSelection":
                SwitchSelectionPanels("Stadiums");
                break;
            case "OverSelection":
                SwitchSelectionPanels("Overs");
                break;
        }
    }

    /// <summary>
    /// Shows one panel and sets considerDeviceBackBtn to match: true for stadiums, false for overs,
    /// so Update then catches Escape. Does nothing unless both panels are assigned.
    /// </summary>
    private void SwitchSelectionPanels(string panelToBeEnabled)
    {
        if (stadiumSelectionPanel == null || overSelectionPanel == null)
            return;

        switch (panelToBeEnabled)
        {
            case "Stadiums":
                // Enable Stadiums to show
                stadiumSelectionPanel.SetActive(true);
                // Disable Overs to show 
                overSelectionPanel.SetActive(false);
                UIScreenManager.Instance.considerDeviceBackBtn = true;
                break;
            case "Overs":
                // Disable Stadiums to show
                stadiumSelectionPanel.SetActive(false);
                // Enable Overs to show 
                overSelectionPanel.SetActive(true);
                UIScreenManager.Instance.considerDeviceBackBtn = false;
                break;
            case "DeviceBackBtn":
                // Back only steps from overs to stadiums; on the stadium panel it does nothing.
                if (overSelectionPanel.activeInHierarchy)
                {
                    SwitchSelectionPanels("Stadiums");
                }
                break;
        }
    }
}
