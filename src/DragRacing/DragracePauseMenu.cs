/*
 * Runs the pause menu for the drag race. Enabling or disabling the object sets IGameManager's
 * IsPauseShowing, and leaving the menu sets the gameplay state back to RUNNING. Quit opens a
 * nested exit popup, and Escape closes that popup first before it closes the menu.
 */
using UnityEngine;
using Privador.UI;
using UnityEngine.UI;

namespace DragRacing
{
public class DragracePauseMenu : MonoBehaviour {

    GameObject _exitPopup;
    void Awake()
    {
        _exitPopup = GlobalHelper.FindChildGameObject(transform, "ExitPopUp", true);
        // Includes inactive children, so buttons inside the hidden exit popup are wired too.
        foreach (Button b in GetComponentsInChildren<Button>(true))
        {
            Button button = b;

            b.onClick.AddListener(() => {
                OnClick(button);
            });
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (_exitPopup.activeSelf)
            {
                _exitPopup.SetActive(false);
            }
            else
            {
                gameObject.SetActive(false);
                IGameManager.igameManager._gamePlayState = IGameManager.GAMEPLAYSTATE.RUNNING;
            }
        }
    }

    void OnEnable()
    {
        IGameManager.igameManager.IsPauseShowing = true;
    }

    void OnDisable()
    {
        IGameManager.igameManager.IsPauseShowing = false;
    }



    public void OnClick(Button b)
    {
        switch(b.name)
        {
            case "Resume":
                // Hiding the menu also clears IsPauseShowing through OnDisable.
                gameObject.SetActive(false);
                IGameManager.igameManager._gamePlayState = IGameManager.GAMEPLAYSTATE.RUNNING;
                break;

            case "Pause_Restart":
                Application.LoadLevel("DragRace");
                break;

            case "Quit":
                if (_exitPopup != null)
                {
                    _exitPopup.SetActive(true);
                }
                break;

                case "Exit_Yes":
                IGameManager.igameManager.isQuittingToMenu = true;
                // Unity keeps the time scale across scene loads, so it is reset to 1 before the
                // main menu loads.
                Time.timeScale = 1f;
                SingleTon<Privador.GameManager>.Instance.LoadLevel(Privador.GameConsts.Enums.Scenes.MainMenu);
                break;


                case "Exot_No":
                if (_exitPopup != null)
                {
                    _exitPopup.SetActive(false);
                }
                break;
        }
    }
}
}
