/*
 * Runs an enemy through phases in FixedUpdate. In phase 0, type 0 walks and type 1 turns toward
 * the player and shoots; phase 1 is being swallowed; phase 2 is after it is shot out or killed.
 * The player's layer-13 trigger starts phase 1 and stores this transform in swallow_enemy. When
 * this object's layer becomes 14, it moves to phase 2. While on layer 14 or 16, collisions knock
 * layer-12 enemies onto layer 14, so hits chain. On layer 12, trigger contact damages the player
 * through the shared global state.
 */
using UnityEngine;

public class scr_enemy1 : MonoBehaviour
{
    public int type;
    public float speed = 10;
    public int damage = 35;
    public bool face_left = true;
    public Transform gfx;
    public Transform hit;
    public Transform swallow_effect;
    public Rigidbody2D rigidb;
    public Animator animator;
    public ParticleSystem psyst;
    public Vector3 basescale;
    private float quote_time;
    private float quote_delay;
    public AudioClip[] idle_sounds;
    public AudioClip voice_fly;
    public AudioClip[] voice_hit;
    private int phase;
    private float phase_time;
    public Transform bullet;
    private float shoot_time;
    public Collider2D collider1;
    public Collider2D collider2;
    public Transform rock_parts;
    private float corpse_timer;

    public scr_enemy1() {
        this.idle_sounds = new AudioClip[2];
        this.voice_hit = new AudioClip[3];
    }

    public void Start() {
        // Phase 1 stretches the scale and phase 2 restores this saved value.
        this.basescale = this.transform.localScale;
        this.quote_time = Time.time;
        this.quote_delay = UnityEngine.Random.Range(4f, 10f);
        this.shoot_time = (Time.time + 1);
        // The enemy faces right when spawned left of the player. Throughout this script, a gfx
        // x-scale of -1 means facing right.
        if (@global.pref_player)
        {
            if (@global.pref_player.position.x > this.transform.position.x)
            {
                this.face_left = false;
                Vector3 scale = this.gfx.localScale;
                scale.x = -1;
                this.gfx.localScale = scale;
            }
        }
    }

    public void FixedUpdate() {
        if (this.phase == 0)
        {
            // An enemy hit while walking or shooting goes straight to phase 2. It swaps collider1
            // for collider2 and starts the one-second corpse timer.
            if (this.gameObject.layer == 14)
            {
                this.phase = 2;
                this.corpse_timer = 1;
                this.animator.SetTrigger("die");
                this.collider1.enabled = false;
                this.collider2.enabled = true;
            } else if (this.type == 0)
            {
                // The walker sets x velocity to ±speed every step and flips gfx only when it
                // points the wrong way.
                if (this.face_left)
                {
                    Vector2 vel = this.rigidbody2D.velocity;
                    vel.x = -this.speed;
                    this.rigidbody2D.velocity = vel;
                    if (this.gfx.localScale.x == -1)
                    {
                        Vector3 scale = this.gfx.localScale;
                        scale.x = 1;
                        this.gfx.localScale = scale;
                    }
                } else
                {
                    Vector2 vel = this.rigidbody2D.velocity;
                    vel.x = this.speed;
                    this.rigidbody2D.velocity = vel;
                    if (this.gfx.localScale.x == 1)
                    {
                        Vector3 scale = this.gfx.localScale;
                        scale.x = -1;
                        this.gfx.localScale = scale;
                    }
                }
            } else if (this.type == 1)
            {
                // The shooter fires when the player is within 40 units in x, then waits 4 seconds.
                // Its first shot comes at least 1 second after Start. The bullet gets x velocity
                // ±10 to match the facing.
                if (Time.time > this.shoot_time)
                {
                    if (Mathf.Abs((@global.pref_player.position.x - this.transform.position.x)) < 40)
                    {
                        this.animator.SetTrigger("shoot");
                        this.shoot_time = (Time.time + 4);
                        Transform bulletob = (Transform)UnityEngine.Object.Instantiate(this.bullet, (this.transform.position + new Vector3(0, 0.3f, -0.5f)), this.bullet.rotation);
                        if (!this.face_left)
                        {
                            Vector2 bulletvel = bulletob.rigidbody2D.velocity;
                            bulletvel.x = 10;
                            bulletob.rigidbody2D.velocity = bulletvel;
                        } else
                        {
                            Vector2 bulletvel = bulletob.rigidbody2D.velocity;
                            bulletvel.x = -10;
                            bulletob.rigidbody2D.velocity = bulletvel;
                        }
                    }
                }

                // Only one of these two flips can happen per step: the first needs the player
                // strictly right of the enemy, the second strictly left.
                if (this.face_left)
                {
                    if (@global.pref_player.position.x > this.transform.position.x)
                    {
                        Vector3 scale = this.gfx.localScale;
                        scale.x = -1;
                        this.gfx.localScale = scale;
                        this.face_left = false;
                    }
                }

                if (!this.face_left)
                {
                    if (@global.pref_player.position.x < this.transform.position.x)
                    {
                        Vector3 scale = this.gfx.localScale;
                        scale.x = 1;
                        this.gfx.localScale = scale;
                        this.face_left = true;
                    }
                }
            }

            // An idle sound plays every 4 to 10 seconds, chosen at random each time.
            if (Time.time > (this.quote_time + this.quote_delay))
            {
                this.audio.PlayOneShot(this.idle_sounds[UnityEngine.Random.Range(0, this.idle_sounds.Length)], 1);
                this.quote_time = Time.time;
                this.quote_delay = UnityEngine.Random.Range(4f, 10f);
            }
        }

        if (this.phase == 1)
        {
            // For 0.15 s, each physics step halves the local position, so 4 becomes 2, then 1. It
            // also turns the enemy 90 degrees and stretches x by 1.3.
            if (this.phase_time > Time.time)
            {
                this.transform.localPosition /= 2;
                Vector3 angles = this.transform.localEulerAngles;
                angles.z = 90;
                this.transform.localEulerAngles = angles;
                this.transform.localScale = new Vector2((this.basescale.x * 1.3f), this.basescale.y);
            }

            // Being on layer 14 while swallowed means it was shot out. Type 2 skips collider2 and
            // the animator. Every type plays particles, restores scale, plays two voices and
            // starts the corpse timer.
            if (this.gameObject.layer == 14)
            {
                this.phase = 2;
                if (this.type != 2)
                {
                    this.collider2.enabled = true;
                }

                if (this.type != 2)
                {
                    this.animator.SetTrigger("shot");
                }

                this.psyst.Play();
                this.transform.localScale = this.basescale;
                this.audio.PlayOneShot(this.voice_fly, 1);
                this.audio.PlayOneShot(this.voice_hit[UnityEngine.Random.Range(0, this.voice_hit.Length)], 1);
                this.corpse_timer = 1;
            }
        }

        // The enemy is destroyed once it falls 20 below level_bottom.
        if (this.transform.position.y < (@global.level_bottom - 20))
        {
            UnityEngine.Object.Destroy(this.gameObject);
        }

        // After one second of fixed steps, the body moves to layer 17. That layer ends both the
        // knock-on collisions, which need 14 or 16, and the player damage, which needs 12.
        if (this.corpse_timer > 0)
        {
            this.corpse_timer -= Time.fixedDeltaTime;
            if (this.corpse_timer <= 0)
            {
                this.gameObject.layer = 17;
            }
        }
    }

