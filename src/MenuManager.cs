using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour {

    public MenuManager()
    {
    }

	// Use this for initialization
	void Start () {
        // Keeps the menu object across scene loads.
        DontDestroyOnLoad(this);
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    //Start the online game
    public void OnClickFindMatch()
    {
        // Scene names must match scenes in the build settings.
        SceneManager.LoadScene("Main");
    }

    public void OnClickSinglePlayer()
    {
        SceneManager.LoadScene("SinglePlayer");
    }

    //Turn on Options
    public void OnClickOptions()
    {
        
    }
}
