using UnityEngine;

public class StoryCheatProgressionButton : MonoBehaviour {

	// awake
	void Awake () {

		// Deactivating in Awake hides the button before any frame renders.
		this.gameObject.SetActive(false);

	} // End awake()

} // End StoryCheatProgressionButton
