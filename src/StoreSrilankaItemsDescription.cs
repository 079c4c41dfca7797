/*
 * Fills a text for each store item once, in Awake: each item in StoreManager's items gets "UNLOCK
 * " and its upper-cased name, then three items get their own text.
 */
using System.Collections.Generic;
using Privador;

/// <summary>
/// Display text of each real-money store item, shown by loading tips and store offers.
/// </summary>
public class StoreSrilankaItemsDescription : SingleTon<StoreSrilankaItemsDescription>
{
    public Dictionary<StoreManager.StoreItems, string> descriptionText = new Dictionary<StoreManager.StoreItems, string>();

    void Awake()
    {
        DoNotDestroyOnLoad = true;
        foreach (KeyValuePair<StoreManager.StoreItems, StoreManager.CoinStoreItem> item in SingleTon<StoreManager>.Instance.items)
        {
            descriptionText[item.Key] = "UNLOCK " + item.Value.name.ToUpper();
        }
        // These lines come after the loop, so for these items they replace the "UNLOCK" text the
        // loop wrote.
        descriptionText[StoreManager.StoreItems.RemoveAds] = "PLAY THE WHOLE GAME WITHOUT ANY ADS";
        descriptionText[StoreManager.StoreItems.Bats_Advanced_Bat_1] = "ADVANCED BAT GIVES MORE POWER TO YOUR LOFTED SHOTS";
        descriptionText[StoreManager.StoreItems.Balls_Brown] = "BROWN BALL SWINGS MORE AND BEATS THE BAT MORE OFTEN";
    }
}
