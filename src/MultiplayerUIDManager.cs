/*
 * Runs a short SmartFox session that creates the player's multiplayer id. CreateNewUID stores the
 * requested id, email and callback, then connects. Update pumps the queued events, and each
 * handler starts the next step: OnConnection logs in as a guest, OnLogin sends CREATE_UID, and
 * OnExtensionResponse saves the id on success. Every ending goes through Finish, which closes the
 * session and answers the caller. While the session field is set, no second creation can start.
 */
using System;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;
using UnityEngine;

/// <summary>
/// Creates the player's multiplayer id on the game server: a short guest session sends CREATE_UID {uid, email,
/// owner: the device id}; the server answers {success, message}. The id is kept in PlayerPrefs once created.
/// </summary>
public class MultiplayerUIDManager : SingleTon<MultiplayerUIDManager>
{
    private const string UIDKey = "MultiplayerUID";
    private const string EmailKey = "MultiplayerEmail";

    private SmartFox smartFox;
    private string pendingUID;
    private string pendingEmail;
    private Action<bool, string> pendingCallback;

    public bool HasUID
    {
        get { return !string.IsNullOrEmpty(UID); }
    }

    public string UID
    {
        get { return PlayerPrefs.GetString(UIDKey, string.Empty); }
    }

    private void Awake()
    {
        DoNotDestroyOnLoad = true;
    }

    /// <summary>
    /// The callback hears once whether the id was created, with a message to show.
    /// </summary>
    public void CreateNewUID(string email, string uid, Action<bool, string> callback)
    {
        // A live session means a creation is still under way. The new call is refused so that it
        // can't overwrite the pending id, email and callback of the first.
        if (smartFox != null)
        {
            if (callback != null)
            {
                callback(false, "Please wait, an ID is being created...");
            }
            return;
        }
        pendingEmail = email;
        pendingUID = uid;
        pendingCallback = callback;

        smartFox = new SmartFox();
        // With ThreadSafeMode the listeners run only when ProcessEvents is called in Update. The
        // whole exchange therefore runs on the main thread, one step per frame at most.
        smartFox.ThreadSafeMode = true;
        smartFox.AddEventListener(SFSEvent.CONNECTION, OnConnection);
        smartFox.AddEventListener(SFSEvent.CONNECTION_LOST, (evt) => Finish(false, "Connection to the server was lost"));
        smartFox.AddEventListener(SFSEvent.LOGIN, OnLogin);
        smartFox.AddEventListener(SFSEvent.LOGIN_ERROR, (evt) => Finish(false, "Login failed: " + evt.Params["errorMessage"]));
        smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);

        ConfigData cfg = new ConfigData();
        cfg.Zone = SfsClient.ZoneName;
        cfg.Port = 9933;
        cfg.UdpPort = cfg.Port;
        smartFox.Connect(cfg);
    }

    private void Update()
    {
        if (smartFox != null)
        {
            smartFox.ProcessEvents();
        }
    }

    private void OnConnection(BaseEvent evt)
    {
        if ((bool)evt.Params["success"])
        {
            // An empty name and password give a guest login in the game's zone. The id itself
            // travels in the extension request.
            smartFox.Send(new LoginRequest(string.Empty, string.Empty, SfsClient.ZoneName, null));
        }
        else
        {
            Finish(false, "Cannot reach the server, please try again");
        }
    }

    private void OnLogin(BaseEvent evt)
    {
        ISFSObject data = new SFSObject();
        data.PutUtfString("uid", pendingUID);
        data.PutUtfString("email", pendingEmail);
        data.PutUtfString("owner", SystemInfo.deviceUniqueIdentifier);
        smartFox.Send(new ExtensionRequest("CREATE_UID", data));
    }

    private void OnExtensionResponse(BaseEvent evt)
    {
        // Replies to other commands are ignored, and the session stays open.
        if ((string)evt.Params["cmd"] != "CREATE_UID")
        {
            return;
        }
        ISFSObject reply = (ISFSObject)evt.Params["params"];
        bool success = reply.GetBool("success");
        if (success)
        {
            // HasUID and UID read this key, so they report the new id from here on.
            PlayerPrefs.SetString(UIDKey, pendingUID);
            PlayerPrefs.SetString(EmailKey, pendingEmail);
            PlayerPrefs.Save();
        }
        Finish(success, reply.GetUtfString("message"));
    }

    /// <summary>
    /// Ends the session and answers the caller once.
    /// </summary>
    private void Finish(bool success, string message)
    {
        // The callback and session are taken and cleared before anything else. Events still queued
        // on the old session are then never pumped, and the caller hears exactly once, even when a
        // later event calls Finish again.
        Action<bool, string> callback = pendingCallback;
        pendingCallback = null;
        if (smartFox != null)
        {
            SmartFox old = smartFox;
            smartFox = null;
            old.Disconnect();
        }
        if (callback != null)
        {
            callback(success, message);
        }
    }
}
