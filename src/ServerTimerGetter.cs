/*
 * Fetches the server time from a configured URL in a coroutine at Start and whenever
 * RefreshServerTime is called, then passes the response text to ServerTimerInfo. IsTimeGettingDone
 * is set to true on every exit path: timeout, request error, empty response, or after parsing.
 */
using UnityEngine;
using System.Collections;

public class ServerTimerGetter : MonoBehaviour
{
    public string SERVERTIME_LINK;//Keeping it without default value to avoid default usage due to unset in app
    void Start()
    {
        StartCoroutine(GetServerTime());
    }

    private IEnumerator GetServerTime()
    {
        WWW www = new WWW(SERVERTIME_LINK);
        float elapsedTime = 0.0f;
        // Elapsed time accumulates Time.deltaTime, so the 5-second limit is measured in scaled
        // game time.
        while (!www.isDone)
        {
            elapsedTime += Time.deltaTime;
            if (elapsedTime > 5.0f)
            {
                Debug.Log("[SeverTimerGetter] : Timeout!");
                ServerTimerInfo.Instance.IsTimeGettingDone = true;
                break;
            }
            yield return null;
        }

        // After a timeout, isDone is still false, so that path also ends here.
        if (!www.isDone || !string.IsNullOrEmpty(www.error))
        {
            Debug.Log(string.Format("[SeverTimerGetter] : Fail to retrive ServerTime Info!\n{0}", www.error));
            ServerTimerInfo.Instance.IsTimeGettingDone = true;
            yield break;
        }

        string response = www.text;
        if (string.IsNullOrEmpty(response))
        {
            Debug.Log("[SeverTimerGetter] : Empty Response from server");
            ServerTimerInfo.Instance.IsTimeGettingDone = true;
            yield break;
        }

		Debug.Log ("ServerTimerGetter - " + response);
        // finally sets the done flag even if SetServerTimer_Data throws; the exception still
        // propagates.
        try
        {
            ServerTimerInfo.Instance.SetServerTimer_Data(response);
        }
        finally
        {
            ServerTimerInfo.Instance.IsTimeGettingDone = true;
        }
    }

    /// <summary>
    /// Each call starts another coroutine, so overlapping calls can each write to ServerTimerInfo.
    /// </summary>
    public void RefreshServerTime()
    {
        StartCoroutine(GetServerTime());
    }
}
