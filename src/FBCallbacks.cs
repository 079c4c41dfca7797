//--- Facebook Unity SDK ---
using Facebook.Unity;

//--- Unity Engine ---
using UnityEngine;

/// <summary>
/// Base for Facebook callback handlers that keeps the last response text, texture and a short
/// status for display.
/// </summary>
public abstract class FBCallbacks : MonoBehaviour
{
    private Texture _lastResponseTexture;
    private string _lastResponse = string.Empty;
    private string _status = string.Empty;

    public string LastResponse
    {
        get { return _lastResponse; }
        set { _lastResponse = value; }
    }

    public Texture LastResponseTexture
    {
        get { return _lastResponseTexture; }
        set { _lastResponseTexture = value; }
    }

    public string Status
    {
        get { return _status; }
        set { _status = value; }
    }

    /// <summary>
    /// Checks in order: null, error, cancelled, non-empty raw result, then empty. Null returns
    /// before the texture is cleared, and the null and empty cases leave Status as it was.
    /// </summary>
    protected void HandleResult(IResult result)
    {
        if (result == null)
        {
            LastResponse = "Null Response\n";
            Debug.Log("[FB - LastResponce] : " + LastResponse);
            return;
        }

        LastResponseTexture = null;

        if (!string.IsNullOrEmpty(result.Error))
        {
            Status = "Error - Check log for details";
            LastResponse = "Error Response:\n" + result.Error;
            Debug.Log("[FB - LastResponce] : " + LastResponse);
        }
        else if (result.Cancelled)
        {
            Status = "Cancelled - Check log for details";
            LastResponse = "Cancelled Response:\n" + result.RawResult;
            Debug.Log("[FB - LastResponce] : " + LastResponse);
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            Status = "Success - Check log for details";
            LastResponse = "Success Response:\n" + result.RawResult;
            Debug.Log("[FB - LastResponce] : " + LastResponse);
        }
        else
        {
            LastResponse = "Empty Response\n";
            Debug.Log("[FB - LastResponce] : " + LastResponse);
        }
    }
}
