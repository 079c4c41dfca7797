/*
 * Holds one in-app-purchase network, returned by GetIAPNetwork; InitIAPNetwork subscribes
 * IAPManager's purchase handlers when a network is set.
 */
using System;
using Object = UnityEngine.Object;

namespace PluginManager
{
	public class IAPNetworksHolder
	{
		private IIAPBase iapNetwork = null;
        
		public IAPNetworksHolder()
		{

		}

		public void InitIAPNetwork()
		{
			// With the field cleared here, the subscription block is skipped and GetIAPNetwork
			// returns null.
			iapNetwork = null;
			
			if (iapNetwork != null)
			{
				iapNetwork.OnProductPurchaseSuccess += IAPManager.Instance.HandleProductPurchaseSuccess;
				iapNetwork.OnProductPurchaseFailed += IAPManager.Instance.HandleProductPurchaseFailed;
			}
		}

		public IIAPBase GetIAPNetwork()
		{
			return iapNetwork;
		}
	}
}
