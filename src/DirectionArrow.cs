/*
 * While the left mouse button is held, swings the object's z rotation back and forth between
 * _minRotation and _maxRotation at _speed degrees per second. The current angle lives in
 * _vectorRotation, which others can read and set. Direction exposes the swing sense as 1 for
 * decreasing and -1 for increasing.
 */
using UnityEngine;

public class DirectionArrow : MonoBehaviour {

    private Quaternion _initialRotation;
    [SerializeField] float _maxRotation;
    [SerializeField] float _minRotation = -90;
    [SerializeField] float _speed = 1.0f;
    [SerializeField] bool _direction = true;
    private Vector3 _vectorRotation;
    private GameObject _collider;
    private RaycastHit2D _hit;


    public float Direction
    {
        get { return _direction ? 1 : -1; }
        // Only exactly 1 sets decreasing; any other value, 0 included, sets increasing.
        set { _direction = value == 1; }
    }

    public Vector3 VectorRotation
    {
        get { return _vectorRotation; }
        set { _vectorRotation = value; }
    }

    // Use this for initialization
    void Start () {
        _initialRotation = transform.rotation;
        // eulerAngles reports 0 to 360, so above 180 reads as negative: a start of -90 stays -90.
        _vectorRotation = _initialRotation.eulerAngles;
        if (_vectorRotation.z > 180)
        {
            _vectorRotation.z -= 360;
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (Input.GetMouseButton(0))
        {
            HoldingOnArea();
        }
	}


    // Only used for suggestions and debugs
    bool ValidArea()
    {

        // Casts from the mouse through the camera under the current player. It returns true only
        // when the hit collider is on the "Player" layer.
        Ray ray = PlayerManager.Instance.Player.GetComponentInChildren<Camera>().ScreenPointToRay(Input.mousePosition);
        _hit = Physics2D.Raycast(ray.origin, ray.direction, Mathf.Infinity);



        if (_hit)
        {
            Debug.DrawLine(ray.origin, _hit.point);
            if (UnityEngine.LayerMask.LayerToName(_hit.collider.gameObject.layer) == "Player")
            {
                return true;
            }
            return false;
        }
        return false;
    }

    void HoldingOnArea()
    {
        // The reversal is checked before the step, so the angle can pass a bound by one frame's
        // step before turning back.
        if (_vectorRotation.z < _minRotation)
        {
            _direction = false;
        } else if (_vectorRotation.z > _maxRotation)
        {
            _direction = true;
        }
        if (_direction)
        {
            _vectorRotation = _vectorRotation + new Vector3(0, 0, -_speed * Time.deltaTime);
        } else
        {
            _vectorRotation = _vectorRotation + new Vector3(0, 0, _speed * Time.deltaTime);
        }
        transform.rotation = Quaternion.Euler(_vectorRotation);
    }

    
}
