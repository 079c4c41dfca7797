/*
 * Revive pack store screen: NOVICE, MASTER and LEGEND each buy their pack through StoreManager
 * only when the network is reachable, and otherwise show the child panel named
 * Coins_Loading_Window, which BacktoRevivePacks hides again.
 */
using Privador.GameConsts;
using UnityEngine;
using UnityEngine.UI;
using Privador.UI;
using Privador;

public class ReviveUIScreen : UIScreen
{
    GameObject noInternetPopup;
    public override void Awake()
    {
        base.Awake();
    }
    // Use this for initialization
    void Start()
    {
        // Looked up in Start rather than Awake and hidden at once, so the panel begins closed;
        // OnClick uses this reference in its offline branches and in BacktoRevivePacks.
        noInternetPopup = GlobalHelper.FindChildGameObject(base.transform, "Coins_Loading_Window", true);
        noInternetPopup.SetActive(false);
    }

    public override void OnClick(Button button)
    {
        base.OnClick(button);
        switch (button.name)
        {
            case "NOVICE":
                // Reachability is checked on each press rather than cached, so once the network
                // returns the next press goes on to the purchase.
                if (OnlinedConnectivity.Instance.IsNetReachable(false))
                {
                    SingleTon<StoreManager>.Instance.PurchaseItem(StoreManager.StoreItems.NovicePack);
                    
                }
                else
                {
                    noInternetPopup.SetActive(true);
                }
                break;

            case "MASTER":
                
                if (OnlinedConnectivity.Instance.IsNetReachable(false))
                {
                    SingleTon<StoreManager>.Instance.PurchaseItem(StoreManager.StoreItems.MasterPack);
                    
                }
                else
                {
                    noInternetPopup.SetActive(true);
                }
                break;

            case "LEGEND":
                
                if (OnlinedConnectivity.Instance.IsNetReachable(false))
                {
                    SingleTon<StoreManager>.Instance.PurchaseItem(StoreManager.StoreItems.LegendPack);
                    
                }
                else
                {
                    noInternetPopup.SetActive(true);
                }
                break;

            case "BacktoRevivePacks":
                noInternetPopup.SetActive(false);
                break;
        }
    }
}
