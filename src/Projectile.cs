/*
 * On its first contact it deals Damage to what it hit, through a HealthScript on the target or its
 * children and the health fields of a bot, turn-based bot or player, adds the damage to the score
 * for EnemyTB targets, and destroys itself.
 */
using UnityEngine;

public class Projectile : MonoBehaviour {

    public float Damage = 10;

    void OnCollisionEnter2D(Collision2D collision)
    {
        GameObject target = collision.gameObject;
        HealthScript health = target.GetComponentInChildren<HealthScript>();
        if (health != null)
        {
            health.TakeDamage(Damage);
        }

        BotBehaviour bot = target.GetComponent<BotBehaviour>();
        if (bot != null)
        {
            bot.BotHealth -= Damage;
        }
        BotTurnBasedBehaviour turnBasedBot = target.GetComponent<BotTurnBasedBehaviour>();
        if (turnBasedBot != null)
        {
            turnBasedBot.BotHealth -= Damage;
        }
        PlayerMovement player = target.GetComponent<PlayerMovement>();
        if (player != null)
        {
            player.PlayerHealth -= Damage;
        }

        if (target.tag == "EnemyTB")
        {
            GameManager.Instance.IncreaseScoreBy((int)Damage);
        }
        Destroy(gameObject);
    }
}
