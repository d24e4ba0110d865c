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
        // Both player tags act on PlayerManager.Instance.Player, the local player, whichever of
        // the two collided.
        if (collider.gameObject.tag == "EnemyPlayer" || collider.gameObject.tag == "LocalPlayer")
        {
            // Pick a random weapon
            int RandomWeaponIndex = UnityEngine.Random.Range(0, PickableWeapon.Length);
            // Range with int arguments excludes the upper bound, so every index is valid. An empty
            // PickableWeapon makes this lookup throw.
            WeaponDrag weaponToInstantiate = PickableWeapon[RandomWeaponIndex];
            Debug.Log(PlayerManager.Instance.Player.GetComponentInChildren<Weapon>().Ammunition.name);
            // This assigns to the prefab itself, so later copies of the same prefab keep this
            // ammunition too.
            weaponToInstantiate.GetComponent<Weapon>().Ammunition = PlayerManager.Instance.Player.GetComponentInChildren<Weapon>().Ammunition;
            WeaponDrag instantiatedWeapon = Instantiate(weaponToInstantiate, PlayerManager.Instance.Player.transform.position, Quaternion.identity);
            // The old weapon is destroyed first, then PlayerWeapon is repointed to the new
            // instance and parented to the player.
            Destroy(PlayerManager.Instance.Player.GetComponent<PlayerMovement>().PlayerWeapon.gameObject);
            Debug.Log(weaponToInstantiate.GetComponent<Weapon>().Ammunition.name);
            PlayerManager.Instance.Player.GetComponent<PlayerMovement>().PlayerWeapon = instantiatedWeapon.transform;
            instantiatedWeapon.transform.SetParent(PlayerManager.Instance.Player.transform);
            Destroy(gameObject);
        } else if (collider.gameObject.tag == "Enemy")
        {
            // Bot branch: the same swap, but using the colliding bot's own BotBehaviour.Weapon.
            int RandomWeaponIndex = UnityEngine.Random.Range(0, PickableWeapon.Length);
            WeaponDrag weaponToInstantiate = PickableWeapon[RandomWeaponIndex];
            weaponToInstantiate.GetComponent<Weapon>().Ammunition = collider.gameObject.GetComponent<BotBehaviour>().Weapon.GetComponent<Weapon>().Ammunition;
            // This triples the speed stored on the prefab, so repeated bot pickups of one prefab
            // compound it, e.g. 10, 30, 90.
            weaponToInstantiate.GetComponent<Weapon>().BulletSpeed = weaponToInstantiate.GetComponent<Weapon>().BulletSpeed * 3;
            WeaponDrag instantiatedWeapon = Instantiate(weaponToInstantiate, collider.gameObject.transform.position, Quaternion.identity);
            Destroy(collider.gameObject.GetComponent<BotBehaviour>().Weapon.gameObject);
            collider.gameObject.GetComponent<BotBehaviour>().Weapon = instantiatedWeapon.gameObject;
            instantiatedWeapon.transform.SetParent(collider.gameObject.transform);
            Destroy(gameObject);
        }
        
    }
}
