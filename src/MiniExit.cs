/*
 * Confirmation popup for leaving a mini game. SetMessage records the caption and whether Yes
 * restarts the level or loads the main menu. Update copies the caption into the Message_Txt label
 * every frame, so a message set just after activation, before Start has found the label, still
 * appears. No and Escape only hide the popup.
 */
using UnityEngine;
using UnityEngine.UI;


public class MiniExit : MonoBehaviour {

    bool _isRestart;
    Text messageText;
    string caption;
    // Use this for initialization
    void Start()
    {
        messageText = GlobalHelper.FindChildGameObject(transform, "Message_Txt", true).GetComponent<Text>();
        Button[] buttons = GetComponentsInChildren<Button>(true);
        for (int i = 0; i < buttons.Length; i++)
        {
            Button b = buttons[i];
            buttons[i].onClick.AddListener(() =>
            {
                this.OnClick(b);
            });
        }
    }

    private void OnEnable()
    {
    }

    void OnClick(Button button)
    {
        switch (button.name)
        {
            case "Yes":
                this.gameObject.SetActive(false);
                // Resets the time scale before changing level, so the restarted or loaded level
                // does not keep a stopped or altered time scale.
                Time.timeScale = 1;
                if(_isRestart)
                    SingleTon<Privador.GameManager>.Instance.RestartLevel();
                else
                    SingleTon<Privador.GameManager>.Instance.LoadLevel(Privador.GameConsts.Enums.Scenes.MainMenu);
                break;
            case "No":
                this.gameObject.SetActive(false);
                break;
        }
    }

    public void SetMessage(string msg, bool isRestart)
    {
        // The flag decides Yes: true restarts the current level, false loads the main menu.
        _isRestart = isRestart;
        caption = msg;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            this.gameObject.SetActive(false);
        }

        if (messageText != null)
        {
            messageText.text = caption;
        }
    }
}
