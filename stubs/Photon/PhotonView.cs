// Stand-in for Photon PUN's PhotonView, Photon.MonoBehaviour, PhotonStream, PhotonMessageInfo and its
// InputToEvent utility script. Only the members that the game and its host call.
using System.Collections.Generic;
using UnityEngine;

public class PhotonView : Component
{
    // null for a scene object, which the master client owns.
    internal PhotonPlayer Owner;
    // What OnPhotonSerializeView last wrote here, for the host to show.
    public object[] LastSent;

    public bool isMine => Owner == null ? PhotonNetwork.isMasterClient : Owner == PhotonNetwork.Local;

    internal void Serialize(PhotonStream stream)
    {
        foreach (UnityEngine.MonoBehaviour m in gameObject.Components.FindAll(c => c is UnityEngine.MonoBehaviour))
            Engine.Call(m, "OnPhotonSerializeView", stream, new PhotonMessageInfo());
    }
}

public class PhotonStream
{
    internal readonly List<object> Values;
    int _read;

    internal PhotonStream(bool writing, object[] values)
    {
        isWriting = writing;
        Values = new List<object>(values);
    }

    public bool isWriting { get; }
    public void SendNext(object obj) => Values.Add(obj);
    public object ReceiveNext() => Values[_read++];
}

public struct PhotonMessageInfo { }

public class InputToEvent : UnityEngine.MonoBehaviour
{
    private Vector2 _pressPosition;

    public bool Dragging { get; private set; }
    public Vector2 DragVector { get; private set; }

    // A press and release without a drag sends OnClick to the object under the mouse.
    void Update()
    {
        Vector2 mouse = Input.mousePosition;
        if (Input.GetMouseButtonDown(0))
        {
            _pressPosition = mouse;
        }
        if (Input.GetMouseButton(0))
        {
            DragVector = mouse - _pressPosition;
            Dragging = Dragging || DragVector.magnitude > 5;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenPointToRay(mouse).origin, Vector2.zero);
            if (!Dragging && hit) hit.collider.gameObject.SendMessage("OnClick");
            Dragging = false;
        }
    }
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();
    }
}
