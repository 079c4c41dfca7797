/*
 * Serializable record pairing a Unity IAP product type with its store-independent and
 * store-specific product identifiers.
 */
using System;
using UnityEngine.Purchasing;

[Serializable]
public class ProductIAP
{
	public ProductType productType;
	public string storeIndepID;
	public string storeSpecID;

	public ProductIAP(ProductType _type, string _storeIndepID, string _storeSpecID)
	{
		productType = _type;
		storeIndepID = _storeIndepID;
		storeSpecID = _storeSpecID;
	}
}
