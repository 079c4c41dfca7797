/*
 * Connects purchases to the store manager. InitSDK stores the caller's callback and subscribes to
 * the store's purchase results. PaymentRequest turns a product into a store item and starts the
 * purchase. When the store reports back, the item is traced to its product and the callback hears
 * whether it was paid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Privador;

/// <summary>
/// Payment entry of the 9Apps build: product packs are bought through the store manager's billing.
/// </summary>
public class Helper_9Apps
{
    private static Helper_9Apps _instance;

    public static Helper_9Apps Instance
    {
        get
        {
            // Created on first use and kept for the life of the program.
            if (_instance == null)
            {
                _instance = new Helper_9Apps();
            }
            return _instance;
        }
    }

    private Action<bool, PayType, string, Dictionary<string, object>> _paymentCallback;

    /// <summary>
    /// The callback hears the result of each payment; payments are refused until this is called.
    /// </summary>
    public void InitSDK(Action<bool, PayType, string, Dictionary<string, object>> paymentCallback)
    {
        // The handler is added only while no callback is stored, so repeated calls do not add it
        // twice. Later calls swap the callback and run Init again.
        if (_paymentCallback == null)
        {
            SingleTon<StoreManager>.Instance.OnPurchaseResult += OnPurchaseResult;
        }
        _paymentCallback = paymentCallback;
        SingleTon<StoreManager>.Instance.Init();
    }

    public void PaymentRequest(ProductName product)
    {
        if (_paymentCallback == null)
        {
            Debug.Log("Helper_9Apps - InitSDK must be called before a payment");
            return;
        }
        SingleTon<StoreManager>.Instance.PurchaseItem(GetStoreItem(product));
    }

    private void OnPurchaseResult(StoreManager.StoreItems item, bool isPaid)
    {
        // The item is traced back by trying each product in turn. An item that no product maps to
        // gives no callback.
        foreach (ProductName product in Enum.GetValues(typeof(ProductName)))
        {
            if (GetStoreItem(product) == item)
            {
                // A paid purchase reports PayType.Real and a failed one PayType.None, together
                // with the product's enum name and an empty dictionary.
                _paymentCallback(isPaid, isPaid ? PayType.Real : PayType.None, product.ToString(), new Dictionary<string, object>());
                return;
            }
        }
    }

    private StoreManager.StoreItems GetStoreItem(ProductName product)
    {
        switch (product)
        {
            case ProductName.AlphaPack: return StoreManager.StoreItems.AlphaPack;
            case ProductName.ColossalPack: return StoreManager.StoreItems.ColossalPack;
            case ProductName.JumboPack: return StoreManager.StoreItems.JumboPack;
            case ProductName.MammothPack: return StoreManager.StoreItems.MammothPack;
            case ProductName.UmpteenPack: return StoreManager.StoreItems.UmpteenPack;
            case ProductName.NoviceRevivePack: return StoreManager.StoreItems.NovicePack;
            case ProductName.MasterRevivePack: return StoreManager.StoreItems.MasterPack;
            case ProductName.LegendRevivePack: return StoreManager.StoreItems.LegendPack;
        }
        // A product with no case here maps to None.
        return StoreManager.StoreItems.None;
    }
}
