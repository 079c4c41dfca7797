using System.Collections.Generic;
using Facebook.Unity;
using Privador.Plugins;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Challenges between Facebook friends: the pending app requests of the player (Graph "/me/apprequests"), shown by
/// MPRequestsUI once fetched.
/// </summary>
public class MultiplayerManager : SingleTon<MultiplayerManager>
{
    public List<MultiplayerRequest> AvailableRequests = new List<MultiplayerRequest>();

    private void Awake()
    {
        DoNotDestroyOnLoad = true;
    }

    public void GetPendingRequests()
    {
        FB.API("/me/apprequests", HttpMethod.GET, OnRequestsReceived);
    }

    /// <summary>
    /// Deletes the request on Facebook. The list keeps its entry, so the indices the screen shows stay valid until
    /// the next fetch.
    /// </summary>
    public void DeleteRequest(int index)
    {
        if (index >= 0 && index < AvailableRequests.Count)
        {
            FBManager.Instance.DeleteRequest(AvailableRequests[index].requestID);
        }
    }

    /// <summary>
    /// The answer is {"data":[{"id","from":{"id","name"},"message","data"}...]}; a failed call leaves no requests.
    /// </summary>
    private void OnRequestsReceived(IGraphResult result)
    {
        AvailableRequests.Clear();
        if (result != null && string.IsNullOrEmpty(result.Error) && !string.IsNullOrEmpty(result.RawResult))
        {
            JSONNode list = JSONNode.Parse(result.RawResult)["data"];
            for (int i = 0; i < list.Count; i++)
            {
                JSONNode item = list[i];
                MultiplayerRequest request = new MultiplayerRequest();
                request.requestID = item["id"];
                request.fromID = item["from"]["id"];
                request.fromName = item["from"]["name"];
                request.message = item["message"];
                request.data = item["data"];
                AvailableRequests.Add(request);
            }
        }
        else if (result != null)
        {
            Debug.Log("MultiplayerManager: requests not fetched - " + result.Error);
        }
        if (MPRequestsUI.Instance != null)
        {
            MPRequestsUI.Instance.ShowPendingRequests();
        }
    }
}
