/*
 * A singleton that keeps one registered MessageSyntax at a time: RegisterMessage stores it,
 * GetMessage returns it, and Start or Reset clears it back to null.
 */
using UnityEngine;
using System.Collections.Generic;

public class MessageSystem : SingleTon<MessageSystem> {
	public enum MessageIntender {
		ApplicationState,
		UIManager,
		NetworkManager
	}

	private MessageSyntax sendingMessage;
	private MessageSyntax requestMessage;

	public MessageSystem() {

	}

	public void Awake() {
		DoNotDestroyOnLoad = true;
	}

	void Start() {
		ResetVariables ();
	}

	public void Reset() {
		ResetVariables ();
	}

	void ResetVariables() {
		sendingMessage = null;
	}

	public void RegisterMessage(MessageSyntax message) {
		if (message == null) {
			Debug.LogError ("[MessageSystem] - Null message passed for RegisterMessage");
			return;
		}

		// A message still held is logged as an error and then replaced, so only the latest one is
		// kept.
		if (sendingMessage != null) {
			Debug.LogError ("[MessageSystem] - Previous message is not yet discarded");
		}
		sendingMessage = message;

		switch (message.MessageTo) {
		case MessageIntender.ApplicationState:
			break;
		case MessageIntender.UIManager:
			break;
		default:
			Debug.LogError ("[MessageSystem] - " + message.MessageTo + ", Corresponding state object is not found");
			break;
		}
	}

	public MessageSyntax GetMessage() {
		return sendingMessage;
	}

	/// <summary>
	/// Registers the messages in list order; because each call replaces the last, GetMessage
	/// afterwards returns the final non-null element.
	/// </summary>
	public void ResendUnUsedMessages(List<MessageSyntax> messagesList) {
		for (int i = 0; i < messagesList.Count; i++) {
			RegisterMessage (messagesList [i]);
		}
	}
}
