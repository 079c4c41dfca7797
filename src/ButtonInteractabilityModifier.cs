/*
 * Shows a child "Coins_Loading_Window" object for a set number of seconds when asked, one showing
 * at a time. Awake finds the window and hides it. DisplayMessage starts the timed Display
 * coroutine unless one is already running. OnDisable hides the window and clears the busy flag.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ButtonInteractabilityModifier : MonoBehaviour {
	private Button _button;
    private GameObject _connInfo;
    private bool _isDisplaying;
    private GameObject _storeComingSoon;

	void Awake()
	{
		_button = GetComponent<Button>();
		_connInfo = GlobalHelper.FindChildGameObject(transform, "Coins_Loading_Window", true);
		if(_connInfo)
		{
			_connInfo.SetActive(false);
		}
    }

    void OnEnable()
    {
       
    }

    public void DisplayMessage(float time)
    {
        // While a showing is running, later calls are ignored rather than queued or added to the
        // time.
        if (!_isDisplaying)
        {
            StartCoroutine("Display", time);
        }
    }

    IEnumerator Display(float time)
    {
        _isDisplaying = true;

        if (_connInfo)
        {
            _connInfo.SetActive(true);
        }
        yield return new WaitForSeconds(time);
        if (_connInfo)
        {
            _connInfo.SetActive(false);
        }

        _isDisplaying = false;
    }

    /// <summary>
    /// Disabling the object stops its running coroutines, so Display never reaches its own reset;
    /// clearing the flag here lets DisplayMessage work again after the object is enabled.
    /// </summary>
    void OnDisable()
    {
        if (_connInfo)
        {
            _connInfo.SetActive(false);
        }
        _isDisplaying = false;
    }
}
