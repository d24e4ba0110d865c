using UnityEngine;

public class PlayerSpawn : MonoBehaviour {

    [SerializeField] private GameObject _playerPrefab;

    // Use this for initialization
    void Start () {
        // Stores the spawned player as the shared reference that the other scripts read.
        PlayerManager.Instance.Player = Instantiate(_playerPrefab, transform.position, Quaternion.identity);

    }
	
	// Update is called once per frame
	void Update () {
	}
}
