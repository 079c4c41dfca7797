/*
 * Lists received match invitations and lets the player accept or reject each one. On enable it
 * shows the player's display name and clears old rows. Half a second later it builds one row per
 * entry in MatchMaker.ReceivedDetails, cloned from playerTemplate under the "Content" object. Each
 * row is named with the sender's serverId, so Accept and Reject read the id back from the clicked
 * button's parent. While the screen is enabled, Escape returns to the main menu, and OnDisable
 * removes that handler.
 */
using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.GameConsts;
using Privador.UI;
using UnityEngine.Assertions;

public class MailBoxUI : UIScreen {

    public GameObject playerTemplate;
    private GameObject parentGo;
    MatchMaker matchMaker;
    float duration = 3.0f;
    bool isPlayerScreenCalled = false;
    float timer;

    public override void Awake()
    {
        base.Awake();
        parentGo = GlobalHelper.FindChildGameObject(transform, "Content", true);
    }

    void Start()
    {
        matchMaker = MatchMaker.Instance; 
    }

    void OnEnable()
    {
        GlobalHelper.FindChildGameObject(transform, "myId", true).GetComponent<Text>().text = "ID: " + MatchMaker.Instance.MyDetails.displayName;
        isPlayerScreenCalled = false;
        DeleteAllUsers();
        Invoke("RefreshList", 0.5f);
        // The escape handler is set on each enable and cleared in OnDisable, so it acts only while
        // this screen is shown.
        onEscape = () => { UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.MainMenu, true); };
    }

    public override void OnClick(Button button)
    {
        base.OnClick(button);

        switch (button.name)
        {
            case "Accept":
                // The row's GameObject name holds the serverId; if it doesn't parse as an int,
                // TryParse leaves the id at 0 and 0 is sent.
                string serverId1 = button.transform.parent.name;
                int id1 = 0;
                int.TryParse(serverId1, out id1);
                MatchMaker.Instance.RespondToRequest(id1, true);
                break;
            case "Reject":
                string serverId = button.transform.parent.name;
                int id = 0;
                int.TryParse(serverId, out id);
                MatchMaker.Instance.RespondToRequest(id, false);
                break;
            case "onlineBtn":
            UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Multiplayer,true);
                break;
        }

    }

    void OnDisable()
    {
        onEscape = null;
    }

    public override void Update()
    {
        base.Update();
        timer += Time.deltaTime;
    }

    void DeleteAllUsers()
    {
        GameObject parent = parentGo;
        if (parent != null)
        {
            // Destroy takes effect at the end of the frame, so the old rows are still present
            // until then.
            foreach (Transform child in parent.transform)
            {
                Destroy(child.gameObject);
            }
        }


    }

    void RefreshList()
    {
        var list = MatchMaker.Instance.ReceivedDetails;
        for (int i = 0; i < list.Count; i++)
        {
            MatchMaker.UserDetails ud = list[i];
            var playerObject = Instantiate(playerTemplate);
            if (playerObject != null)
            {
                // Setting the parent this way keeps the world transform, so the scale is reset to
                // one afterwards.
                playerObject.transform.parent = parentGo.transform;
                // OnClick parses this name back as the request id.
                playerObject.name = ud.serverId;
                playerObject.transform.localScale = Vector3.one;
                GlobalHelper.FindChildGameObject(playerObject.transform, "Name", true).GetComponent<Text>().text = ud.displayName + " has sent an invitation";
                var rejectedTxt = GlobalHelper.FindChildGameObject(playerObject.transform, "Rejected", true);
                var accBtn = GlobalHelper.FindChildGameObject(playerObject.transform, "Accept", true).GetComponent<Button>();
                // The visibility calls below run in sequence, and the net result is the Accept and
                // Reject buttons shown, with no Send button and no "Rejected" label.
                if (accBtn != null)
                    accBtn.gameObject.SetActive(false);

                var rejBtn = GlobalHelper.FindChildGameObject(playerObject.transform, "Reject", true).GetComponent<Button>();
                if (rejBtn != null)
                    rejBtn.gameObject.SetActive(false);

                var sendBtn = GlobalHelper.FindChildGameObject(playerObject.transform, "SendBtn", true).GetComponent<Button>();
                if (sendBtn != null)
                    sendBtn.gameObject.SetActive(false);

                if (accBtn != null)
                    accBtn.gameObject.SetActive(true);

                if (rejBtn != null)
                    rejBtn.gameObject.SetActive(true);

                if (sendBtn != null)
                    sendBtn.gameObject.SetActive(true);

                if (rejectedTxt != null)
                    rejectedTxt.SetActive(false);

                // The label's text is set even though the label was hidden just above.
                rejectedTxt.GetComponentInChildren<Text>().text = "ONLINE";
                if (sendBtn != null)
                    sendBtn.gameObject.SetActive(false);
            }
        }
    }

}
