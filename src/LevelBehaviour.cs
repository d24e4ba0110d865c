/*
 * Runs a level's turn loop by stepping through TurnSequence and writing each step into
 * GameManager.Instance.CurrentState. Timed turns count down every frame and move on at zero, while
 * waiting steps move on once no object tagged Projectiles remains. Entering a player turn starts
 * its countdown, zooms the player camera out and shows the aim line, and entering an enemy turn
 * hides the line and zooms back. After the state logic, each frame checks for a defeated player
 * and for no enemies left, and it refreshes the turn timer shown by GameUIManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelBehaviour : MonoBehaviour {
	public float PlayerTurnInSeconds = 10;
	public float EnemyTurnInSeconds = 10;
	/// <summary>
	/// The default order alternates player and enemy turns, each followed by a wait for projectiles
	/// to clear.
	/// </summary>
	public GameManager.TurnState[] TurnSequence = new[]
		{GameManager.TurnState.PLAYER_TURN, GameManager.TurnState.WAITING_FOR_PROJECTILES, GameManager.TurnState.ENEMY_TURN, GameManager.TurnState.WAITING_FOR_PROJECTILES};

	[SerializeField]
	private float _playerTurnDepth = 15;
	
	private float _currentTurnCountdown;
	private GameManager.TurnState _previousState;
	private int _currentTurnSequence;

	private float _defaultCameraDepth;
	public float CurrentTurnCountdown
	{
		get { return _currentTurnCountdown; }
	}

	// Use this for initialization
	void Start ()
	{
		// Starting at -1 makes the first NextState choose index 0.
		_currentTurnSequence = -1;
		NextState();
		
		// OnLevelLoaded then sets the state to PLAYER_TURN, whatever TurnSequence[0] holds, while
		// the index stays at 0.
		GameManager.Instance.OnLevelLoaded();
	}
	
	// Update is called once per frame
	void Update () {
		// Game controller handles turns and counts down until enemy
		if (PlayerManager.Instance.Player == null) {
			// All turn logic pauses while PlayerManager has no player.
			return;
		}
		// Check game mode
		switch (GameManager.Instance.CurrentState) {
			case GameManager.TurnState.ENEMY_TURN:
				DoEnemyTurnLoop();
				break;
			case GameManager.TurnState.PLAYER_TURN:
				DoPlayerTurnLoop();
				break;
			case GameManager.TurnState.WAITING_FOR_PROJECTILES:
				DoWaitingForProjectilesLoop();
				break;
		}
		
		GameEndCheck();
		LevelEndCheck();
		
		GameUIManager.Instance.UpdateTime(_currentTurnCountdown);
		
		_previousState = GameManager.Instance.CurrentState;

	}

	private void GameEndCheck() {
		var ps = GameObject.FindGameObjectsWithTag("PlayerTB");
		foreach (var p in ps) {
			if (p.GetComponent<HealthScript>().Health <= 0) {
				GameManager.Instance.GameEnd();
			}
		}
	}

	private void NextState() {
		// With four entries, index 3 wraps back to 0.
		if (_currentTurnSequence + 1 >= TurnSequence.Length) {
			_currentTurnSequence = 0;
		} else {
			_currentTurnSequence ++;	
		}
		
		GameManager.Instance.CurrentState = TurnSequence[_currentTurnSequence];
		// Waiting states need no setup and are handled each frame by DoWaitingForProjectilesLoop.
		switch (GameManager.Instance.CurrentState) {
			case GameManager.TurnState.ENEMY_TURN:
				InitEnemyTurn();
				break;
			case GameManager.TurnState.PLAYER_TURN:
				InitPlayerTurn();
				break;
		}
		
	}

	private void LevelEndCheck() {
		
		var enemies = GameObject.FindGameObjectsWithTag("EnemyTB");
		// When no object tagged EnemyTB is left, GameManager moves on to the next level.
		if (enemies.Length < 1) {
			GameManager.Instance.NextLevel();
		}
	}

	private void Countdown() {
		_currentTurnCountdown -= Time.deltaTime;
		
		// Any time below zero is dropped, because StartCountdown assigns a fresh value for the
		// next turn.
		if (CurrentTurnCountdown <= 0) {
			NextState();
		}
	}

	private void StartCountdown(float timeInSeconds) {
		 _currentTurnCountdown = timeInSeconds;
	}

	private void InitEnemyTurn() {
		PlayerManager.Instance.Player.GetComponentInChildren<LineRenderer>().enabled = false;
		StartCountdown(EnemyTurnInSeconds);
		GameUIManager.Instance.ShowEnemyState();
		ResetCamera();
	}

	/// <summary>
	/// Coroutine that eases the first Camera under the PlayerTB object toward newZoom. The first
	/// call uses t = 0, so nothing changes in that frame. Later steps close deltaTime * 2 of the
	/// remaining gap, about 3% per frame at 60 fps, and it recurses until the size is within 0.1.
	/// </summary>
	private IEnumerator ZoomCamera(float newZoom, float t = 0)
	{
		var camera = GameObject.FindGameObjectWithTag("PlayerTB").GetComponentInChildren<Camera>();
		if (Mathf.Abs(newZoom - camera.orthographicSize) > 0.1)
		{
			camera.orthographicSize = Mathf.Lerp(camera.orthographicSize, newZoom, t);
			t = Time.deltaTime * 2f;
			// Waiting for the end of the frame spreads the steps over frames, and yielding the
			// nested call makes this one wait until it finishes.
			yield return  new WaitForEndOfFrame();
			yield return ZoomCamera(newZoom, t);
		}
	}

	private void ResetCamera()
	{
		StartCoroutine(ZoomCamera(_defaultCameraDepth));
	}

	private void ZoomOutCamera()
	{
		// The current size is saved before zooming out, so ResetCamera in the enemy turn returns
		// to the size the camera had when the player turn began.
		_defaultCameraDepth = GameObject.FindGameObjectWithTag("PlayerTB").GetComponentInChildren<Camera>().orthographicSize;
		StartCoroutine(ZoomCamera(_playerTurnDepth));
	}
	
	private void InitPlayerTurn() {
		StartCountdown(PlayerTurnInSeconds);
		ZoomOutCamera();
		
		if (PlayerManager.Instance.Player != null)
		{
			PlayerManager.Instance.Player.GetComponentInChildren<LineRenderer>().enabled = true;
		}
		
		GameUIManager.Instance.ShowPlayerState();
	}

	private void DoEnemyTurnLoop() {
		Countdown();
	}
	
	private void DoPlayerTurnLoop() {
		Countdown();
	}

	private void DoWaitingForProjectilesLoop() {
		// Projectiles are found by tag every frame, and the waiting step ends on the first frame
		// that finds none.
		var currentProjectiles = GameObject.FindGameObjectsWithTag("Projectiles");
		
		// Switch state when waiting for projectiles is over
		if (currentProjectiles.Length == 0) {
			NextState();
		}
	}
}
