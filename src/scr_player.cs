/*
 * Runs the player character. LateUpdate reads jump, aim and fire input, fires shots with recoil
 * and power jumps, swallows and launches enemies, and keeps the animator and voice in step.
 * FixedUpdate handles running, air control, the held-jump boost and facing. The two methods share
 * the timestamps jumptime, grounded_shot and swallow_time, which gate combos and lockouts. They
 * exchange state with other scripts through @global fields such as player_aim, player_left,
 * swallow_enemy and swallowed_enemy, while scr_grounder writes grounded.
 */
using UnityEngine;

public class scr_player : MonoBehaviour {
	
	public Animator animator;
	public bool grounded;
	private bool leftwall;
	private bool rightwall;
	/// <summary>
	/// Start time of the last jump. FixedUpdate adds upward speed while Jump is held within 0.2 s
	/// of it, and a downward shot within 0.1 s of it becomes a power jump. Backdating it by 0.2 s
	/// ends the hold boost at once.
	/// </summary>
	private float jumptime;
	private bool animgrounded;
	private bool prevgrounded;
	public Transform eyes;
	public Transform hat;
	private bool aiming;
	public PhysicsMaterial2D pmat;
	public Transform shot;
	public Transform shot2;
	public Transform cane;
	public Transform bdummy;
	public SpriteRenderer shotgunRend;
	public Sprite shotgun_loaded;
	public Sprite shotgun_empty;
	private float last_shot = -1;
	/// <summary>
	/// Time of the last downward shot that was not a power jump; an airborne Jump within 0.1 s of
	/// it triggers the power jump.
	/// </summary>
	private float grounded_shot= -1;
	/// <summary>
	/// Starting at -10 means the 0.2 s swallow lockout has already expired, so input works from the
	/// first frame.
	/// </summary>
	private float swallow_time = -10;
	private float swallow_delay = .2f;
	public AudioClip[] snd_quote = new AudioClip[6];
	public AudioClip snd_jump;
	public AudioClip snd_powerjump;
	public AudioClip snd_land;
	public AudioClip voice_hurt;
	/// <summary>
	/// Original gravity scale, restored when a swallow ends because the swallow sets gravity to
	/// zero.
	/// </summary>
	float grav;
	/// <summary>
	/// World position of bdummy at swallow time; during the lockout the player is shifted so that
	/// bdummy stays there.
	/// </summary>
	Vector3 swallow_pos;
	bool down_thrust;
	bool talking;
	/// <summary>
	/// Life at the end of the previous LateUpdate; a drop below it plays the hurt reaction.
	/// </summary>
	int prev_life = 100;

	public ParticleSystem canesmoke;

	public void Start() {
		@global.player_life = 100;
		@global.pref_player = transform;
		@global.pref_playercane = cane;
		@global.pref_bulletdummy = bdummy;
		grav = rigidbody2D.gravityScale;
		prev_life = (int) @global.player_life;
	}
	
