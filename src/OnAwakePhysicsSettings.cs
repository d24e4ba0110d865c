using UnityEngine;


/// <summary>
/// This component is useful when instantiating prefabs that have a rigidbody on them.
/// Because of an internal detail, those instances might move around for a frame when created,
/// so this component helps to set them to kinematic, if they aren't owned by the local player.
/// </summary>
[RequireComponent(typeof(PhotonView))]
public class OnAwakePhysicsSettings : Photon.MonoBehaviour
{
	public void Awake()
	{
		// Copies owned by another client are made kinematic so local physics does not move them
		// against the synced state.
		if (!photonView.isMine)
		{
			Rigidbody r3D = this.GetComponent<Rigidbody>();
			if (r3D != null)
			{
				// An object with both bodies only gets its 3D one changed.
				r3D.isKinematic = true;
				return;
			}

			// so we didn't find a Rigidbody, look for Rigidbody2D now:
			Rigidbody2D r2D = this.GetComponent<Rigidbody2D>();
			if (r2D != null)
			{
				r2D.isKinematic = true;
			}
		}
	}
}
