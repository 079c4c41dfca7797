/*
 * Keeps a group of shot-direction toggles in step with the batting HUD's swipe direction. Start
 * selects the first toggle with direction Up, then hooks every toggle so that turning one on maps
 * the part of its name after the underscore to a SwipeDirection and pushes it to HUD.Instance.
 * SwithDirectionTo selects a toggle by direction name. During the BattingTap tutorial, picking
 * Left or Right also queues a short swipe event.
 */
using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.GameConsts;


public class ClassicButtonControl : MonoBehaviour {

    public GameObject[] ClassicInputButtons;
    public Enums.SwipeDirection SwipeDir;

    public void OnEnable()
    {
    }

    // Use this for initialization
    void Start () {
        
        // Toggle 0 is turned on and Up is set by hand, because the listeners are added only below,
        // so OnValueChanged does not run for this first change.
        ClassicInputButtons[0].GetComponent<Toggle>().isOn = true;
        SwipeDir = Enums.SwipeDirection.Up;
        if (HUD.Instance)
        {
            HUD.Instance.GetBattingControlsUI().swipeDirection = SwipeDir;
        }
        for (int i = 0; i < ClassicInputButtons.Length; i++)
        {
            Toggle t = ClassicInputButtons[i].GetComponent<Toggle>();
            // t is declared inside the loop, so each listener passes its own toggle.
            t.onValueChanged.AddListener((val) => { OnValueChanged(t, val); });
        }
    }
	
	// Update is called once per frame
	void Update () {
    }

    public void SwithDirectionTo(Enums.SwipeDirection dir)
    {
        foreach (GameObject Toggle in ClassicInputButtons)
        {
            string name = "ShotToggle_" + dir.ToString();
            // Names are compared ignoring case, so the enum name Upleft still matches a toggle
            // ending in UpLeft; changing isOn fires onValueChanged, so the selected toggle goes
            // through OnValueChanged, which updates SwipeDir and the HUD.
            if (Toggle.name.Equals(name, System.StringComparison.OrdinalIgnoreCase))
            {
                Toggle.GetComponent<Toggle>().isOn = true;
            }
            else
            {
                Toggle.GetComponent<Toggle>().isOn = false;
            }
        }
    }

    public void SetInteractability(bool val)
    {
        GlobalHelper.FindChildGameObject(transform, "ShotDirectionGroup", true).GetComponent<CanvasGroup>().interactable = val;
    }

    void OnValueChanged(Toggle t, bool val)
    {
        // Off events are ignored. The name must contain an underscore, so ShotToggle_DownLeft
        // gives DownLeft; an unknown suffix leaves SwipeDir unchanged but still pushes it to the
        // HUD.
        if (!val) return;
        switch (t.name.Split('_')[1])
        {
            case "Up":
                SwipeDir = Enums.SwipeDirection.Up;
                break;
            case "Left":
                SwipeDir = Enums.SwipeDirection.Left;
                if(GameManager.Instance.IsTutorialActive && SingleTon<TutorialManager>.Instance.activeTutorial == Enums.TutorialType.BattingTap)
                {
                    EventManager.Instance.QueueEvent(new InputManager.SwipeEvent(Enums.SwipeDirection.Left, Enums.SwipeLength.Short, true));
                }
                break;
            case "UpLeft":
                SwipeDir = Enums.SwipeDirection.Upleft;
                break;
            case "Right":
                SwipeDir = Enums.SwipeDirection.Right;
                if (GameManager.Instance.IsTutorialActive && SingleTon<TutorialManager>.Instance.activeTutorial == Enums.TutorialType.BattingTap)
                {
                    EventManager.Instance.QueueEvent(new InputManager.SwipeEvent(Enums.SwipeDirection.Right, Enums.SwipeLength.Short, true));
                }
                break;
            case "UpRight":
                SwipeDir = Enums.SwipeDirection.UpRight;
                break;
            case "Down":
                SwipeDir = Enums.SwipeDirection.Down;
                break;
            case "DownRight":
                SwipeDir = Enums.SwipeDirection.DownRight;
                break;
            case "DownLeft":
                SwipeDir = Enums.SwipeDirection.DownLeft;
                break;
            default:
                break;
        }
        if (HUD.Instance)
        {
            HUD.Instance.GetBattingControlsUI().swipeDirection = SwipeDir;
        }
    }
}