	public void LateUpdate () {
		// say_quote is a one-shot request: a random clip plays and the flag is cleared.
		if (@global.say_quote) {
			audio.clip = snd_quote[Random.Range(0, snd_quote.Length)];
			audio.Play();
			@global.say_quote = false;
		}
		// talking mirrors the animator's talk bool, so SetBool runs only when audio playback
		// starts or stops.
		if (audio.isPlaying && !talking) {
			animator.SetBool("talk", true);
			talking = true;
		}
		if (!audio.isPlaying && talking) {
			animator.SetBool("talk", false);
			talking = false;
		}
		// For swallow_delay seconds after a swallow, input is ignored and the else branch pins the
		// player to the swallowing dummy.
		if (Time.time > (swallow_time + swallow_delay)) {
			if (Input.GetButtonDown("Jump")) {
				// A ground jump sets vertical speed to half of player_jump, and FixedUpdate then
				// adds player_jump/10 per step while Jump is held, for up to 0.2 s.
				if (grounded) {
					Vector2 jumpVel = rigidbody2D.velocity;
					jumpVel.y = (@global.player_jump/2);
					rigidbody2D.velocity = jumpVel;
					jumptime = Time.time;
					audio.PlayOneShot(snd_jump, 1);
				} else if (grounded_shot > (Time.time - .1f)) {
					Vector2 powerVel = rigidbody2D.velocity;
					powerVel.y = (@global.shoot_force/1.6f);
					rigidbody2D.velocity = powerVel;
					jumptime = Time.time-.2f;
					canesmoke.Play();
					audio.PlayOneShot(snd_powerjump, 1);
				}
			}
			if (grounded && !animgrounded) {
				animator.SetBool("grounded", true);
				animgrounded = true;
			}
			// The grounded animation ends only when a 1.8 by 5.55 box cast, 0.1 units downward,
			// also hits nothing.
			if (!grounded && animgrounded && !Physics2D.BoxCast(transform.position, new Vector2(1.8f,5.55f), 0, new Vector2(0,-1), 0.1f)) {
				animator.SetBool("grounded", false);
				animgrounded = false;

			}
			// These offsets are added to the current pose every airborne frame, so they
			// accumulate. Each frame the eyes move by vertical speed/100 clamped to ±0.1 (speed 30
			// gives 0.1), and the hat moves the opposite way by up to 0.2 and tilts by up to 15
			// degrees.
			if (!animgrounded) { 
				if (!aiming) {
					Vector3 eyesPos = eyes.position;
					eyesPos.y = eyes.position.y + Mathf.Min(Mathf.Max(-.1f, rigidbody2D.velocity.y/100), .1f);
					eyes.position = eyesPos;
				}
				Vector3 hatPos = hat.position;
				hatPos.y = hat.position.y + Mathf.Min(Mathf.Max(-.2f, -rigidbody2D.velocity.y/200), .2f);
				hat.position = hatPos;
				Vector3 hatAngles = hat.eulerAngles;
				hatAngles.z = hat.eulerAngles.z + Mathf.Min(Mathf.Max(-15, -rigidbody2D.velocity.y), 15);
				hat.eulerAngles = hatAngles;

			}
			// Aim returns to level only when the stick is neutral while grounded, so a downward
			// aim lasts for the rest of a jump.
			if (Input.GetAxis("Vertical") < 0) {
				animator.SetInteger("aim", 1);
				@global.player_aim = 1;
				aiming = true;
				if (!grounded && !down_thrust) down_thrust = true;
			}
			if (Input.GetAxis("Vertical") == 0 && grounded) {
				animator.SetInteger("aim", 0);
				aiming = false;
				@global.player_aim = 0;
				down_thrust = false;
			}
			if (Input.GetButtonDown("Fire")) {
				// Shots are rate-limited by shoot_delay measured from last_shot, and the shot2
				// prefab is used while an enemy is held.
				if (last_shot < Time.time - @global.shoot_delay) {
					if (@global.swallowed_enemy) Instantiate(shot2, cane.position, shot.rotation); else Instantiate(shot, cane.position, shot.rotation);
					last_shot = Time.time;
					// A level shot pushes the player against its facing with force shoot_force*5;
					// if an enemy is held, it is launched and the shotgun shows empty.
					if (!@global.player_left && @global.player_aim == 0) {
						rigidbody2D.AddForce(new Vector2(-@global.shoot_force*5,0));
						animator.SetTrigger("shoot");
						if (@global.swallowed_enemy) {
							ShootEnemy();
							shotgunRend.sprite = shotgun_empty;
						}
					}
					if (@global.player_left && @global.player_aim == 0) {
						rigidbody2D.AddForce(new Vector2(@global.shoot_force*5,0));
						animator.SetTrigger("shoot");
						if (@global.swallowed_enemy) {
							ShootEnemy();
							shotgunRend.sprite = shotgun_empty;
						}
					}
					// A downward shot within 0.1 s of a jump becomes the power jump. Otherwise it
					// sets vertical speed to shoot_force/3 and stamps grounded_shot so that Jump
					// can still chain into a power jump.
					if (@global.player_aim == 1) {
						if (jumptime > (Time.time - .1f)) {
							Vector2 thrustVel = rigidbody2D.velocity;
							thrustVel.y = (@global.shoot_force/1.6f);
							rigidbody2D.velocity = thrustVel;
							jumptime = Time.time - .2f;
							canesmoke.Play();
							audio.PlayOneShot(snd_powerjump, 1);
						} else {
							grounded_shot = Time.time;
							Vector2 shotVel = rigidbody2D.velocity;
							shotVel.y = (@global.shoot_force/3);
							rigidbody2D.velocity = shotVel;
						}
						if (@global.swallowed_enemy) {
							ShootEnemy();
							shotgunRend.sprite = shotgun_empty;
						}
					}
				}
			}
			// A kinematic body here means a swallow has just ended: the held enemy moves from
			// bdummy to the cane and normal physics return.
			if (rigidbody2D.isKinematic) {
				@global.swallowed_enemy.parent = cane;
				rigidbody2D.isKinematic = false;
				rigidbody2D.gravityScale = grav;
				shotgunRend.sprite = shotgun_loaded;

			}
			if (@global.swallowed_enemy) shotgunRend.sprite = shotgun_loaded;
		} else {
			// Offsets the player by how far bdummy has drifted from swallow_pos, then lowers it by
			// (1 - bdummy.localScale.y)*3; a scale of 0.8 lowers it by 0.6 units.
			transform.position = transform.position + (swallow_pos - bdummy.position);
			Vector3 swallowPos = transform.position;
			swallowPos.y = transform.position.y - (1 - bdummy.localScale.y) * 3;
			transform.position = swallowPos;
		}
		// Other scripts request a swallow through swallow_enemy, and it is taken only while
		// nothing is held. Taking it freezes the body, parents the enemy to bdummy and starts the
		// lockout.
		if (@global.swallow_enemy && !@global.swallowed_enemy) {
			rigidbody2D.isKinematic = true;
			rigidbody2D.gravityScale = 0;
			rigidbody2D.velocity = Vector2.zero;
			swallow_time = Time.time;
			@global.swallow_enemy.parent = bdummy;
			@global.swallowed_enemy = @global.swallow_enemy;
			@global.swallow_enemy = null;
			animator.SetTrigger("swallow");
			swallow_pos = bdummy.position;
		}
		// A life drop since the previous frame cuts any voice line and plays the hurt sound and
		// animation.
		if (prev_life > @global.player_life) {
			audio.Stop();
			audio.PlayOneShot(voice_hurt, 1);
			animator.SetTrigger("hurt");
			animator.SetBool("talk", false);
			talking = false;
		}
		// Falling 20 units below level_bottom reloads the current scene.
		if (transform.position.y < (@global.level_bottom - 20)) {
			Application.LoadLevel(Application.loadedLevel);
		}
		prev_life = (int) @global.player_life;
	}

