/*
 * Switches between scene roots, which are Transforms toggled active, and treats them as game
 * states, tracking the current one and the time spent in it. ChangeState by name searches only the
 * start, game and loading roots; the offline and end-game roots are reached through the Transform
 * overload. Starting a game places the local player at a spawn point. EndGame switches to the
 * end-game root one second later.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameControl : MonoBehaviour {

    private Transform _currentScene;
    public static GameControl Instance;

    [SerializeField] private Transform _spawnpointOne;
    [SerializeField] private Transform _spawnpointTwo;
    [SerializeField] private Transform _startScene;
    [SerializeField] private Transform _gameScene;
    [SerializeField] private Transform _offlineGameScene;
    [SerializeField] private Transform _loadingScene;
    [SerializeField] private Transform _endGameState;

    private float _timeInNewScene = 0;
    private bool _gameEnded;
    private Transform[] _scenes;

    // Use this for initialization
    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Instance = this;
        // The loading root is taken as the active one at start, so the first ChangeState hides it.
        _currentScene = _loadingScene;

        _scenes = new Transform[] {
            _startScene,
            _gameScene,
            _loadingScene
        };
    }


    // Update is called once per frame
    void Update()
    {
        // An offline match ends once no "Enemy" object is left and the state is more than 2
        // seconds old, so a bot that has not appeared yet does not end the match at once.
        if (_currentScene == _offlineGameScene && GameObject.FindGameObjectsWithTag("Enemy").Length == 0 && this._timeInNewScene > 2)
        {
            EndGame();
        }
        this._timeInNewScene = this._timeInNewScene + Time.deltaTime;
    }

    public string GetCurrentState()
    {
        return _currentScene.name;
    }

    public void ChangeState(string newScene)
    {
        // A name that matches none of these roots leaves the state unchanged.
        foreach (Transform sc in _scenes)
        {
            if (sc.gameObject.name == newScene)
            {
                ChangeState(sc);
                return;
            }
        }
    }

    public void ChangeState(Transform newScene)
    {
        this._timeInNewScene = 0;
        _currentScene.gameObject.SetActive(false);
        newScene.gameObject.SetActive(true);
        _currentScene = newScene;
    }

    private System.Collections.IEnumerator EndTheGameForReal()
    {
        yield return new WaitForSeconds(1);
        ChangeState(_endGameState);
    }

    // Used to finish the game as the player loses or wins
    // Only the first call counts: Update and PlayerNetwork call it again every frame or message.
    public void EndGame()
    {
        if (_gameEnded)
        {
            return;
        }
        _gameEnded = true;
        StartCoroutine(EndTheGameForReal());
    }

    public void StartGame(int playerIdx)
    {
        ChangeState(_gameScene);
        // Index 0 goes to spawn one; any other value goes to spawn two.
        PlayerManager.Instance.Player.transform.position = (playerIdx == 0) ? _spawnpointOne.position : _spawnpointTwo.position;
    }

    public void StartBotGame()
    {
        ChangeState(_offlineGameScene);
        PlayerManager.Instance.Player.transform.position = _spawnpointOne.position;
    }
}
