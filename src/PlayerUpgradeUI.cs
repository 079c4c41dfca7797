/*
 * Drives the player upgrade panel. Every child Button, including inactive ones, routes its clicks
 * to OnClick, which switches on the button's name. The three Star objects mirror
 * StoryModeManager's current upgrade level. A successful upgrade deducts the returned cost through
 * StoreManager; a failed one opens an insufficient-coins panel showing the balance and the cost.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerUpgradeUI : MonoBehaviour {


	// Use this for initialization
	void Start () {
        Button[] buttons = GetComponentsInChildren<Button>(true);
        foreach(Button b in buttons) {
            // Each listener passes along the button it was attached to.
            Button button = b;            
            b.onClick.AddListener ( () => OnClick(button));
        }
        
        UpdateStars();
	}
    void UpdateStars() {
        // Star n is lit when n <= level. For example, level 2 lights Star1 and Star2 and leaves
        // Star3 off, and any level of 3 or more lights all three.
        for (int star = 1; star <= 3; star++) {
            GameObject obj = GlobalHelper.FindChildGameObject(transform, "Star" + star, true);
            // A star's first child is the visual that is toggled.
            Transform starEnableObjct = obj.transform.GetChild(0);            
            starEnableObjct.gameObject.SetActive(star <= StoryModeManager.Instance.playerUpgradeData.CurrentUpgradedLevel);
        }
    }
    void OnClick(Button b) {
        switch (b.name) {
			case "Upgrade":
				if (StoryModeManager.Instance.playerUpgradeData != null) {
					int coins = Privador.StoreManager.Instance.GetCoins ();
					int upgradeCost = -1;
					// UpgradePlayer decides using the current coin count and reports the cost
					// through the out parameter; on success the cost is removed by adding its
					// negative.
					if (StoryModeManager.Instance.playerUpgradeData.UpgradePlayer (coins, out upgradeCost)) {
						Privador.StoreManager.Instance.AddCoins (-upgradeCost, false);
						UpdateStars ();
						// Once no further upgrade can be shown, Upgrade is disabled and the Later
						// button's label changes to the NEXT text.
						if (!StoryModeManager.Instance.playerUpgradeData.CanShowUpgradeScreen ()) {
							b.interactable = false;
							GameObject buttonObj = GlobalHelper.FindChildGameObject (transform, "Later", true);
							Text text = buttonObj.transform.GetChild (0).GetComponent<Text> ();
							text.text = TextUtils.Get (Locale.NEXT);
						}
					} else {
						GameObject insufficentObj = GlobalHelper.FindChildGameObject (transform, "InsufficentCoins", true);
						insufficentObj.SetActive (true);
						// Fills the panel with the current balance and the cost that UpgradePlayer
						// reported.
						GlobalHelper.FindChildGameObject (insufficentObj.transform, "CurrentCoins", true).GetComponent<Text> ().text = TextUtils.Get(Locale.CURRENT_COINS) + " : " + coins;
						GlobalHelper.FindChildGameObject (insufficentObj.transform, "UpgradeCost", true).GetComponent<Text> ().text = TextUtils.Get(Locale.UPGRADE_COST) +"  : " + upgradeCost;
					}
				} else {
					Debug.Log ("StoryModeManager.Instance.playerUpgradeData is NULL !!");
				}
                break;

		case "Later" :                
				this.gameObject.SetActive (false);
                break;
		case "Ok" :
				GlobalHelper.FindChildGameObject (transform, "InsufficentCoins", true).SetActive (false);
				break;
        }
    }
}
