/*
 * Sets up an offline bot match by closing the current Photon room and spawning one enemy from the
 * prefab at the spawn point.
 */
using UnityEngine;

public class OfflinePlayBehaviour : MonoBehaviour {


    [SerializeField] private GameObject _enemyPrefab;
    [SerializeField] private Transform _enemySpawnPosition;
    private GameObject _enemy;

    // Use this for initialization
    void Start() {
        // Closing the room keeps other players from joining it while the bot match runs.
        PhotonNetwork.room.IsOpen = false;
        Debug.Log("Spawned Bot");
        _enemy = Instantiate(_enemyPrefab, _enemySpawnPosition.position, Quaternion.identity);
    }

    // Update is called once per frame
    void Update() {
        foreach (GameObject bot in GameObject.FindGameObjectsWithTag("Enemy")){

        }
    }
}
