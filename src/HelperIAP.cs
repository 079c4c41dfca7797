/*
 * Keeps a static reference to itself. When canSendSubscriptionExpried is set, it passes the
 * Android SKU names of the four subscribe-all store items to StoreManager's consume-success
 * handler with false.
 */
using UnityEngine;
using Privador;

public class HelperIAP : MonoBehaviour
{

    public bool canSendSubscriptionExpried;

    /// <summary>
    /// Set in Start, so it is null until an instance has started, and a later instance replaces it.
    /// </summary>
    public static HelperIAP Instance { get; private set; }
   
    // Use this for initialization
    void Start()
    {
        Instance = this;   
    }

    void SetSubscriptionStatus()
    {
        // Sends nothing unless the flag is set.
        if (canSendSubscriptionExpried)
        {
            SingleTon<StoreManager>.Instance.OnConsumePurchaseSuccessEvent(SingleTon<StoreManager>.Instance.items[StoreManager.StoreItems.Balls_SubscribeAll].androidSkuName, false);
            SingleTon<StoreManager>.Instance.OnConsumePurchaseSuccessEvent(SingleTon<StoreManager>.Instance.items[StoreManager.StoreItems.Bats_SubscribeAll].androidSkuName, false);
            SingleTon<StoreManager>.Instance.OnConsumePurchaseSuccessEvent(SingleTon<StoreManager>.Instance.items[StoreManager.StoreItems.Stadiums_SubscribeAll].androidSkuName, false);
            SingleTon<StoreManager>.Instance.OnConsumePurchaseSuccessEvent(SingleTon<StoreManager>.Instance.items[StoreManager.StoreItems.Tournaments_SubscribeAll].androidSkuName, false);
        }
    }

}