	public void FixedUpdate () {
		// The landing sound plays on the first physics step in which grounded becomes true.
		if (!prevgrounded && grounded) audio.PlayOneShot(snd_land, .4f);
		// Movement is locked during the swallow lockout and for 0.5 s after damage_time.
		if (Time.time > (swallow_time + swallow_delay) && @global.damage_time < Time.time - .5f) {

			if (Input.GetButton("Jump") && jumptime > (Time.time-.2f)) {
				Vector2 jumpVel = rigidbody2D.velocity;
				jumpVel.y += @global.player_jump/10;
				rigidbody2D.velocity = jumpVel;
			}
			if (grounded) {
				// On the ground, horizontal speed is set directly from input. In the air, input
				// adds force (none toward a touched wall) and speed is clamped to ±player_speed.
				Vector2 runVel = rigidbody2D.velocity;
				runVel.x = Input.GetAxis("Horizontal") * @global.player_speed;
				rigidbody2D.velocity = runVel;
			} else {
				if (Input.GetAxis("Horizontal") > 0 && !rightwall) rigidbody2D.AddForce(new Vector2(Input.GetAxis("Horizontal") * @global.player_speed*8, 0));
				if (Input.GetAxis("Horizontal") < 0 && !leftwall) rigidbody2D.AddForce(new Vector2(Input.GetAxis("Horizontal") * @global.player_speed*8, 0));
				if (rigidbody2D.velocity.x > @global.player_speed) {
					Vector2 maxVel = rigidbody2D.velocity;
					maxVel.x = @global.player_speed;
					rigidbody2D.velocity = maxVel;
				}
				if (rigidbody2D.velocity.x < -@global.player_speed) {
					Vector2 minVel = rigidbody2D.velocity;
					minVel.x = -@global.player_speed;
					rigidbody2D.velocity = minVel;
				}
			}
			// Facing is stored in player_left and shown by mirroring localScale.x.
			if (Input.GetAxis("Horizontal") > 0 && @global.player_left) {
				@global.player_left = false;
				Vector3 rightScale = transform.localScale;
				rightScale.x = 1;
				transform.localScale = rightScale;
			}
			if (Input.GetAxis("Horizontal") < 0 && !@global.player_left) {
				@global.player_left = true;
				Vector3 leftScale = transform.localScale;
				leftScale.x = -1;
				transform.localScale = leftScale;
			}
			if (Input.GetAxis("Horizontal") == 0) {
				animator.SetBool("running", false);
				animator.speed = 1;
			} else {
				animator.SetBool("running", true);
			}
		}
		prevgrounded = grounded;
	}

