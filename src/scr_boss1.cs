/*
 * Drives a boss that follows the player with its eye, walks toward the player between attacks, and
 * spawns, holds and throws enemies. LateUpdate compares hp, which the weakspot script lowers, with
 * prevhp to fire the hit and die triggers. Public methods such as Phase, CanMove, FinishAttack,
 * CreateEnemy and TossEnemy set the state that LateUpdate and the held enemy use. CreateEnemy must
 * run before TossEnemy, which works on the enemy that CreateEnemy stored. Start destroys the
 * shared music player object if one exists.
 */
using UnityEngine;

public class scr_boss1 : MonoBehaviour
{
    public Transform eye;
    public AudioClip[] sounds;
    public Transform[] enemy;
    public Transform[] palm;
    public Transform bullet;
    public Transform explosion;
    public AudioSource music;
    public int hp;
    /// <summary>
    /// prevhp starts at 3 whatever hp is set to, so the hit trigger fires only once hp drops below
    /// 3.
    /// </summary>
    private int prevhp = 3;
    private int phase;
    private Animator animator;
    private bool moving;
    /// <summary>
    /// The value 1 lets the boss actually move; any other value keeps only the walking animation.
    /// </summary>
    private int canmove;
    private float attack_time;
    private float attack_delay = 4;
    private bool attacking;
    private int attacks;
    private Transform henemy;
    private BoxCollider2D henemycol;
    private scr_enemy1 henemyscr;

    public scr_boss1() {
        this.hp = 3;
        this.sounds = new AudioClip[4];
        this.enemy = new Transform[2];
        this.palm = new Transform[2];
    }

    public void Start() {
        this.animator = (Animator)this.GetComponent(typeof(Animator));
        this.attack_time = Time.time + 3;
        if (@global.music_player)
        {
            UnityEngine.Object.Destroy(@global.music_player.gameObject);
        }
    }

    public void LateUpdate() {
        Vector3 eyepos = this.eye.localPosition;
        // The offset is (parent x - player x) / 70, clamped to ±0.23 and then negated. A player 7
        // units to the right gives -0.1, negated to 0.1. A player 35 units to the right gives
        // -0.5, clamped to -0.23, negated to 0.23.
        eyepos.x = -Mathf.Max(-0.23f, Mathf.Min(0.23f, (this.eye.parent.position.x - @global.pref_player.position.x) / 70));
        eyepos.y = -Mathf.Max(-0.23f, Mathf.Min(0.23f, (this.eye.parent.position.y - @global.pref_player.position.y) / 70));
        this.eye.localPosition = eyepos;
        // Phase 1 is the active fight. Dropping to zero hp sets phase 2, which stops walking and
        // attacking.
        if (this.phase == 1)
        {
            // The boss walks until attack_delay seconds have passed since attack_time. Start sets
            // attack_time 3 seconds ahead, so the first attack comes at least 7 seconds after
            // Start.
            if (this.attack_time > (Time.time - this.attack_delay))
            {
                // A 5-unit dead zone on each side keeps the boss still near the player.
                if (@global.pref_player.position.x > (this.transform.position.x + 5))
                {
                    if (this.canmove == 1)
                    {
                        Vector3 pos = this.transform.position;
                        pos.x = this.transform.position.x + (4 * Time.deltaTime);
                        this.transform.position = pos;
                    }

                    if (!this.moving)
                    {
                        this.animator.SetBool("moving", true);
                        this.moving = true;
                    }
                } else if (@global.pref_player.position.x < (this.transform.position.x - 5))
                {
                    if (this.canmove == 1)
                    {
                        Vector3 pos = this.transform.position;
                        pos.x = this.transform.position.x - (4 * Time.deltaTime);
                        this.transform.position = pos;
                    }

                    if (!this.moving)
                    {
                        this.animator.SetBool("moving", true);
                        this.moving = true;
                    }
                }

                // Once the player is back inside the 5-unit zone, the walking animation turns off.
                if (this.moving && (Mathf.Abs((@global.pref_player.position.x - this.transform.position.x)) < 5))
                {
                    this.animator.SetBool("moving", false);
                    this.moving = false;
                }
            } else if (!this.attacking)
            {
                // attacking stays true until FinishAttack runs, so only one trigger fires per
                // cycle. The counter produces three "attack" triggers followed by one "attack2",
                // then repeats.
                this.attacking = true;
                if (this.attacks < 3)
                {
                    this.animator.SetTrigger("attack");
                    this.attacks += 1;
                } else
                {
                    this.animator.SetTrigger("attack2");
                    this.attacks = 0;
                }
            }
        }

        if (this.hp < this.prevhp)
        {
            this.animator.SetTrigger("hit");
            this.prevhp = this.hp;
            // Reaching zero or below also fires die and sets phase 2.
            if (this.hp <= 0)
            {
                this.animator.SetTrigger("die");
                this.phase = 2;
            }
        }
    }

