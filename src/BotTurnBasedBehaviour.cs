/*
 * Drives an enemy that patrols sideways between random x targets and fires its weapon while the
 * shared turn state is the enemy turn. Each frame Update checks health, turns the sprite toward
 * the current target, fires if GameManager.Instance reports ENEMY_TURN, and then, when
 * MovementAllowed is set, steps toward the target and picks a new random x once close. A shot uses
 * either a direction built from a random value between _shootingAngleMin and _shootingAngleMax or
 * a random entry from ShootingPositions. It needs GameManager.Instance to be set, a SpriteRenderer
 * on the same object and a Weapon component on Weapon.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class BotTurnBasedBehaviour : MonoBehaviour {
    [SerializeField]
    private float _shootingAngleMin = 0.1f;
    [SerializeField]
    private float _shootingAngleMax = 0.9f;
    public GameObject Weapon;
    public Transform Ammunition;

    private Vector2 _wantedPosition;

    [SerializeField]
    private bool _playerFacingRight;
    [SerializeField]
    private float _speed = 5.0f;
    [SerializeField]
    private float _minX;
    [SerializeField]
    private float _maxX;

    [SerializeField]
    private Vector2 _shootingAngleVectorMin;
    [SerializeField]
    private Vector2 _shootingAngleVectorMax;

    public bool MovementAllowed = true;
    public float BotHealth = 100;
    public List<Vector2> ShootingPositions = new List<Vector2>();

    // Use this for initialization
    void Start() {
        Debug.Log(ShootingPositions.Count);
        // The first target is x = 0 at the bot's current height, so the bot walks toward the
        // centre before random patrolling starts.
        _wantedPosition = new Vector2(0, transform.position.y);
        Flip(_playerFacingRight);
    }

    private void GoToRandom() {
        // The float overload of Random.Range can return both _minX and _maxX, and y keeps the
        // current height, so targets differ only in x.
        _wantedPosition = new Vector2(UnityEngine.Random.Range(_minX, _maxX), transform.position.y);
    }

    public void Flip(bool rightDirection) {
        _playerFacingRight = rightDirection;
        if (rightDirection) {
            // flipX set to true draws the sprite mirrored, which this class counts as facing
            // right.
            GetComponent<SpriteRenderer>().flipX = true;
        } else {
            GetComponent<SpriteRenderer>().flipX = false;
        }
    }

    private void MoveToRandomLocation() {
        // The target's y is replaced by the current y, so the bot moves only along x, at most
        // _speed * deltaTime per frame, for example 5 * 0.02 = 0.1 units.
        transform.position = Vector2.MoveTowards(transform.position, new Vector2(_wantedPosition.x, transform.position.y), _speed * Time.deltaTime);
        // The distance is measured to the stored target, including the y saved when it was chosen;
        // within 0.5 units a new random target replaces it.
        if (Vector2.Distance(transform.position, _wantedPosition) < 0.5f) {
            GoToRandom();
        }
    }

    // Update is called once per frame
    void Update() {
        // At zero or less health the object is queued for destruction, and the rest of this Update
        // still runs in the same frame.
        if (BotHealth <= 0) {
            Destroy(gameObject);
        }
        
        // Face right direction
        if (transform.position.x > _wantedPosition.x && _playerFacingRight == true) {
            // Facing changes only when it disagrees with the side the target is on; an equal x
            // leaves it as it is.
            Flip(false);
        }else if (transform.position.x < _wantedPosition.x && _playerFacingRight == false) {
            Flip(true);// facing right
        }
        

        // Shooting happens every frame while the state stays ENEMY_TURN; the end of that state
        // comes from LevelBehaviour's countdown.
        if (GameManager.Instance.CurrentState == GameManager.TurnState.ENEMY_TURN) {
            if (ShootingPositions.Count < 1) {
                // if there is no shooting positions, choose random angle between shootingMin and Max
                var randomShootAngle = UnityEngine.Random.Range(_shootingAngleMin, _shootingAngleMax);
                // With a random value r, r below 0.5 gives (-r, 1-r) and otherwise (-(1-r), r), so
                // r = 0.3 gives (-0.3, 0.7) and r = 0.8 gives (-0.2, 0.8); every shot points left
                // and up, and the upward part is at least 0.5.
                if (randomShootAngle < 0.5) {
                    Weapon.GetComponent<Weapon>().Shoot(new Vector2(-randomShootAngle, 1-randomShootAngle), false);
                } else {
                    Weapon.GetComponent<Weapon>().Shoot(new Vector2(-(1-randomShootAngle), randomShootAngle), false);
                }
             } else {
                // The int overload of Random.Range excludes its maximum, so the index runs from 0
                // to Count-1.
                var shootingPosition = ShootingPositions[UnityEngine.Random.Range(0, ShootingPositions.Count)];
                Weapon.GetComponent<Weapon>().Shoot(shootingPosition, true);
            }
        }

        if (MovementAllowed) {
            MoveToRandomLocation();
        }
    }
}
