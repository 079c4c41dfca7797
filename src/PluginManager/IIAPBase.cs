/*
 * Defines a purchase provider contract with a buy method per product kind; both result events pass
 * only the provider, not the product id.
 */
namespace PluginManager
{
    public delegate void OnProductPurchase(IIAPBase iapBase);

    public interface IIAPBase
    {
        void Init();

        void BuyConsumableProduct(string productId);
        void BuyNonConsumableProduct(string productId);
        void BuySubscriptionProduct(string productId);

        event OnProductPurchase OnProductPurchaseSuccess;
        event OnProductPurchase OnProductPurchaseFailed;
    }

}
