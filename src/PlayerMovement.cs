using UnityEngine;

public class PlayerMovement : MonoBehaviour {

    public float PlayerHealth = 100;
    public bool GameOver;
    public Transform PlayerWeapon;
    [SerializeField] private float _speed = 5;
    private Animator _animator;
    private Rigidbody2D _rigidbody;

    // Use this for initialization
    void Start () {
        _animator = GetComponent<Animator>();
        _rigidbody = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update () {
        float horizontal = Input.GetAxis("Horizontal");
        transform.position += new Vector3(horizontal * _speed * Time.deltaTime, 0);
        // PlayerNetwork sends both values to the other player.
        _animator.SetFloat("Speed", Mathf.Abs(horizontal));
        _animator.SetFloat("vSpeed", _rigidbody.velocity.y);

        if (PlayerHealth <= 0 && !GameOver)
        {
            GameOver = true;
            GameControl.Instance.EndGame();
        }
    }
}
