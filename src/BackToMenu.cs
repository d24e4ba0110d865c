using UnityEngine;

public class BackToMenu : MonoBehaviour {

    [SerializeField] Transform _gameOverTexture; //Set in Inspector
    [SerializeField] Transform _gameWonTexture; //Set in Inspector
    public float Timer = 10;

    // Use this for initialization
    void Start () {
		// Chooses the result screen from the local player's health: zero or below shows the loss
		// screen, anything else the win screen.
		if (PlayerManager.Instance.Player.GetComponent<PlayerMovement>().PlayerHealth <= 0) {
            _gameOverTexture.gameObject.SetActive(true);
        } else
        {
            _gameWonTexture.gameObject.SetActive(true);
        }
	}
	
	// Update is called once per frame
	void Update () {
        // After Timer seconds (10 by default) it disconnects from Photon and loads Menu.
        Timer = Timer - Time.deltaTime;
		if (Timer < 0)
        {
            PhotonNetwork.Disconnect();
            UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
        }
	}
}
