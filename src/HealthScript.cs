/*
 * Tracks an object's health, spawns a hit or explosion effect on each hit and scales a child
 * HealthContainer bar to the fraction of health left.
 */
using UnityEngine;

public class HealthScript : MonoBehaviour
{
    public GameObject Explosion;
    public GameObject OnHit;

    private float _maxHealth = 100;

    [SerializeField] 
    private float _health = 100;

    public float Health
    {
        get { return _health; }
    }
    // Use this for initialization
    void Start () {
        // The value set in the inspector becomes the maximum, so the bar shows health relative to
        // the starting amount.
        _maxHealth = _health;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void TakeDamage(float hitPoints)
    {
        _health -= hitPoints;
        SetHealth(_health);
        // For example, 30 of 100 left scales the bar to 0.3, and negative health is clamped to 0.
        GetComponentInChildren<HealthContainer>().SetHealth(Mathf.Max(_health / _maxHealth, 0));
    }

    public void SetHealth(float currentHealth)
    {
        if (currentHealth <= 0)
        {
            Instantiate(Explosion, this.transform.position, Quaternion.identity);
            // The object is removed one second later, after the explosion has been spawned.
            Destroy(this.gameObject, 1);
        }
        else
        {
            Instantiate(OnHit, this.transform.position, Quaternion.identity);
        }
    }
    
}
