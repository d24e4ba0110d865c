// Stand-in for Photon PUN's PhotonNetwork, its server and the other player's client (RemotePlayer),
// all in-process: one list of rooms; callbacks reach every active object at the next frame, as PUN
// sends them; own views are serialized every 0.1 s; the other player's messages are read into its views.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PhotonPlayer { }

public class Room
{
    public bool IsOpen = true;
    internal readonly List<PhotonPlayer> Players = new List<PhotonPlayer>();
    // What the other player instantiated in this room: its prefab and position.
    internal readonly List<(string prefab, Vector3 position)> RemoteObjects = new List<(string, Vector3)>();
}

public static class PhotonNetwork
{
    internal static readonly PhotonPlayer Local = new PhotonPlayer(), Remote = new PhotonPlayer();
    static readonly List<Room> _rooms = new List<Room>();
    static readonly List<(string method, object arg)> _callbacks = new List<(string, object)>();
    internal static readonly List<object[]> RemoteMessages = new List<object[]>();
    static Room _room;
    static float _nextSend;

    static PhotonNetwork()
    {
        Engine.Network = Dispatch;
        Engine.Cleared = () => { _rooms.Clear(); _callbacks.Clear(); RemoteMessages.Clear(); _room = null; _nextSend = 0; };
    }

    public static Room room => _room;
    public static PhotonPlayer[] playerList => _room == null ? new PhotonPlayer[0] : _room.Players.ToArray();
    public static bool isMasterClient => _room != null && _room.Players[0] == Local;

    internal static void Callback(string method, object arg = null) => _callbacks.Add((method, arg));

    public static void ConnectUsingSettings(string gameVersion) => Callback("OnJoinedLobby");

    // Both are refused while in a room.
    public static void JoinRandomRoom()
    {
        if (_room != null) return;
        Room open = _rooms.FirstOrDefault(r => r.IsOpen);
        if (open == null) Callback("OnPhotonRandomJoinFailed");
        else Enter(open);
    }

    public static void CreateRoom(string roomName)
    {
        if (_room != null) return;
        var created = new Room();
        _rooms.Add(created);
        Enter(created);
    }

    static void Enter(Room joined)
    {
        joined.Players.Add(Local);
        _room = joined;
        foreach (var (prefab, position) in joined.RemoteObjects) Spawn(prefab, position, Remote);
        Callback("OnJoinedRoom");
    }

    // Leaving destroys what was instantiated over the network here; PUN then returns to the lobby.
    public static void LeaveRoom()
    {
        Disconnect();
        Callback("OnJoinedLobby");
    }

    // Only leaves the lobby's room listing, which a client in a room no longer has.
    public static void LeaveLobby() { }

    public static void Disconnect()
    {
        _callbacks.Clear();
        if (_room == null) return;
        _room.Players.Remove(Local);
        if (_room.Players.Count == 0) _rooms.Remove(_room);
        _room = null;
        foreach (PhotonView view in Object.FindObjectsOfType<PhotonView>()) Object.Destroy(view.gameObject);
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group) =>
        Spawn(prefabName, position, Local);

    public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data) =>
        Spawn(prefabName, position, null);

    internal static GameObject Spawn(string prefabName, Vector3 position, PhotonPlayer owner)
    {
        GameObject copy = Object.Instantiate(Resources.Load<GameObject>(prefabName), position, Quaternion.identity);
        copy.GetComponent<PhotonView>().Owner = owner;
        return copy;
    }

    public static void Destroy(GameObject targetGo) => Object.Destroy(targetGo);

    internal static void Join(string prefab, Vector3 position)
    {
        Room joined = _rooms.FirstOrDefault(r => r.IsOpen);
        if (joined == null) _rooms.Add(joined = new Room());
        joined.Players.Add(Remote);
        joined.RemoteObjects.Add((prefab, position));
        if (joined != _room) return;
        Spawn(prefab, position, Remote);
        Callback("OnPhotonPlayerConnected", Remote);
    }

    internal static void Leave()
    {
        Room left = _rooms.FirstOrDefault(r => r.Players.Contains(Remote));
        if (left == null) return;
        left.Players.Remove(Remote);
        left.RemoteObjects.Clear();
        if (left.Players.Count == 0) _rooms.Remove(left);
        if (left != _room) return;
        foreach (PhotonView view in Object.FindObjectsOfType<PhotonView>().Where(v => v.Owner == Remote)) Object.Destroy(view.gameObject);
        Callback("OnPhotonPlayerDisconnected", Remote);
    }

    static void Dispatch()
    {
        var callbacks = _callbacks.ToList();
        _callbacks.Clear();
        foreach (var (method, arg) in callbacks)
            foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
                go.SendMessage(method, arg);
        if (_room == null) return;

        var messages = RemoteMessages.ToList();
        RemoteMessages.Clear();
        foreach (object[] message in messages)
            foreach (PhotonView view in Object.FindObjectsOfType<PhotonView>().Where(v => v.Owner == Remote))
                view.Serialize(new PhotonStream(false, message));

        if (Time.time < _nextSend) return;
        _nextSend = Time.time + 0.1f;
        foreach (PhotonView view in Object.FindObjectsOfType<PhotonView>().Where(v => v.isMine))
        {
            var stream = new PhotonStream(true, new object[0]);
            view.Serialize(stream);
            view.LastSent = stream.Values.ToArray();
        }
    }
}

// The other player's client, driven by the host.
public static class RemotePlayer
{
    // Joins the open room, creating it as master when there is none, and instantiates the prefab as its own.
    public static void Join(string prefab, Vector3 position) => PhotonNetwork.Join(prefab, position);
    // One message for its views, read as OnPhotonSerializeView reads.
    public static void Send(params object[] values) => PhotonNetwork.RemoteMessages.Add(values);
    public static void Leave() => PhotonNetwork.Leave();
}
