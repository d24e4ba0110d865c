using UnityEngine;

public class Demo2DJumpAndRun : MonoBehaviour
{
	private void OnJoinedRoom()
	{
		// Only the master client spawns, so each room gets one set of boxes.
		if (!PhotonNetwork.isMasterClient)
		{
			return;
		}
		
		// create some boxes which we can push around
		PhotonNetwork.InstantiateSceneObject("Physics Box", new Vector3(-4.5f, 5.5f, 0), Quaternion.identity, 0, null);		// not owned
		PhotonNetwork.InstantiateSceneObject("Physics Box", new Vector3(-4.5f, 4.5f, 0), Quaternion.identity, 0, null);		// not owned
		PhotonNetwork.InstantiateSceneObject("Physics Box", new Vector3(-4.5f, 3.5f, 0), Quaternion.identity, 0, null);		// not owned
		PhotonNetwork.InstantiateSceneObject("Physics Box", new Vector3(4.5f, 5.5f, 0), Quaternion.identity, 0, null);		// not owned
		PhotonNetwork.InstantiateSceneObject("Physics Box", new Vector3(4.5f, 4.5f, 0), Quaternion.identity, 0, null);		// not owned
		PhotonNetwork.InstantiateSceneObject("Physics Box", new Vector3(4.5f, 3.5f, 0), Quaternion.identity, 0, null);		// not owned
	}
}
