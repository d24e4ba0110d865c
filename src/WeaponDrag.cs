using UnityEngine;

/// <summary>
/// Aims the local player's weapon by dragging: pulling back shows the arc, releasing shoots.
/// </summary>
[RequireComponent(typeof(Weapon))]
public class WeaponDrag : MonoBehaviour {

    [SerializeField] private float _factor = -0.005f;
    private Weapon _weapon;
    private Vector2 _aim;

    // Use this for initialization
    void Start () {
        _weapon = GetComponent<Weapon>();
    }

    // Update is called once per frame
    void Update () {
        GameObject player = PlayerManager.Instance == null ? null : PlayerManager.Instance.Player;
        if (player == null || transform.parent != player.transform)
        {
            return;
        }
        // Online there is no GameManager; single player aims only in the player's turn.
        if (GameManager.Instance != null && GameManager.Instance.CurrentState != GameManager.TurnState.PLAYER_TURN)
        {
            return;
        }

        InputToEvent inputToEvent = Camera.main.GetComponent<InputToEvent>();
        RenderPath path = player.GetComponentInChildren<RenderPath>();
        if (inputToEvent.Dragging)
        {
            _aim = inputToEvent.DragVector * _factor;
            path.InitialVelocity = _aim * _weapon.BulletSpeed;
        }
        else if (_aim != Vector2.zero)
        {
            _weapon.Shoot(_aim, false);
            _aim = Vector2.zero;
            path.InitialVelocity = Vector2.zero;
        }
    }
}
