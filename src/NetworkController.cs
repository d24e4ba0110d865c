/*
 * Runs a Photon quick match: Start connects, joining the lobby tries a random room, and a failed
 * random join creates a new room. On entering a room, the client spawns PlayerOne or PlayerTwo
 * according to the room's player count and enables that player's camera, arrow and movement. The
 * game starts on both sides when the count reaches two. A lone player who waits in "LobbyState"
 * longer than _maxWaitingTime gets a bot game instead, and an opponent who leaves sends the client
 * back to loading.
 */
using UnityEngine;

public class NetworkController : MonoBehaviour {

    [SerializeField] private Transform _spawnPositionOne;
    [SerializeField] private Transform _spawnPositionTwo;
    private float _timeSinceMatch;
    private int _players;

    [SerializeField] private float _maxWaitingTime = 30;

    //When QuickMatch is found
    void OnJoinedRoom() {
        // This does nothing unless one of GameControl's listed scene roots is named "LobbyState".
        GameControl.Instance.ChangeState("LobbyState");
        Debugger.Log("User connected: "+PhotonNetwork.playerList.Length);
        

        // The count includes this client, so 2 means someone was already waiting.
        if (PhotonNetwork.playerList.Length == 2)
        {//Then we are connecting as a second player
            PlayerManager.Instance.Player = PhotonNetwork.Instantiate("PlayerTwo", _spawnPositionTwo.position, Quaternion.identity, 0).gameObject;
            PlayerManager.Instance.PlayerIdx = 1;
        }
        else
        {//Then we are connecting as the first player
            PlayerManager.Instance.Player = PhotonNetwork.Instantiate("PlayerOne", _spawnPositionOne.position, Quaternion.identity, 0).gameObject;
            PlayerManager.Instance.PlayerIdx = 0;
        }

        PlayerManager.Instance.Player.GetComponentInChildren<Camera>().enabled = true;
        PlayerManager.Instance.Player.GetComponentInChildren<DirectionArrow>().gameObject.transform.localScale = Vector3.one;
        PlayerManager.Instance.Player.GetComponent<PlayerMovement>().enabled = true;

        // The joining player starts as index 1; the waiting player starts as index 0 in
        // OnPhotonPlayerConnected.
        if(PhotonNetwork.playerList.Length == 2)
        {
            _timeSinceMatch = 0;
            GameControl.Instance.StartGame(1);
        }
    }

    // Use this for initialization
    void Start () {
        PhotonNetwork.ConnectUsingSettings("1.0");
	}

    void OnJoinedLobby() {
        PhotonNetwork.JoinRandomRoom();
    }

    void OnPhotonRandomJoinFailed() {
        PhotonNetwork.CreateRoom(null);
    }
	
	// Update is called once per frame
	void Update () {
        // With the default of 30, a player alone in the lobby for over 30 seconds switches to the
        // bot game. Leaving the lobby state then resets the timer below.
        if (PhotonNetwork.playerList.Length == 1 && _timeSinceMatch > _maxWaitingTime)
        {
            GameControl.Instance.StartBotGame();
            PhotonNetwork.LeaveLobby();
        }

        if (GameControl.Instance.GetCurrentState() == "LobbyState")
        {
            _timeSinceMatch = _timeSinceMatch + Time.deltaTime;
        } else
        {
            _timeSinceMatch = 0;
        }
	}

    void OnPhotonPlayerConnected(PhotonPlayer player) {
        Debugger.Log("User connected: " + PhotonNetwork.playerList.Length);
        if (PhotonNetwork.playerList.Length == 2) {
            GameControl.Instance.StartGame(0);
        }
        _players = PhotonNetwork.playerList.Length;
    }

    void OnPhotonJoinRoomFailed()
    {
        Debugger.Log("Failed to join room, trying another...");
        PhotonNetwork.JoinRandomRoom();
    }

    void OnPhotonPlayerDisconnected(PhotonPlayer player)
    {
        Debugger.Log("Other player left, trying to find new game...");
        GameControl.Instance.ChangeState("LoadingState");
        PhotonNetwork.LeaveRoom();
    }
}
