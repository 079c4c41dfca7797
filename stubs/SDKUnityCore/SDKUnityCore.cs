// Stand-in for the 9Apps payment SDK: SDKUnityCore and its Product, with no store on this machine.
using System.Collections.Generic;

/// <summary>
/// The store's product list is empty until a test fills Products.
/// </summary>
public static class SDKUnityCore
{
    public static readonly List<Product> Products = new List<Product>();

    public static List<Product> getProductList()
    {
        return Products;
    }
}

public class Product
{
    public string name;
}