    public void Explode()
    {
        UnityEngine.Object.Instantiate(this.explosion, this.transform.position, this.explosion.rotation);
    }

    public void IntroStep(float force)
    {
        this.audio.PlayOneShot(this.sounds[6], force);
    }

    public void MusicStart()
    {
        this.music.Play();
    }

    public void FinishAttack()
    {
        this.attacking = false;
        // This restarts the walk window, so the next attack comes attack_delay seconds after this
        // call.
        this.attack_time = Time.time;
    }

    /// <summary>
    /// Undoes the setup from CreateEnemy: the enemy is detached, its collider made solid, gravity
    /// and its script restored, and its rotation and depth flattened. Layer 12 is what lets the
    /// enemy's trigger damage the player.
    /// </summary>
    public void TossEnemy()
    {
        this.henemy.parent = null;
        this.henemycol.isTrigger = false;
        this.henemy.rigidbody2D.gravityScale = 10;
        this.henemyscr.enabled = true;
        Vector3 angles = this.henemy.eulerAngles;
        angles.z = 0;
        this.henemy.eulerAngles = angles;
        Vector3 pos = this.henemy.position;
        pos.z = 0;
        this.henemy.position = pos;
        this.henemy.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        // The enemy turns to face right only when it is left of the player; otherwise it keeps its
        // current facing.
        if (this.henemy.position.x < @global.pref_player.position.x)
        {
            this.henemyscr.face_left = false;
        }

        Vector2 vel = this.henemy.rigidbody2D.velocity;
        // The horizontal launch speed is twice the x gap to the player, so 10 units away gives 20
        // units/s.
        vel.x = (@global.pref_player.position.x - this.henemy.position.x) * 2;
        this.henemy.rigidbody2D.velocity = vel;
        this.henemy.gameObject.layer = 12;
    }

    /// <summary>
    /// side must be 0 or 1, since palm has two slots. Random.Range(0, 2) excludes 2, so it picks
    /// enemy 0 or 1. The held enemy stays inert until TossEnemy: trigger collider, zero gravity,
    /// script disabled, layer 17.
    /// </summary>
    public void CreateEnemy(int side)
    {
        this.henemy = (Transform)UnityEngine.Object.Instantiate(this.enemy[UnityEngine.Random.Range(0, 2)], this.palm[side].position, this.enemy[0].rotation);
        this.henemy.parent = this.palm[side];
        this.henemy.gameObject.layer = 17;
        this.henemycol = (BoxCollider2D)this.henemy.gameObject.GetComponent(typeof(BoxCollider2D));
        this.henemycol.isTrigger = true;
        this.henemy.localPosition = new Vector3(0, 0, 0);
        Vector3 angles = this.henemy.localEulerAngles;
        angles.z = 0;
        this.henemy.localEulerAngles = angles;
        this.henemy.rigidbody2D.gravityScale = 0;
        this.henemyscr = (scr_enemy1)this.henemy.gameObject.GetComponent(typeof(scr_enemy1));
        this.henemyscr.enabled = false;
    }

    public void BulletFire()
    {
        UnityEngine.Object.Instantiate(this.bullet, this.eye.position, this.bullet.rotation);
    }

    public void CanMove(int can)
    {
        this.canmove = can;
    }

    public void Phase(int phs)
    {
        this.phase = phs;
    }

    public void Shake(float amount)
    {
        // The camera lowers cam_shake by 2 per second, so an amount of 1 lasts half a second.
        @global.cam_shake = amount;
    }

    public void SoundPlay(int id)
    {
        // The pitch stays changed afterwards, so later one-shots on this source also use it.
        this.audio.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
        this.audio.PlayOneShot(this.sounds[id], 1);
    }
}