	public void OnCollisionEnter2D(Collision2D coll) {
		if (!grounded) {
			// A collision that begins while airborne counts as a wall on the side of its first
			// contact point, and leaving any collision clears both flags.
			if (coll.contacts[0].point.x > transform.position.x) rightwall = true; else leftwall = true;
		}
	}

	public void OnCollisionExit2D(Collision2D coll) {
		rightwall = false;
		leftwall = false;
	}

	/// <summary>
	/// Launches the held enemy. It is detached, given a new Rigidbody2D with gravity 10 and mass 2,
	/// and sent at 70 units/s along the aim with a random spin. swallowed_enemy is then cleared,
	/// and callers set the empty shotgun sprite.
	/// </summary>
	public void ShootEnemy() {
		@global.swallowed_enemy.parent = null;
		if (@global.swallowed_enemy.gameObject.layer == 12) @global.swallowed_enemy.gameObject.layer = 14;
		Vector3 enemyScale = @global.swallowed_enemy.localScale;
		enemyScale.x = @global.swallowed_enemy.localScale.x*2;
		enemyScale.y = @global.swallowed_enemy.localScale.y*2;
		@global.swallowed_enemy.localScale = enemyScale;
		Rigidbody2D rbody = @global.swallowed_enemy.gameObject.AddComponent(typeof(Rigidbody2D)) as Rigidbody2D;
		Collider2D ccoll = @global.swallowed_enemy.GetComponent("Collider2D") as Collider2D;
		// Layer 12 is switched to 14, and only layer 16 has its collider re-enabled.
		if (@global.swallowed_enemy.gameObject.layer == 16) ccoll.enabled = true;
		scr_enemy1 escr = ccoll.gameObject.GetComponent(typeof(scr_enemy1)) as scr_enemy1;
		ccoll.transform.localScale = escr.basescale;
		rbody.gravityScale = 10;
		rbody.mass = 2;
		rbody.interpolation = RigidbodyInterpolation2D.Interpolate;
		if (@global.player_aim == 0) {
			// Facing right with level aim gives (70, 10), facing left gives (-70, 10), and aiming
			// down gives (0, -70).
			if (!@global.player_left) rbody.velocity = new Vector2(70, 10); else rbody.velocity = new Vector2(-70, 10);
		} else rbody.velocity = new Vector2(0, -70);
		rbody.angularVelocity = Random.Range(1000f, -1000f);
		@global.swallowed_enemy = null;
	}
}
