using UnityEngine;

/// <summary>
/// Fires Ammunition from the weapon's position, at most once per _reloadTime seconds.
/// </summary>
public class Weapon : MonoBehaviour {

    public float BulletSpeed = 10;
    public Transform Ammunition;
    public Vector2 DirectionVectorProjectile;
    [SerializeField] private float _reloadTime = 1;
    private float _nextShotTime;

    /// <summary>
    /// With atPosition the vector is a world position, and the shot flies towards it.
    /// </summary>
    public void Shoot(Vector2 direction, bool atPosition)
    {
        if (Time.time < _nextShotTime)
        {
            return;
        }
        _nextShotTime = Time.time + _reloadTime;

        if (atPosition)
        {
            direction = (direction - (Vector2)transform.position).normalized;
        }
        Transform projectile = Instantiate(Ammunition, transform.position, Quaternion.identity);
        projectile.GetComponent<Rigidbody2D>().velocity = direction * BulletSpeed;
        // Read and cleared by PlayerNetwork, which replays the shot on the other client.
        DirectionVectorProjectile = direction;
    }
}
