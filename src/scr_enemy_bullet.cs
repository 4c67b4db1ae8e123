/*
 * Damages the player on trigger contact, using the same two-second cooldown, knock-up and
 * reload-below-zero rule as enemy contact. It destroys itself on every trigger contact, not only
 * the player's. Type 1 aims at the player when it spawns.
 */
using UnityEngine;

public class scr_enemy_bullet : MonoBehaviour
{
    public int damage;
    public int type;

    public scr_enemy_bullet() {
        this.damage = 20;
    }

    public void Start() {
        if (this.type == 1)
        {
            // The direction is normalized and then multiplied by 15, so speed is 15 at any
            // distance. Other types keep the velocity their spawner set.
            this.rigidbody2D.velocity = new Vector2((@global.pref_player.position.x - this.transform.position.x), (@global.pref_player.position.y - this.transform.position.y)).normalized * 15;
        }
    }

    public void OnTriggerEnter2D(Collider2D other) {
        if (other.gameObject.tag == "player")
        {
            if (@global.damage_time < (Time.time - 2))
            {
                // Hits of 20 bring life from 100 down to exactly 0 after five hits. Only the sixth
                // hit takes it below zero and reloads.
                @global.player_life -= this.damage;
                @global.lifebar.fillAmount = (@global.player_life / 100);
                Vector2 player_vel = @global.pref_player.rigidbody2D.velocity;
                player_vel.y = 15;
                player_vel.x = 0;
                @global.pref_player.rigidbody2D.velocity = player_vel;
                @global.damage_time = Time.time;
                if (@global.player_life < 0)
                {
                    Application.LoadLevel(Application.loadedLevel);
                }
            }
        }

        UnityEngine.Object.Destroy(this.gameObject);
    }
}
