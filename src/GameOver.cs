using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOver : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

    public void OnBackToMenuClick()
	{
		// This includes objects kept by DontDestroyOnLoad, so the menu starts without the old
		// managers.
		foreach (var go in FindObjectsOfType<GameObject>()) {
			Destroy(go);
		}
		SceneManager.LoadScene("Menu");
	}

    public void OnTryAgainClick()
	{
		// Reloads the current level scene.
		GameManager.Instance.ChangeLevel(GameManager.Instance.CurrentLevel);
	}
}
