using UnityEngine;

public class FollowPlayer : MonoBehaviour {

    private Camera _camera;

    // Use this for initialization
    void Start () {
        _camera = GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update () {
        // The player may not exist yet. The camera tracks only x and keeps its own y and z.
        if (PlayerManager.Instance == null || PlayerManager.Instance.Player == null)
            return;
        Vector3 CameraPosition = _camera.transform.position;
        CameraPosition.x = PlayerManager.Instance.Player.transform.position.x;
        _camera.transform.position = CameraPosition;
	}
}
