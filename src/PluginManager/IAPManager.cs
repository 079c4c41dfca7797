/*
 * Receives the billing network's purchase outcomes through one lazily created instance and only
 * writes them to the Unity log; neither handler grants, records or changes anything.
 */
using UnityEngine;

namespace PluginManager
{
    /// <summary>
    /// Hears the purchase results of the billing network held by IAPNetworksHolder.
    /// </summary>
    public class IAPManager
    {
        private static IAPManager instance = null;

        public static IAPManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new IAPManager();
                }
                return instance;
            }
        }

        public void HandleProductPurchaseSuccess(IIAPBase iapBase)
        {
            // String concatenation turns a null iapBase into empty text, so the log line is still
            // written.
            Debug.Log("IAPManager - purchase succeeded on " + iapBase);
        }

        public void HandleProductPurchaseFailed(IIAPBase iapBase)
        {
            Debug.Log("IAPManager - purchase failed on " + iapBase);
        }
    }
}
