/*
 * Syncs a networked player through Photon: the owner sends its animation speeds, latest shot,
 * game-over flag and health, and each remote copy replays them. Start retags every "Player" object
 * as "LocalPlayer" or "EnemyPlayer" according to PhotonView ownership. The receive path relies on
 * those tags to find the opponent.
 */
using UnityEngine;

public class PlayerNetwork : Photon.MonoBehaviour {

    public GameObject GameWonObject;

    private Animator _animator;
    private Weapon _localPlayerWeapon;

    // Use this for initialization
    void Start () {
        _animator = GetComponent<Animator>();
        _localPlayerWeapon = GetComponentInChildren<Weapon>();

        foreach (GameObject player in GameObject.FindGameObjectsWithTag("Player"))
        {
            if (player.GetComponent<PhotonView>().isMine) {
                player.tag = "LocalPlayer"; 
            } else {
                player.tag = "EnemyPlayer";
            }
        }
	}
	
	// Update is called once per frame
	void Update () {
	}

    public Vector2 _directionOfShot;

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
        // Reads must match these five writes in order and type: float, float, Vector2, bool,
        // float.
        if (stream.isWriting) {
            //We are owner of this player and writing message to people
            stream.SendNext(_animator.GetFloat("Speed"));
            stream.SendNext(_animator.GetFloat("vSpeed"));

            stream.SendNext(_localPlayerWeapon.DirectionVectorProjectile);
            // Clearing the direction after sending means each shot goes out once, and zero is read
            // on the other side as no shot.
            _localPlayerWeapon.DirectionVectorProjectile = Vector2.zero;
            stream.SendNext(gameObject.GetComponent<PlayerMovement>().GameOver);
            stream.SendNext(gameObject.GetComponent<PlayerMovement>().PlayerHealth);
        } else {
            //We are reading from other player
            if (_animator != null) {
                _animator.SetFloat("Speed", (float)stream.ReceiveNext()); // How fast player is running / walking
                _animator.SetFloat("vSpeed", (float)stream.ReceiveNext()); // How fast player is falling
                this._directionOfShot = (Vector2)stream.ReceiveNext();
                CheckShotEnemy(this._directionOfShot);
                bool isPlayerDead = (bool)stream.ReceiveNext();
                // This is the sender's GameOver flag; when it is set, the local player is marked
                // over too and the game ends.
                if (isPlayerDead)
                {
                    PlayerManager.Instance.Player.GetComponent<PlayerMovement>().GameOver = true;
                    Debug.Log("Other player died, instancing EndGame");
                    GameControl.Instance.EndGame();    
                }
                ChangeHealth((float)stream.ReceiveNext()); // Their own health
            }
        }
    }
    private void ChangeHealth(float newEnemyHealth)
    {
        // Takes the first "EnemyPlayer" object, so it assumes there is a single opponent.
        GameObject.FindGameObjectWithTag("EnemyPlayer").GetComponentInChildren<HealthScript>().SetHealth(newEnemyHealth);
    }

    private void CheckShotEnemy(Vector2 directionOfShot)
    {
        if (directionOfShot != Vector2.zero)
        {
            GameObject.FindGameObjectWithTag("EnemyPlayer").GetComponentInChildren<Weapon>().Shoot(directionOfShot, false);
        }
    }

   
}
