/*
 * Persistent singleton holding the score, the current level number and the turn state that
 * LevelBehaviour and the bot read. Start keeps the first instance across scene loads and loads
 * Level1, while any later instance destroys its own component.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {
    [HideInInspector]
    public int Score;
    [HideInInspector]
    public static GameManager Instance;
    [SerializeField] 
    private int _levels = 5;
    [HideInInspector]
    public TurnState CurrentState;

    private List<string> _scenesInBuild;
    private int _currentLevel;
    public int CurrentLevel {
        get { return _currentLevel; }
    }

    public void ChangeLevel(int levelNumber) {
        SceneManager.LoadScene("Level" + levelNumber);
        _currentLevel = levelNumber;
    }

    public void IncreaseScoreBy(int amount) {
        Score += amount;
        // Needs GameUIManager.Instance to exist when the score changes.
        GameUIManager.Instance.UpdateScore();
    }

    public void NextLevel() {
        // With _levels = 5, finishing level 5 gives 5 < 6 and loads Victory, while level 4 moves
        // on to Level5.
        if (_levels < _currentLevel + 1) {
            SceneManager.LoadScene("Victory");
        } else {
            // The += updates _currentLevel before ChangeLevel stores that same number again.
            ChangeLevel(_currentLevel += 1);    
        }
        
    }

    void Start() {
        if (Instance != null) {
            Destroy(this);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(this);

        ChangeLevel(1);
    }

    public void OnLevelLoaded() {
        CurrentState = TurnState.PLAYER_TURN;
    }

    public void GameEnd() {
        SceneManager.LoadScene("GameOver");
    }

    void Update() {
    }

    [HideInInspector]
    public enum TurnState {
        NONE = 0,
        PLAYER_TURN, 
        ENEMY_TURN, 
        WAITING_FOR_PROJECTILES
    }
}
