/*
 * Collects an email and an ID, checks that each has at least three characters, and asks
 * MultiplayerUIDManager to create the ID, showing the reply in green on success and red on
 * failure.
 */
using UnityEngine;
using UnityEngine.UI;

public class UniqueIDCreationUI : MonoBehaviour
{
	private InputField _emailField;
	private InputField _uIDField;
	private Text _errorMsgText;

	void Start()
	{
		_emailField = GlobalHelper.FindChildGameObject(transform, "Email").GetComponent<InputField>();
		_uIDField = GlobalHelper.FindChildGameObject(transform, "UID").GetComponent<InputField>();
		_errorMsgText = GlobalHelper.FindChildGameObject(transform, "ErrorTxt").GetComponent<Text>();
	}

	public void OnClickCreateButton()
	{
		// The email is checked first and && stops at the first failure, so only one error message
		// shows at a time.
		if (IsValid(_emailField.text) && IsValid(_uIDField.text))
		{
			MultiplayerUIDManager.Instance.CreateNewUID(_emailField.text, _uIDField.text, OnCreation);
		}
	}

	/// <summary>
	/// Rejects null, empty and one- or two-character input; "abc" passes.
	/// </summary>
	public bool IsValid(string str)
	{
		if (string.IsNullOrEmpty(str))
		{
			ShowMsg("You cannot leave any field empty...", true);
			return false;
		}
		if(str.Length < 3)
		{
			ShowMsg("Minimum you should have is 3 letters...", true);
			return false;
		}
		return true;
	}

	private void ShowMsg(string msg, bool isError)
	{
		_errorMsgText.color = isError ? Color.red : Color.green;
		if (_errorMsgText)
			_errorMsgText.text = msg;
	}

	/// <summary>
	/// Callback given to CreateNewUID; it shows the manager's message in green or red depending on
	/// status.
	/// </summary>
	public void OnCreation(bool status, string msg)
	{
		if (status)
		{
			ShowMsg(msg, false);
		}
		else {
			ShowMsg(msg, true);
		}
	}
}
