/*
 * Draws an immediate-mode test screen that starts the payment SDK and lists store products as
 * purchase buttons. OnGUI runs on every GUI event. The Init button hands RecieveCallBack to
 * Helper_9Apps.Instance.InitSDK, and the left column shows the static purchased text. The product
 * column appears only when SDKUnityCore.getProductList returns a non-empty list. Clicking a
 * product routes its display name through ButtonClick to a PaymentRequest.
 */
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class TestingWrapper : MonoBehaviour
{
    /// <summary>
    /// Static, so any code can set the text shown under the Purchased label without holding a
    /// reference to this component.
    /// </summary>
    public static string purchased = string.Empty;
    public Vector2 scrollPosition;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }


    /// <summary>
    /// Receives the payment outcome. On success it logs the pay type, product name and order data
    /// joined by " : ".
    /// </summary>
    private void RecieveCallBack(bool isSuccess, PayType paymentType, string productName,
        Dictionary<string, object> orderData)
    {
        if (isSuccess)
        {
            Debug.Log("Payment Successfull, Yeppi !!");
            Debug.Log(string.Empty + paymentType + " : " + productName + " : " + orderData);
        }
        else
        {
            Debug.Log("Payment Failed, hip-hip");
        }
    }

    void OnGUI()
    {
        GUI.skin.label.fontSize = 20;
        GUI.skin.button.fontSize = 20;

        // Each Begin call here must be matched by an End later in OnGUI, in reverse order, for
        // GUILayout to lay the screen out.
        GUILayout.BeginVertical();
        GUILayout.Space(10);

        GUILayout.BeginHorizontal();
        GUILayout.Space(10);

        if (GUILayout.Button("Init", GUILayout.Width(200), GUILayout.Height(50)))
        {
            Helper_9Apps.Instance.InitSDK(RecieveCallBack);
        }

        GUILayout.Space(10);

        if (GUILayout.Button("Inters RewardVideoAd", GUILayout.Width(300), GUILayout.Height(50)))
        {
        }

        GUILayout.EndHorizontal();

        GUILayout.Space(10);

        GUILayout.BeginHorizontal();

        GUILayout.Space(50);

        GUILayout.BeginVertical();
        GUILayout.Space(10);
        // Integer math: on a 1080-pixel-wide screen this gives 1080 / 2 - 60 = 480, and each
        // product button is 480 - 50 = 430 wide.
        var width = Screen.width / 2 - 60;
        GUILayout.Label("Purchased：", GUILayout.Width(width));
        GUILayout.Space(10);
        GUILayout.Label(purchased, GUILayout.Width(width));

        GUILayout.EndVertical();

        List<Product> productList = SDKUnityCore.getProductList();

        GUILayout.Space(10);

        if (productList != null && productList.Count > 0)
        {
            GUILayout.BeginVertical();
            GUILayout.Label("Products Store");
            GUILayout.Space(10);

            // The scroll view is two thirds of the screen height, for example 1920 * 2 / 3 = 1280.
            // The returned position is stored back so the scroll offset persists across frames.
            scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.Width(width),
                GUILayout.Height(Screen.height * 2 / 3));

            foreach (var product in productList)
            {
                if (GUILayout.Button(product.name, GUILayout.Width(width - 50), GUILayout.Height(50)))
                {
                    ButtonClick(product.name);
                }
            }

            GUILayout.EndScrollView();
            GUILayout.EndVertical();
        }

        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
    }

    void ButtonClick(string name)
    {
        // Matching is exact and case-sensitive on the product's displayed name; a name not listed
        // here does nothing.
        switch (name)
        {
            case "Alpha Pack":
                Helper_9Apps.Instance.PaymentRequest(ProductName.AlphaPack);
                break;
            case "Colossal Pack":
                Helper_9Apps.Instance.PaymentRequest(ProductName.ColossalPack);
                break;
            case "Jumbo Pack":
                Helper_9Apps.Instance.PaymentRequest(ProductName.JumboPack);
                break;
            case "LEGEND REVIVE PACK":
                Helper_9Apps.Instance.PaymentRequest(ProductName.LegendRevivePack);
                break;
            case "Mammoth Pack":
                Helper_9Apps.Instance.PaymentRequest(ProductName.MammothPack);
                break;
            case "MASTER REVIVE PACK":
                Helper_9Apps.Instance.PaymentRequest(ProductName.MasterRevivePack);
                break;
            case "NOVICE REVIVIE PACK":
                Helper_9Apps.Instance.PaymentRequest(ProductName.NoviceRevivePack);
                break;
            case "Umpteen Pack":
                Helper_9Apps.Instance.PaymentRequest(ProductName.UmpteenPack);
                break;
        }
    }
}
