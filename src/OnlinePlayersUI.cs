/*
 * Runs the online pre-match lobby, listing both teams and waiting for this player to press play.
 * OnEnable resets the screen and fills name slots from DataManager and NetworkEventManager.
 * OnClick marks the player ready or leaves the match. Update polls the network event each frame
 * and shows the error popup once when it reads DISCONNECTED. Every exit path goes through
 * OnOpponentQuit, which stops the client and returns to the Multiplayer screen.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.GameConsts;
using Privador.GameConsts.Enums;
using Privador.UI;
public class OnlinePlayersUI : UIScreen
{
    /// <summary>
    /// Latch that lets Update react to a DISCONNECTED event only once per showing; OnEnable and
    /// OnDisable both clear it.
    /// </summary>
    bool showPopuP = false;
    public override void OnClick(Button button)
    {
        base.OnClick(button);

        // Dispatch is by the button GameObject's name, so renaming a button in the scene silently
        // drops its case.
        switch (button.name)
        {

            case "playButton":
                SingleTon<NetworkEventManager>.Instance.SetUserReady();
                // Relabelling and disabling the button keeps ready from being sent twice; OnEnable
                // restores the PLAY label and interactability.
                TextUtils.Set(button.GetComponentInChildren<Text>(), Locale.WAITING_FOR_OPP);
                button.SetInteractability(false);

                break;

            // okBtn is the disconnect popup's button, so it leaves the match and hides the popup.
            case "okBtn":
                OnOpponentQuit();
                ShowErrorPopUp(false);
                break;

            case "CBack":
                OnOpponentQuit();
                break;
            default:
                break;
        }
    }

    void OnOpponentQuit()
    {
        SingleTon<NetworkEventManager>.Instance.StopClient(true);
        UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Multiplayer, true);
    }
    void ShowErrorPopUp(bool isShow)
    {
        GameObject errorPopUp = GlobalHelper.FindChildGameObject(transform, "upErrorPopUp", true);
        errorPopUp.SetActive(isShow);
    }

    public override void Update()
    {
        base.Update();

        // When the latch is unset and the current network event is DISCONNECTED, the event is
        // reset to NONE and the popup is shown.
        if (showPopuP == false && SingleTon<NetworkEventManager>.Instance.CurentEvent == NetworkEventManager.NetEvent.DISCONNECTED)
        {
            showPopuP = true;
            SingleTon<NetworkEventManager>.Instance.SetEventState(NetworkEventManager.NetEvent.NONE);
            ShowErrorPopUp(true);
        }
    }

    private void OnDisable()
    {
        showPopuP = false;
        onEscape = null;
    }
    private void OnEnable()
    {
        showPopuP = false;
        ShowErrorPopUp(showPopuP);

        onEscape = () =>
        {
            OnOpponentQuit();
        };

        List<int> myTeamPlayers = SingleTon<DataManager>.Instance.GetPlayerIDsInTeam(Nation.Custom, true);
        GameObject MyTeamParent = GlobalHelper.FindChildGameObject(transform, "myTeam", true);
        GameObject _opponentTeamParent = GlobalHelper.FindChildGameObject(transform, "opponentTeam", true);

        Button playBtn = GlobalHelper.FindChildGameObject(transform, "playButton", true).GetComponent<Button>();
        TextUtils.Set(playBtn.GetComponentInChildren<Text>(), Locale.PLAY);
        playBtn.SetInteractability(true);

        // Slot 0 holds the team name, so the loop runs one past the player count; with 11 players,
        // i goes 0 to 11 and player i uses myTeamPlayers[i - 1].
        for (int i = 0; i < myTeamPlayers.Count + 1; i++)
        {
            GameObject playerGameObj = GlobalHelper.FindChildGameObject(MyTeamParent.transform, "" + i, true);
            GameObject opponentPlyerObj = GlobalHelper.FindChildGameObject(_opponentTeamParent.transform, "" + i, true);
            if (playerGameObj != null)
            {
                Text text = playerGameObj.GetComponentInChildren<Text>();
                if (i == 0)
                {
                    text.text = SingleTon<GameManager>.Instance.GetTeamDisplayName(Nation.Custom);
                }
                else
                {
                    DataManager.PlayerData playerData = SingleTon<DataManager>.Instance.GetPlayerData(myTeamPlayers[i - 1]);
                    text.text = playerData.GetName();
                }
            }

            // Opponent names are written only once at least 11 opponent IDs are known. The loop
            // bound comes from this team's size, so OtherPlayers is read at the same indexes.
            if (opponentPlyerObj && SingleTon<NetworkEventManager>.Instance.OtherPlayers.Count >= 11)
            {
                Text text = opponentPlyerObj.GetComponentInChildren<Text>();
                if (i == 0)
                {
                    text.text = SingleTon<NetworkEventManager>.Instance.OtherTeamName;
                }
                else
                {
                    DataManager.PlayerData playerData = SingleTon<DataManager>.Instance.GetPlayerData(SingleTon<NetworkEventManager>.Instance.OtherPlayers[i - 1]);
                    text.text = playerData.GetName();
                }
            }
        }
    }
}
