/*
 * Awake registers the first instance and finds the status text by the child name StatusTxt when
 * none is set. It then hooks every child Button, inactive ones too, to OnClick, which acts by the
 * button's name.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DragRacing
{
    /// <summary>
    /// Top bar of the race screen: the race status line ("YOU WON"/"YOU LOST") and the pause
    /// button, which stops the race and opens the pause menu.
    /// </summary>
    public class UpperHud : MonoBehaviour
    {
        public static UpperHud Instance;

        public Text statusText;
        public GameObject pauseMenu;

        void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            if (statusText == null)
            {
                GameObject status = GlobalHelper.FindChildGameObject(transform, "StatusTxt", true);
                statusText = status ? status.GetComponent<Text>() : null;
            }
            foreach (Button b in GetComponentsInChildren<Button>(true))
            {
                // A copy per pass, so each listener hands OnClick its own button.
                Button button = b;
                b.onClick.AddListener(() => {
                    OnClick(button);
                });
            }
        }

        void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        public void ShowStatus(string status)
        {
            if (statusText != null)
            {
                statusText.text = status;
                // The text object is switched on here, so it may start hidden.
                statusText.gameObject.SetActive(true);
            }
        }

        public void OnClick(Button b)
        {
            // Buttons with any name other than Pause do nothing here.
            switch (b.name)
            {
                case "Pause":
                    // Leaving RUNNING also stops the race Timer, which counts only while the play
                    // state is RUNNING.
                    IGameManager.igameManager._gamePlayState = IGameManager.GAMEPLAYSTATE.PAUSE;
                    if (pauseMenu != null)
                    {
                        pauseMenu.SetActive(true);
                    }
                    break;
            }
        }
    }
}
