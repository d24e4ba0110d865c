/*
 * Moves a networked object that the local client owns while the main camera's InputToEvent reports
 * a drag. The first frame of a drag records the start position, later frames ease toward that
 * start offset by the drag, and letting go resets it.
 */
using UnityEngine;

/**
 * Allows a Photon View to be dragged / moved with the mouse.
 */
public class ClickAndDrag : Photon.MonoBehaviour
{
	private Vector3 camOnPress;
	private bool following = false;

	/// <summary>
	/// Subtracting the drag times this negative factor adds a tenth of the drag, and the drag's y
	/// maps to world z.
	/// </summary>
	private float factor = -0.1f;


	void Update () {

		if (!this.photonView.isMine) {
			return;
		}

		InputToEvent inputToEvent = Camera.main.GetComponent<InputToEvent>();
		if (inputToEvent==null) return;

		if (!following)
		{
			if (inputToEvent.Dragging)
			{
				camOnPress = transform.position;
				following = true;
			}
			else
			{
				return;
			}
		}
		else
		{
			if (inputToEvent.Dragging)
			{
				var lerp = camOnPress - new Vector3(inputToEvent.DragVector.x, 0, inputToEvent.DragVector.y)*factor;
				transform.position = Vector3.Lerp(transform.position, lerp, Time.deltaTime * 0.5f);
			}
			else
			{
				camOnPress = Vector3.zero;
				following = false;
			}
		}
	}
}
