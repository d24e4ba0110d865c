using UnityEngine;


public class OnDoubleclickDestroy : Photon.MonoBehaviour
{
	// to detect two single clicks on the object, we have to store the timestamp of the first click
	private float timeOfLastClick;
	private const float ClickDeltaForDoubleclick = 0.2f;



	private void OnClick()
	{
		if (!this.photonView.isMine)
		{
			return;
		}
		
		// Only the owner gets here. A second click within 0.2 seconds destroys the object on all
		// clients, and a slower one restarts the timer.
		if (Time.time - timeOfLastClick < ClickDeltaForDoubleclick)
		{
			PhotonNetwork.Destroy(this.gameObject);
		}
		else
		{
			this.timeOfLastClick = Time.time;
		}
	}

}
