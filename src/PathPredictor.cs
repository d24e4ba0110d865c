/*
 * Previews a shot by spawning a fake projectile here with velocity ProjectileVelocity *
 * ProjectileSpeed * 3, making it kinematic so forces no longer act on it.
 */
using UnityEngine;

public class PathPredictor : MonoBehaviour {
    public float ProjectileSpeed;
    public Vector2 ProjectileVelocity;
    public GameObject fakeProjectilePrefab;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void Shoot()
    {
        var clone = Instantiate(fakeProjectilePrefab, transform.position, Quaternion.identity);
        clone.GetComponent<Rigidbody2D>().velocity = ProjectileVelocity*ProjectileSpeed*3;
        clone.GetComponent<Rigidbody2D>().isKinematic = true;
        // Each clone is removed two seconds after it is spawned.
        Destroy(clone, 2);
    }
}
