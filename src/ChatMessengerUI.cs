/*
 * Runs an in-match chat panel for multiplayer games. Each frame, Update polls a ChatMessenger
 * obtained from NetworkEventManager and shows or hides the chat toggle to match its enabled state.
 * It also puts the opponent's picture on the toggle once, then passes the message list to
 * UpdateMessages, which builds one row per new message id from the local or opponent template.
 * Sending goes straight from the input field or the emoji buttons to
 * NetworkEventManager.SendPrivateMessage; rows for the local player come only from the messenger's
 * list. The known ids, the popup index and the picture flag are shared state that is reset
 * whenever chat turns off.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Privador;
using Privador.GameConsts;
using Privador.UI;
using MeldeLia;

public class ChatMessengerUI : MonoBehaviour
{
    /// <summary>
    /// Sprites indexed by the number that follows emojiPrefix; sending and rendering both ignore
    /// indexes outside 0..Length-1.
    /// </summary>
    public Sprite[] emojiList;
    public Sprite defaultProfilePic;
    private Toggle chatBtn;
    private GameObject chatWindow;
    private Button sendBtn;
    private Transform parentHolder;
    private InputField messageInput;
    private GameObject onlinePopup;
    public GameObject myLineTemplate;
    public GameObject opponentLineTemplate;
    private ScrollRect scrollRect;
    private bool isChatWindowVisible = false;
    private bool isPicLoaded = false;
    /// <summary>
    /// Highest opponent message id already shown in the popup; -1 lets any id of 0 or above trigger
    /// the popup after a reset.
    /// </summary>
    private int lastMessageShownIndex = -1;
    private ChatMessenger messenger;
    /// <summary>
    /// Marks a message as an emoji: index 3 is sent as ":%3", and PrepareMessage strips the prefix
    /// and parses 3 back.
    /// </summary>
    private string emojiPrefix = ":%";

    /// <summary>
    /// Ids already turned into rows, kept per sender, so the same id value from each side still
    /// gets its own row.
    /// </summary>
    List<int> existing_messages = new List<int>();
    List<int> opponent_existing_messages = new List<int>();

    private bool tutorialTipDisplayed = false;
    /// <summary>
    /// PlayerPrefs key; HideTip stores 1 there once the chat tip has been shown.
    /// </summary>
    private string tipKey = "Ch@tT1p";

    private GameObject notification;

    private void Start()
    {
        // Keeps the whole parent hierarchy alive across scene loads, so the chat UI and its state
        // survive scene changes.
        DontDestroyOnLoad(transform.parent.gameObject);

        chatBtn = GlobalHelper.FindChildGameObject(transform, "chatBtn", true).GetComponent<Toggle>();
        // Toggling opens or closes the window; Update setting chatBtn.isOn from code goes through
        // this same listener.
        chatBtn.onValueChanged.AddListener(OnChatClicked);
        chatWindow = GlobalHelper.FindChildGameObject(transform, "BG", true);
        sendBtn = GlobalHelper.FindChildGameObject(transform, "SendBtn", true).GetComponent<Button>();
        sendBtn.onClick.AddListener(OnSendMessage);
        messageInput = GlobalHelper.FindChildGameObject(transform, "messageInput", true).GetComponent<InputField>();
        parentHolder = GlobalHelper.FindChildGameObject(transform, "MessagesHolder", true).transform;
        onlinePopup = GlobalHelper.FindChildGameObject(transform, "OnlinePopup", true);
        scrollRect = GlobalHelper.FindChildGameObject(transform, "ChatWindow", true).GetComponent<ScrollRect>();
        // Dot on the chat button; ShowOneLiner lights it and opening the window clears it.
        notification = GlobalHelper.FindChildGameObject(chatBtn.transform, "Notification", true);

        var emojies = GlobalHelper.FindChildGameObject(transform, "Emoji", true);
        if (emojies != null)
        {
            // Each emoji button's GameObject name must be its integer index, which OnEmojiClicked
            // parses.
            Button[] btns = emojies.GetComponentsInChildren<Button>();
            foreach (Button emojiButton in btns)
            {
                // Local copy captured by the lambda so each listener passes its own button.
                Button btn = emojiButton;
                emojiButton.onClick.AddListener(() => { OnEmojiClicked(btn); });
            }
        }



        // Starts hidden with tracking cleared until Update sees chat enabled.
        OnChatEnabled(false);

        // onEndEdit also fires when the field loses focus, so text is sent only if Return or
        // keypad Enter was pressed this frame; clicking away leaves it unsent.
        messageInput.onEndEdit.AddListener((val) =>
        {
            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
            {
                OnSendMessage();
            }
        });

        // Once this is true, Update never shows the tip again.
        tutorialTipDisplayed = PlayerPrefs.GetInt(tipKey, 0) == 1;
    }

    /// <summary>
    /// Nothing is sent if the name doesn't parse, no NetworkEventManager exists, or the index is
    /// out of range; a button named "7" with 5 sprites does nothing.
    /// </summary>
    void OnEmojiClicked(Button btn)
    {
        int emojiIndex = -1;
        if (int.TryParse(btn.gameObject.name, out emojiIndex))
        {
            if (SingleTon<NetworkEventManager>.Instance != null)
            {
                if (emojiIndex >= 0 && emojiIndex < emojiList.Length)
                {
                    Debug.Log("Emoji : " + emojiIndex + " : Sent");
                    SingleTon<NetworkEventManager>.Instance.SendPrivateMessage(emojiPrefix + emojiIndex);
                }
            }
        }
    }

    void AlignToLastMessage()
    {
        if (scrollRect != null)
        {
            // Moves the scrollbar to its 0 end, then forces a canvas rebuild so layout and scroll
            // apply now instead of at the end of the frame.
            scrollRect.verticalScrollbar.value = 0;
            Canvas.ForceUpdateCanvases();
        }
    }

    enum FormatError
    {
        Empty,
        Valid
    }

    void OnChatClicked(bool isChecked)
    {
        EnableChatWindow(isChecked);
    }

    /// <summary>
    /// Only null or empty text is rejected; whitespace-only text passes.
    /// </summary>
    FormatError ValidateMessage(string message)
    {
        if (string.IsNullOrEmpty(message))
        {
            return FormatError.Empty;
        }

        return FormatError.Valid;
    }

    void OnSendMessage()
    {
        // Empty input does nothing; valid text is sent unchanged and the field cleared, and no row
        // is made here.
        FormatError error = ValidateMessage(messageInput.text);
        if (error != FormatError.Valid)
        {
        }
        else
        {
            Debug.Log("Message Sent : " + messageInput.text);
            SingleTon<NetworkEventManager>.Instance.SendPrivateMessage(messageInput.text);
            messageInput.text = string.Empty;
        }
    }

    void EnableChatWindow(bool isVisible)
    {
        chatWindow.SetActive(isVisible);

        if (isVisible)
        {
            notification.SetActive(false);
        }
    }

    /// <summary>
    /// An emoji-prefixed message with a valid index shows the row's "emoji" child and empties msg,
    /// so the "msg" child is hidden. For example, ":%2" with 4 sprites shows emojiList[2] and no
    /// text, while ":%9" or ":%x" falls through and shows the raw text.
    /// </summary>
    void PrepareMessage(GameObject row, string message, bool isOpponent)
    {
        string msg = message;

        if (msg.StartsWith(emojiPrefix))
        {
            string emoji = msg.Remove(0, emojiPrefix.Length);
            int eInd = -1;
            if (int.TryParse(emoji, out eInd))
            {
                if (eInd >= 0 && eInd < emojiList.Length)
                {
                    GameObject emojiOb = GlobalHelper.FindChildGameObject(row.transform, "emoji", true);
                    emojiOb.SetActive(true);
                    Image emojiImage = GlobalHelper.FindChildGameObject(row.transform, "emoji", true).GetComponent<Image>();

                    emojiImage.sprite = emojiList[eInd];
                    msg = string.Empty;
                }
            }
        }

        
        GameObject msgObject = GlobalHelper.FindChildGameObject(row.transform, "msg", true);
        if (msgObject != null)
        {
            if (!string.IsNullOrEmpty(msg))
            {
                msgObject.GetComponent<Text>().text = msg;
            }
            else
            {
                msgObject.SetActive(false);
            }
        }




    }

    void InternalUpdateMessage(GameObject prefab, ChatMessenger.PrivateMessage pm)
    {
        GameObject messageObject;
        bool isOpponent = false;

        // The template is chosen by comparing the sender with the local chat id.
        if (pm.user == SingleTon<NetworkEventManager>.Instance.GetMyChatId())
        {
            messageObject = Instantiate(myLineTemplate);
        }
        else
        {
            messageObject = Instantiate(opponentLineTemplate);
            isOpponent = true;
        }

        // Assigning parent keeps the world transform, so the scale is reset to fit the holder's
        // layout.
        messageObject.transform.parent = parentHolder.transform;
        messageObject.transform.localScale = Vector3.one;

        PrepareMessage(messageObject, pm.message, isOpponent);

        // The 0.2 s delay lets the new row enter the layout before scrolling; each call schedules
        // its own Invoke.
        Invoke("AlignToLastMessage", 0.2f);
    }

    /// <summary>
    /// Destroys every row and forgets all known ids; Update calls this every frame while chat is
    /// disabled.
    /// </summary>
    void ClearMessages()
    {
        existing_messages.Clear();
        opponent_existing_messages.Clear();

        lastMessageShownIndex = -1;

        GameObject messageHolderObject = parentHolder.gameObject;
        if (messageHolderObject != null)
        {
            foreach (Transform receiveMessage in messageHolderObject.transform)
            {
                Destroy(receiveMessage.gameObject);
            }
        }
    }

    /// <summary>
    /// Scans the whole list on each call but adds at most one row, then stops, so three unseen
    /// messages take three frames. An opponent's message can also raise the popup while the window
    /// is closed.
    /// </summary>
    void UpdateMessages(List<ChatMessenger.PrivateMessage> messages)
    {
        for (int i = 0; i < messages.Count; ++i )
        {
            bool isMe = messages[i].user == SingleTon<NetworkEventManager>.Instance.GetMyChatId();

            if (isMe)
            {
                if (!existing_messages.Contains(messages[i].id))
                {
                    InternalUpdateMessage(myLineTemplate, messages[i]);
                    existing_messages.Add(messages[i].id);
                    break;
                }
            }
            else
            {
                if (!opponent_existing_messages.Contains(messages[i].id))
                {
                    InternalUpdateMessage(opponentLineTemplate, messages[i]);
                    opponent_existing_messages.Add(messages[i].id);



                    // The popup needs the window hidden and an id above the last one shown: after
                    // id 5 popped up, a new id 4 still gets a row but no popup.
                    if (!chatWindow.gameObject.activeSelf && lastMessageShownIndex < messages[i].id)
                    {
                        lastMessageShownIndex = messages[i].id;
                        ShowOneLiner(messages[i].message);
                    }

                    break;
                }
            }
        }
    }

    /// <summary>
    /// The popup hides after 3 s, but the dot stays lit until the window is opened.
    /// </summary>
    void ShowOneLiner(string text)
    {
        if (onlinePopup != null)
        {
            onlinePopup.SetActive(true);
            onlinePopup.GetComponentInChildren<Text>().text = text;
            notification.SetActive(true);

            Invoke("HideOneLiner", 3);
        }
    }

    void HideOneLiner()
    {
        if (onlinePopup != null)
        {
            onlinePopup.SetActive(false);
        }
    }

    /// <summary>
    /// Disabling resets the popup index and known ids and hides the popup, but leaves the rows;
    /// enabling fetches the messenger only in multiplayer.
    /// </summary>
    void OnChatEnabled(bool isEnabled)
    {
        isPicLoaded = false;

        chatBtn.gameObject.SetActive(isEnabled);
        if (!isEnabled)
        {
            lastMessageShownIndex = -1;

            existing_messages.Clear();
            opponent_existing_messages.Clear();
            onlinePopup.SetActive(false);
        }
        else
        {
            if (messenger == null && SingleTon<Privador.GameManager>.Instance.GameMode == GameConsts.Enums.GameMode.MultiPlayer)
            {
                messenger = SingleTon<NetworkEventManager>.Instance.GetMessenger();
            }
        }
    }

    /// <summary>
    /// The tip shows for 1.5 s; the PlayerPrefs flag is written only when HideTip runs.
    /// </summary>
    void ShowTip()
    {
        GameObject gameObject = GlobalHelper.FindChildGameObject(chatBtn.transform, "TutorialTip", true);
        if (gameObject != null)
        {
            gameObject.SetActive(true);
        }

        Invoke("HideTip", 1.5f);
    }

    void HideTip()
    {
        GameObject gameObject = GlobalHelper.FindChildGameObject(chatBtn.transform, "TutorialTip", true);
        if (gameObject != null)
        {
            gameObject.SetActive(false);
        }

        PlayerPrefs.SetInt(tipKey, 1);
    }

    /// <summary>
    /// Outside multiplayer the button stays hidden. The first multiplayer frame without a messenger
    /// fetches one and keeps the button hidden; from then on, the button follows IsChatEnabled.
    /// </summary>
    private void Update()
    {
        if (SingleTon<Privador.GameManager>.Instance.GameMode == GameConsts.Enums.GameMode.MultiPlayer)
        {
            if (messenger == null)
            {
                messenger = SingleTon<NetworkEventManager>.Instance.GetMessenger();
                chatBtn.gameObject.SetActive(false);
            }
            else
            {
                bool isOn = messenger.IsChatEnabled();

                chatBtn.gameObject.SetActive(isOn);
                if (!isOn)
                {
                    // While chat is off, this runs every frame: rows and ids are cleared and the
                    // window closed, so re-enabled chat rebuilds its rows from the messenger, one
                    // per frame.
                    ClearMessages();
                    isPicLoaded = false;

                    EnableChatWindow(isOn);
                }
                else
                {
                    if (!isPicLoaded)
                    {
                        // Without a MatchMaker, isPicLoaded stays false and loading retries on the
                        // next frame.
                        if (MatchMaker.Instance != null)
                        {
                            var buttonImage = GlobalHelper.FindChildGameObject(chatBtn.transform, "pic", true).GetComponent<Image>();

                            if (MatchMaker.Instance.IsBot())
                            {
                                // use bot image from resources
                                var resourceObject = GameObject.Find("Resources");
                                if (resourceObject != null)
                                {
                                    var resourceItem = resourceObject.GetComponent<ResourceItems>();
                                    if (resourceItem != null)
                                    {
                                        if (resourceItem.botImages != null && resourceItem.botImages.Length > 0)
                                        {
                                            // Uses the bot picture at BotClient.NameIndex when it
                                            // is within botImages; otherwise the button keeps its
                                            // sprite but still counts as loaded.
                                            if (BotClient.NameIndex > -1 && BotClient.NameIndex < resourceItem.botImages.Length)
                                            {
                                                buttonImage.overrideSprite = resourceItem.botImages[BotClient.NameIndex];
                                            }
                                        }
                                    }
                                }
                                isPicLoaded = true;
                            }
                            else
                            {
                                // Uses the decoded picture when data exists and decoding yields a
                                // sprite, else defaultProfilePic; either way it is marked loaded,
                                // so this runs once per chat-on period.
                                if (!string.IsNullOrEmpty(MatchMaker.Instance.Opponentdetails.profilePicData))
                                {
                                    Sprite displayPicSprite = MatchMaker.Instance.CreateDisplayPic(buttonImage.rectTransform.pivot, MatchMaker.Instance.Opponentdetails.profilePicData);
                                    if (displayPicSprite != null)
                                    {
                                        buttonImage.overrideSprite = displayPicSprite;
                                    }
                                }
                                else
                                {
                                    if (defaultProfilePic)
                                    {
                                        buttonImage.overrideSprite = defaultProfilePic;
                                    }
                                    else
                                    {
                                        Debug.Log("Default profile pic is not assigned.");
                                    }
                                }

                                isPicLoaded = true;
                            }

                            if (!tutorialTipDisplayed)
                            {
                                ShowTip();
                                tutorialTipDisplayed = true;
                            }

                        }
                    }

                    // Releasing the mouse outside both the window and the button sets isOn false,
                    // which closes the window through OnChatClicked.
                    if (chatWindow.activeSelf && Input.GetMouseButtonUp(0))
                    {
                        if (!RectTransformUtility.RectangleContainsScreenPoint(chatWindow.GetComponent<RectTransform>(), Input.mousePosition, null) &&
                            !RectTransformUtility.RectangleContainsScreenPoint(chatBtn.GetComponent<RectTransform>(), Input.mousePosition))
                        {
                            chatBtn.isOn = false;
                        }
                    }
                }
                // isOn is still the value read this frame, so messages are polled only while chat
                // is enabled.
                if (isOn)
                {
                    UpdateMessages(messenger.GetMessages());
                }
            }
        }
        else
        {
            chatBtn.gameObject.SetActive(false);
        }
    }

    
}
