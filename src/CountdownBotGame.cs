/*
 * Shows a countdown in whole seconds from 16 in the attached Text, rounding up and never showing
 * less than 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountdownBotGame : MonoBehaviour {
	private Text _text;
	private float _time = 16f;

	void Start ()
	{
		_text = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
		
		_text.text = string.Empty + Mathf.Max(0, Mathf.Ceil(_time));
		_time -= Time.deltaTime;
	}
}
