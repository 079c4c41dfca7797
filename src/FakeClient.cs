/*
 * Acts as a local peer driven by '#'-separated packets and a one-second timer. A non-empty GUID
 * packet stores the remote id and moves the state to PLAYERS. Pressing Return sets the state to
 * GUID. In the STARTED state, each timer tick pushes a GUID message with sender -1 into the
 * NetworkEventManager singleton.
 */
using UnityEngine;
using Sfs2X.Core;
using System;

public class FakeClient : MonoBehaviour
{
    float PING_DURATION = 1.0f;
    private bool onGUIDShared = false;
    public NetworkEventManager.NetEvent currentState;
    private float pingTimer = 0f;
    public string remoteID = string.Empty;
    private float lastMessageTimeElapsed = 0f;

    void Start()
    {
        
    }

    string[] ValidatePacket(string text)
    {
        return text.Split('#');
    }
    /// <summary>
    /// For "GUID#abc" this dispatches "GUID" with data "abc". Parts after the second are ignored,
    /// and text with no '#' gives one part and is dropped.
    /// </summary>
    public void OnMessage(string data)
    {
        string[] validatedData = ValidatePacket(data);
        if (validatedData != null)
        {
            if (validatedData.Length > 1)
                OnMessageReceived(validatedData[0], validatedData[1]);
        }
    }
    
    public void OnMessageReceived(string msg, string data)
    {
        lastMessageTimeElapsed = 0f;
        switch (msg)
        {
            case "GUID": // data is the guid
                // An empty GUID leaves both the remote id and the state unchanged.
                if (!data.Equals(string.Empty))
                {
                    Debug.Log("FAKE Client: GUID Received - " + data);
                    remoteID = data;
                    currentState = NetworkEventManager.NetEvent.PLAYERS;
                }
                break;
            case "TAP":
                break;
            case "DEFEND":
                break;
        }
    }

    void Update()
    {
        if(Input.GetKeyUp(KeyCode.Return))
        {
            currentState = NetworkEventManager.NetEvent.GUID;
        }
        pingTimer += Time.deltaTime;
        // Fires once the accumulated frame time passes one second. Resetting to zero drops any
        // overshoot, so ticks can drift later than exactly one second.
        if (pingTimer > PING_DURATION)
        {
            pingTimer = 0f;
            switch (currentState)
            {
                case NetworkEventManager.NetEvent.GUID:
                    break;
                case NetworkEventManager.NetEvent.PLAYERS:
                    break;
                case NetworkEventManager.NetEvent.STARTED:
                    {
                        SingleTon<NetworkEventManager>.Instance.OnMessageReceived("GUID", "ZXZXZXZX", -1);
                    }
                    break;
            }
            pingTimer = 0f;
        }
    }
}
