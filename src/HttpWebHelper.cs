/*
 * Runs HTTP GET and POST requests as coroutines on this component, so a request stops if the
 * component's object is disabled or destroyed. Each request is disposed by its using block once it
 * finishes. Callers learn the outcome through an optional callback: (true, response body) or
 * (false, error text). Only network-level failures count as failures; a response with any HTTP
 * status is passed on as success together with its body.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using D2D;
using UnityEngine.Events;
using RotaryHeart.Lib.SerializableDictionary;


public class HttpWebHelper : MonoBehaviour
{
    int timeout = 10000;
    private string getLastResponse = string.Empty;

    public void ResetCallback()
    {
        
    }

    public void Post(string url, byte[] rawData, UnityAction<bool,string> callBackFunction = null)
    {
        StartCoroutine(post(url, rawData, callBackFunction));
    }

    /// <summary>
    /// A null dictionary still sends a request, with an empty form.
    /// </summary>
    public void Post(string url, Dictionary<string, string> dataList, UnityAction<bool,string> callBackFunction = null)
    {
        WWWForm form = new WWWForm();

        if (dataList != null)
        {
            foreach (KeyValuePair<string, string> item in dataList)
            {
                form.AddField(item.Key, item.Value);
            }
        }

        StartCoroutine(post(url, form, callBackFunction));
    }

    public void Get(string url, UnityAction<bool,string> callBackFunction = null)
    {
        StartCoroutine(get(url, callBackFunction));
    }

    /// <summary>
    /// The request is created as a form post, and its body is then replaced by the raw bytes,
    /// labelled as URL-encoded form data.
    /// </summary>
    IEnumerator post(string url, byte[] rawData, UnityAction<bool,string> callBackFunction)
    {
        using (UnityWebRequest www = UnityWebRequest.Post(url, "POST"))
        {

            UploadHandlerRaw MyUploadHandler = new UploadHandlerRaw(rawData);
            MyUploadHandler.contentType = "application/x-www-form-urlencoded";
            www.uploadHandler = MyUploadHandler;
            yield return www.Send();

            // The error is logged whether or not a callback was given.
            if (www.isNetworkError)
            {
                if (callBackFunction != null)
                {
                    callBackFunction(false, www.error);
                }
                Debug.Log(www.error);
            }
            else
            {
                // The latest successful body is kept on the component, and each new success
                // overwrites it.
                getLastResponse = www.downloadHandler.text;
                if (callBackFunction != null)
                {
                    callBackFunction(true, www.downloadHandler.text);
                }
            }
        }
    }
    
    IEnumerator post(string url, WWWForm data, UnityAction<bool,string> callBack)
    {
        using (UnityWebRequest www = UnityWebRequest.Post(url, data))
        {
            yield return www.Send();

            if (www.isNetworkError)
            {
                if (callBack != null)
                {
                    callBack(false, www.error);
                }
                Debug.Log(www.error);
            }
            else
            {
                getLastResponse = www.downloadHandler.text;
                if (callBack != null)
                {
                    callBack(true, www.downloadHandler.text);
                }
            }
        }
    }

    IEnumerator get(string url, UnityAction<bool,string> callBack)
    {
        using (UnityWebRequest www = UnityWebRequest.Get(url))
        {
            yield return www.Send();

            if (www.isNetworkError)
            {
                if (callBack != null)
                {
                    callBack(false, www.error);
                }
                Debug.Log(www.error);
            }
            else
            {
                getLastResponse = www.downloadHandler.text;
                if (callBack != null)
                {
                    callBack(true, www.downloadHandler.text);
                }
            }
        }
    }
}
