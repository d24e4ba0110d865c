using System;
using UnityEngine;

/// <summary>
/// Crate that falls into the level. On contact it swaps the colliding fighter's weapon for a random
/// entry of PickableWeapon, then removes itself.
/// </summary>
public class PickupScript : MonoBehaviour {

    public WeaponDrag[] PickableWeapon;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnCollisionEnter2D(Collision2D collision) {
        // Both player tags act on the player that collided.
        if (collision.gameObject.tag == "EnemyPlayer" || collision.gameObject.tag == "LocalPlayer")
        {
            // Pick a random weapon
            int RandomWeaponIndex = UnityEngine.Random.Range(0, PickableWeapon.Length);
            // Range with int arguments excludes the upper bound, so every index is valid. An empty
            // PickableWeapon makes this lookup throw.
            WeaponDrag weaponToInstantiate = PickableWeapon[RandomWeaponIndex];
            Debug.Log(collision.gameObject.GetComponentInChildren<Weapon>().Ammunition.name);
            WeaponDrag instantiatedWeapon = Instantiate(weaponToInstantiate, collision.gameObject.transform.position, Quaternion.identity);
            // The copy keeps the player's ammunition; the prefab stays as it is.
            instantiatedWeapon.GetComponent<Weapon>().Ammunition = collision.gameObject.GetComponentInChildren<Weapon>().Ammunition;
            // The old weapon is destroyed first, then PlayerWeapon is repointed to the new
            // instance and parented to the player.
            Destroy(collision.gameObject.GetComponent<PlayerMovement>().PlayerWeapon.gameObject);
            Debug.Log(instantiatedWeapon.GetComponent<Weapon>().Ammunition.name);
            collision.gameObject.GetComponent<PlayerMovement>().PlayerWeapon = instantiatedWeapon.transform;
            instantiatedWeapon.transform.SetParent(collision.gameObject.transform);
            Destroy(gameObject);
        } else if (collision.gameObject.tag == "Enemy")
        {
            // Bot branch: the same swap, but using the colliding bot's own BotBehaviour.Weapon.
            int RandomWeaponIndex = UnityEngine.Random.Range(0, PickableWeapon.Length);
            WeaponDrag weaponToInstantiate = PickableWeapon[RandomWeaponIndex];
            WeaponDrag instantiatedWeapon = Instantiate(weaponToInstantiate, collision.gameObject.transform.position, Quaternion.identity);
            instantiatedWeapon.GetComponent<Weapon>().Ammunition = collision.gameObject.GetComponent<BotBehaviour>().Weapon.GetComponent<Weapon>().Ammunition;
            // This triples the speed of the copy; the prefab keeps its own.
            instantiatedWeapon.GetComponent<Weapon>().BulletSpeed = instantiatedWeapon.GetComponent<Weapon>().BulletSpeed * 3;
            Destroy(collision.gameObject.GetComponent<BotBehaviour>().Weapon.gameObject);
            collision.gameObject.GetComponent<BotBehaviour>().Weapon = instantiatedWeapon.gameObject;
            instantiatedWeapon.transform.SetParent(collision.gameObject.transform);
            Destroy(gameObject);
        }
        
    }
}