    public void OnCollisionEnter2D(Collision2D coll) {
        // A layer-12 body moving faster than 4 is put on layer 14 and thrown up at 15. Sideways it
        // moves at ten times its x gap from this enemy, so 1.5 units gives 15. This enemy bounces
        // up at 30 and away at twice that gap.
        if (this.gameObject.layer == 14 || this.gameObject.layer == 16)
        {
            if (coll.gameObject.layer == 12)
            {
                if (coll.rigidbody.velocity.magnitude > 4)
                {
                    coll.gameObject.layer = 14;
                    coll.rigidbody.fixedAngle = false;
                    Vector2 other_vel = coll.rigidbody.velocity;
                    other_vel.y = 15;
                    other_vel.x = (coll.transform.position.x - this.transform.position.x) * 10;
                    coll.rigidbody.velocity = other_vel;
                    coll.rigidbody.angularVelocity = UnityEngine.Random.Range(500, -500);
                    Vector2 own_vel = this.rigidbody2D.velocity;
                    own_vel.y = 30;
                    own_vel.x = (this.transform.position.x - coll.transform.position.x) * 2;
                    this.rigidbody2D.velocity = own_vel;
                    UnityEngine.Object.Instantiate(this.hit, coll.contacts[0].point, this.hit.rotation);
                    @global.say_quote = true;
                    this.audio.PlayOneShot(this.voice_hit[UnityEngine.Random.Range(0, this.voice_hit.Length)], 1);
                    // A type 2 enemy breaks into rock_parts and is removed after the hit.
                    if (this.type == 2)
                    {
                        UnityEngine.Object.Instantiate(this.rock_parts, (this.transform.position + new Vector3(0, 0, -0.5f)), this.rock_parts.rotation);
                        UnityEngine.Object.Destroy(this.gameObject);
                    }

                    // Returning here skips the general impact voice below.
                    return;
                }
            }

            // Any other collision while flying plays a hit voice when this body is moving faster
            // than 15.
            if (this.rigidbody2D.velocity.magnitude > 15)
            {
                this.audio.PlayOneShot(this.voice_hit[UnityEngine.Random.Range(0, this.voice_hit.Length)], 1);
            }
        }
    }

    public void OnTriggerEnter2D(Collider2D other) {
        if ((other.gameObject.layer == 13 && @global.player_aim == 1))
        {
            // A swallow needs player_aim 1, the trigger above this enemy, and swallowed_enemy
            // empty. The Rigidbody2D is destroyed so physics no longer moves it during phase 1.
            if (other.transform.position.y > this.transform.position.y && !@global.swallowed_enemy)
            {
                this.phase = 1;
                this.phase_time = (Time.time + 0.15f);
                this.collider1.enabled = false;
                this.rigidb = (Rigidbody2D)this.GetComponent(typeof(Rigidbody2D));
                UnityEngine.Object.Destroy(this.rigidb);
                @global.swallow_enemy = this.transform;
                if (this.type != 2)
                {
                    this.animator.SetTrigger("swallowed");
                }

                UnityEngine.Object.Instantiate(this.swallow_effect, (this.transform.position + new Vector3(0, 0, 1)), this.swallow_effect.rotation);
            }
        }

        // Damage needs the "player" tag, this enemy on layer 12, and two seconds since the last
        // damage. At damage 35, life goes 100 to 65 (bar 0.65), then 30, then -5. The scene
        // reloads only below zero, so a life of exactly 0 does not reload.
        if (other.gameObject.tag == "player" && this.gameObject.layer == 12 && @global.damage_time < (Time.time - 2))
        {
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
}
