using UnityEngine;
using UnityEngine.UI;

public class HealthContainer : MonoBehaviour {
	private Text _text;
	
	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Scales x only, so 1 is full width and 0.5 is half width, while y and z keep their values.
	/// </summary>
	public void SetHealth(float healthNormalized) {
		var local = transform.localScale;
		transform.localScale = new Vector3(healthNormalized, local.y, local.z);
	}
}
