/*
 * A wandering bot that turns to face its target, fires its weapon in a random up-left direction,
 * is destroyed once BotHealth is at or below zero, and steps along x toward a random point in
 * [_minX, _maxX]. It picks a new target when it gets close to the current one. Weapon is read
 * again each frame, so replacing it, as a pickup does, changes what fires. The trajectory helpers
 * only draw debug lines.
 */
using UnityEngine;

public class BotBehaviour : MonoBehaviour {

    [SerializeField] private float _speed = 5;
    public GameObject Weapon;
    public Transform Ammunition;
    [SerializeField] private float _minX;
    [SerializeField] private float _maxX;
    private Vector2 _wantedPosition;
    private bool _playerFacingRight;
    public float BotHealth = 100f;

    void Start()
    {
        GoToRandom();
        Flip(true);
    }

    private void GoToRandom()
    {
        _wantedPosition = new Vector2(Random.Range(_minX, _maxX), transform.position.y);
    }

    /// <summary>
    /// Sets the facing flag and mirrors the sprite by negating scale.x. Each call toggles the
    /// mirror whatever the argument, so it should only be called when the facing really changes, as
    /// Update does.
    /// </summary>
    public void Flip(bool rightDirection)
    {
        //rightDirection if board is asking to goto the right
        _playerFacingRight = rightDirection;
        Vector3 scale = transform.localScale;
        scale.x *= -1;
        transform.localScale = scale;
    }

    void MoveToRandomLocation()
    {
        //Move towards new location, ignore Y parameter
        transform.position = (Vector2.MoveTowards(transform.position, new Vector2(_wantedPosition.x, transform.position.y), _speed * Time.deltaTime));
        // The distance is 2D and uses the y stored when the target was picked, so it includes any
        // vertical drift since then.
        if (Vector2.Distance(transform.position, _wantedPosition) < 0.5)
        {
            GoToRandom();
        }
    }

    public Vector2 PlotTrajectoryAtTime(Vector2 start, Vector2 startVelocity, float time)
    {
        // Position under constant acceleration: with start (0,0), velocity (2,4), t=1 and gravity
        // (0,-9.81), the result is (2, -0.905).
        return start + startVelocity * time + Physics2D.gravity * time * time * 0.5f;
    }

    public void PlotTrajectory(Vector2 start, Vector2 startVelocity, float timestep, float maxTime)
    {
        var prev = start;

        for (int i = 1;; i++)
        {
            float t = timestep * i;
            if (t > maxTime)
                break;
            Vector2 pos = PlotTrajectoryAtTime(start, startVelocity, t);
            // The walk stops at the first segment that crosses any collider, or once t passes
            // maxTime.
            if (Physics2D.Linecast(prev, pos))
                break;
            Debug.DrawLine(prev, pos, Color.red);
            prev = pos;
        }
    }

    void KillPlayer(GameObject player)
    {

        //Find out the horizontal distance between target and start
        float dist = Vector3.Distance(this.transform.position, player.transform.position);

        //get the bullet velocity from the weapon
        float velocity = this.Weapon.GetComponent<Weapon>().BulletSpeed;

        //Formula: 0.5 * asin((-g * dist) / (v*v)), converted to degrees
        float angle = 0.5f * (Mathf.Asin(((-Physics.gravity.y) * dist) / (velocity * velocity)) * Mathf.Rad2Deg);
        // With g = 9.81, dist = 10 and speed = 20, the angle is 0.5 * asin(0.245), about 7.09°,
        // and the first child is turned to it.
        transform.GetChild(0).transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));

        float angleToRotate = angle;
        if (angleToRotate > 90)
        {
            angleToRotate = 360 - angleToRotate;
        } else if (angleToRotate < -90)
        {
            angleToRotate = 360 + (-angleToRotate);
        }
        if (angleToRotate > 90 || angleToRotate < -90)
        {
            Debug.Log("Dont shoot because this angle is a joke");
            return;
        }
        // For 7.09° the direction is about (-0.079, 1.079): to the left, and steeper as the angle
        // grows.
        this.Weapon.GetComponent<Weapon>().Shoot(new Vector2(-(angleToRotate / 90), 1 - -(angleToRotate / 90)), false);
        

    }
    // Update is called once per frame
    void Update () {
        if (transform.position.x > _wantedPosition.x && !_playerFacingRight)
        {
            Flip(true);
        }
        else if (transform.position.x < _wantedPosition.x && _playerFacingRight)
        {
            Flip(false);
        }

        // Both branches give a direction with |x| + y = 1: r=0.2 gives (-0.2, 0.8) and r=0.7 gives
        // (-0.3, 0.7), so x stays between -0.5 and -0.1.
        float randomAngleAbove = UnityEngine.Random.Range(.1f, .9f);
        if (randomAngleAbove < .5)
        {
            this.Weapon.GetComponent<Weapon>().Shoot(new Vector2(-randomAngleAbove, 1 - randomAngleAbove), false);
        } else
        {
            this.Weapon.GetComponent<Weapon>().Shoot(new Vector2(-(1 - randomAngleAbove), randomAngleAbove), false);
        }

        // Destroy takes effect at the end of the frame, so the move below still runs this frame.
        if (this.BotHealth <= 0)
        {
            Destroy(this.gameObject);
        }
        MoveToRandomLocation();
    }
}
