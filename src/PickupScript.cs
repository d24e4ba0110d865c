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

    void OnCollisionEnter2D(Collision2D collider) {
        // Both player tags act on the player that collided.
        if (collider.gameObject.tag == "EnemyPlayer" || collider.gameObject.tag == "LocalPlayer")
        {
            // Pick a random weapon
            int RandomWeaponIndex = UnityEngine.Random.Range(0, PickableWeapon.Length);
            // Range with int arguments excludes the upper bound, so every index is valid. An empty
            // PickableWeapon makes this lookup throw.
            WeaponDrag weaponToInstantiate = PickableWeapon[RandomWeaponIndex];
            Debug.Log(collider.gameObject.GetComponentInChildren<Weapon>().Ammunition.name);
            WeaponDrag instantiatedWeapon = Instantiate(weaponToInstantiate, collider.gameObject.transform.position, Quaternion.identity);
            // The copy keeps the player's ammunition; the prefab stays as it is.
            instantiatedWeapon.GetComponent<Weapon>().Ammunition = collider.gameObject.GetComponentInChildren<Weapon>().Ammunition;
            // The old weapon is destroyed first, then PlayerWeapon is repointed to the new
            // instance and parented to the player.
            Destroy(collider.gameObject.GetComponent<PlayerMovement>().PlayerWeapon.gameObject);
            Debug.Log(instantiatedWeapon.GetComponent<Weapon>().Ammunition.name);
            collider.gameObject.GetComponent<PlayerMovement>().PlayerWeapon = instantiatedWeapon.transform;
            instantiatedWeapon.transform.SetParent(collider.gameObject.transform);
            Destroy(gameObject);
        } else if (collider.gameObject.tag == "Enemy")
        {
            // Bot branch: the same swap, but using the colliding bot's own BotBehaviour.Weapon.
            int RandomWeaponIndex = UnityEngine.Random.Range(0, PickableWeapon.Length);
            WeaponDrag weaponToInstantiate = PickableWeapon[RandomWeaponIndex];
            WeaponDrag instantiatedWeapon = Instantiate(weaponToInstantiate, collider.gameObject.transform.position, Quaternion.identity);
            instantiatedWeapon.GetComponent<Weapon>().Ammunition = collider.gameObject.GetComponent<BotBehaviour>().Weapon.GetComponent<Weapon>().Ammunition;
            // This triples the speed of the copy; the prefab keeps its own.
            instantiatedWeapon.GetComponent<Weapon>().BulletSpeed = instantiatedWeapon.GetComponent<Weapon>().BulletSpeed * 3;
            Destroy(collider.gameObject.GetComponent<BotBehaviour>().Weapon.gameObject);
            collider.gameObject.GetComponent<BotBehaviour>().Weapon = instantiatedWeapon.gameObject;
            instantiatedWeapon.transform.SetParent(collider.gameObject.transform);
            Destroy(gameObject);
        }
        
    }
}
