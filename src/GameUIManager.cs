/*
 * Singleton that shows the score, the remaining turn time and which of two turn panels is active.
 * GameManager and LevelBehaviour reach it through Instance. Only the first instance registers and
 * survives scene loads, and any later one destroys its own component.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameUIManager : MonoBehaviour
{
	[SerializeField] 
	private Text _scoreFloatTxt;
	[SerializeField] 
	private Text _turnTime;
	[SerializeField]
	private Transform _enemyTurnCanvasState;
	[SerializeField] 
	private Transform _playerTurnCanvasState;

	public static GameUIManager Instance;
	
	// Use this for initialization
	void Start ()
	{
		if (Instance != null)
		{
			Destroy(this);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(this);
	}

	public void UpdateTime(float time)
	{
		// Time is rounded up, so 0.2 seconds left shows as 1.
		_turnTime.text = Mathf.Ceil(time).ToString();
	}

	public void ShowPlayerState()
	{
		_playerTurnCanvasState.gameObject.SetActive(true);
		_enemyTurnCanvasState.gameObject.SetActive(false);
	}
	
	public void ShowEnemyState()
	{
		_playerTurnCanvasState.gameObject.SetActive(false);
		_enemyTurnCanvasState.gameObject.SetActive(true);
	}

	public void UpdateScore()
	{
		_scoreFloatTxt.text = GameManager.Instance.Score.ToString();
	}

	// Update is called once per frame
	void Update ()
	{
		
	}
}
