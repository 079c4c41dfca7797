/*
 * Base component for network clients. Each virtual method does nothing and reports false by
 * default, so a subclass overrides only what it supports. Both chat ids start at -1 until a
 * subclass assigns them. The Unity Awake, Start and Update methods are virtual so that subclasses
 * override them rather than hide them.
 */
using UnityEngine;
using UnityEngine.Events;

public class IClient : MonoBehaviour
{
    protected int sfsId = -1;
    protected int opponetId = -1;
    public int MyChatId => sfsId;
    public int OpponentChatId => opponetId;

    protected string uniqueId = "Cr!ck@t";
    public string UniqueId { get { return uniqueId; } }

    protected string remoteUniqueId = string.Empty;
    public string RemoteUniqueId { get { return remoteUniqueId; } }
    public virtual bool IsRoomSucces() => false;

    public virtual void SetRemoteID(string ipaddress) { }
    public virtual void CreateClient(string userId) { }
    public virtual bool StartClient(string remoteId) { return false; }
    public virtual void StopClient() { }
    public virtual void Send(string message) { }
    public virtual void Initialize(UnityAction<bool> callback) { }
    public virtual void Close() { }
    public virtual bool IsConnecting() { return false; }
    public virtual bool IsConnected() { return false; }
    public virtual void Awake() { }
    public virtual void Start() { }
    public virtual void Update() { }
}
