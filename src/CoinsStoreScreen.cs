/*
 * Store screen listing coin packs: Awake builds one entry per store item for at most the first
 * five items and ties each to a store index, and OnClick either goes back or buys the pack
 * attached to the clicked button.
 */
using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.GameConsts;
using Privador.UI;

public class CoinsStoreScreen : UIScreen
{

    public GameObject CoinItemPrefab;
    GameObject Coins_Loading_Window;
    #region override methods

    public override void Awake()
    {
        base.Awake();
        Coins_Loading_Window = GlobalHelper.FindChildGameObject(transform,"Coins_Loading_Window",true);
        Initialize();

    }
    public override void Update()
    {
        base.Update();
    }

    #endregion

    #region private methods

    void Initialize()
    {

        GameObject pannel = GlobalHelper.FindChildGameObject(transform, "Coins_Items_list",true);
        for (int i = 0; i < StoreManager.Instance.items.Count; i++)
        {
            if (i < 5)
            {
                GameObject obj = Instantiate(CoinItemPrefab);
                // Entries are named COINS so their clicks reach the COINS case in OnClick, which
                // reads StoreItemID from the same object as the Button.
                obj.name = Enums.StoreITemType.COINS.ToString();
                obj.transform.SetParent(pannel.transform);
                StoreItemID temp = obj.GetComponent<StoreItemID>();
                int index = i;
                // Store indices are offset by 9, so item 0 maps to 9 and item 4 to 13.
                index = 9 + i;
                if (temp != null)
                {
                    temp.Init(Enums.StoreITemType.COINS, index, false);
                }
            }
        }
    }

    #endregion


    public override void OnClick(Button button)
    {
        base.OnClick(button);
        switch (button.name)
        {
            case "BacktoStore":
                UIScreenManager.Instance.GoBack();
                break;
            case "COINS":
                StoreItemID temp = button.GetComponent<StoreItemID>();
                if (temp != null)
                {
                    // Buys the pack type held in the StoreItemID's coinItemType; nothing happens
                    // when the button has no StoreItemID.
                    StoreManager.Instance.PurchaseItem(temp.coinItemType);
                }
                break;
        }
    }
}
