// The start's level builder: builds each level in code as its scene would hold it, with only what
// the scripts use. Sprites are blank and clips only have a length.
using UnityEngine;
using UnityEngine.UI;

public static class Levels {
	// Layers: 9 the player, 10 enemy bullets, 11 enemy sensors, 12 enemies, 13 the swallow
	// checker, 14 thrown bodies, 17 corpses.
	static Levels() {
		// These calls run once, just before Build first runs. Each pair is ignored in both orders.
		// The result: sensors pass through the player and the swallow checker, enemy bullets pass
		// through sensors and enemies, and thrown bodies and corpses pass through the player.
		Physics2D.IgnoreLayerCollision(11, 9);
		Physics2D.IgnoreLayerCollision(11, 13);
		Physics2D.IgnoreLayerCollision(10, 11);
		Physics2D.IgnoreLayerCollision(10, 12);
		Physics2D.IgnoreLayerCollision(14, 9);
		Physics2D.IgnoreLayerCollision(17, 9);
	}

	/// <summary>
	/// Level 0 is the intro: it gets only the intro script, music and a sky with clouds, and
	/// returns early. Every other level gets the level bottom, life bar, player, camera and
	/// backgrounds. Level 1 gets the walk-through layout, and any level number other than 0 or 1
	/// gets the boss arena.
	/// </summary>
	public static void Build(int level) {
		if (level == 0) {
			Make("intro", 0, 0).AddComponent<scr_intro>();
			Music();
			GameObject sky = Make("sky", 0, 20);
			sky.transform.localScale = new Vector3(100, 40, 1);
			for (int i = 0; i < 3; i++) {
				// Clouds are children of the scaled sky, so their local offsets are multiplied by
				// its scale. With i = 0, 1, 2, x is -0.5, 0 and 0.5, which puts the clouds at
				// world x -50, 0 and 50, all at y 20 + 40 × 0.3 = 32.
				GameObject cloud = Make("cloud", -0.5f + i * 0.5f, 0.3f, sky.transform);
				cloud.AddComponent<SpriteRenderer>();
				cloud.AddComponent<scr_cloud>().clouds = new Sprite[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
			}
			// Returning here skips the camera and both backgrounds, so the intro has neither.
			return;
		}
		// This sits at y -25, well below the ground's top at y 0.
		Make("level bottom", 0, -25).AddComponent<scr_levelbottom>();
		GameObject bar = Make("life bar", 0, 0);
		bar.AddComponent<Image>();
		bar.AddComponent<scr_lifebar>();
		Player(0);
		if (level == 1) {
			// The ground spans x -10 to 150, so its box is centred at x 70 with width 160. The
			// wall covers x -12 to -10 and y 0 to 20.
			Ground(-10, 150);
			// Each 2 × 2 enemy body centred at y 1 has its bottom at y 0, resting on the ground.
			// These enemies are live, not prefabs.
			Enemy(0, 20, 1, false);
			Enemy(1, 70, 1, false);
			// The 2 × 20 trigger centred at y 10 spans y 0 to 20 at x 139 to 141, inside the
			// ground's right end.
			GameObject end = Make("level end", 140, 10);
			Box(end, 2, 20, true);
			end.AddComponent<scr_level_end>();
			Music();
		} else {
			// The ground spans x -10 to 80 (centre 35, width 90), and the boss stands at x 40.
			Ground(-10, 80);
			GameObject go = Make("boss", 40, 10);
			go.AddComponent<Animator>();
			go.AddComponent<AudioSource>();
			scr_boss1 boss = go.AddComponent<scr_boss1>();
			// The eye sits at the socket's origin, and the socket is 3 above the boss, so the eye
			// is at world (40, 13).
			boss.eye = Make("eye", 0, 0, Make("eye socket", 0, 3, go.transform).transform).transform;
			// The palms land at world (34, 6) and (46, 6).
			boss.palm = new Transform[] { Make("palm", -6, -4, go.transform).transform, Make("palm", 6, -4, go.transform).transform };
			// Both enemies are built as prefabs at the origin: a type 0 enemy, which carries its
			// four sensors, and a type 2 rock.
			boss.enemy = new Transform[] { Enemy(0, 0, 0, true).transform, Enemy(2, 0, 0, true).transform };
			boss.bullet = Bullet(1);
			boss.explosion = Effect("explosion");
			boss.music = Make("boss music", 0, 0, go.transform).AddComponent<AudioSource>();
			boss.music.clip = Clip("boss music", 120);
			// This makes seven clips, named "boss sound 1" to "boss sound 7".
			boss.sounds = Clips("boss sound", 7);
			// A solid 2 × 2 box at world (40, 9), linked back to the boss script through scr.
			GameObject spot = Make("weak spot", 0, -1, go.transform);
			Box(spot, 2, 2, false);
			spot.AddComponent<scr_boss1_weakspot>().scr = boss;
		}
		scr_camera cam = Make("camera", 0, 5).AddComponent<scr_camera>();
		cam.bg1 = Make("background 1", 0, 10).transform;
		cam.bg1rend = cam.bg1.gameObject.AddComponent<Renderer>();
		cam.bg2 = Make("background 2", 0, 15).transform;
		cam.bg2rend = cam.bg2.gameObject.AddComponent<Renderer>();
	}

	/// <summary>
	/// The parent is set before localPosition. The parent setter keeps the world position of a
	/// fresh object at the origin, and only then is the offset written as local, so x and y are
	/// relative to the parent. A null parent makes a root object.
	/// </summary>
	static GameObject Make(string name, float x, float y, Transform parent = null) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static BoxCollider2D Box(GameObject go, float width, float height, bool trigger) {
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = trigger;
		return box;
	}

	static AudioClip Clip(string name, float length = 1) {
		return new AudioClip { name = name, length = length };
	}

	static AudioClip[] Clips(string name, int count) {
		AudioClip[] clips = new AudioClip[count];
		// Names are numbered from 1: Clips("step", 4) gives "step 1" to "step 4".
		for (int i = 0; i < count; i++) clips[i] = Clip(name + " " + (i + 1));
		return clips;
	}

	/// <summary>
	/// Only the flag is set. The object stays where it was built, and callers keep the returned
	/// transform as a template.
	/// </summary>
	static Transform Prefab(GameObject go) {
		go.prefab = true;
		return go.transform;
	}

	static Transform Effect(string name) {
		GameObject go = Make(name, 0, 0);
		go.AddComponent<scr_destroy>();
		return Prefab(go);
	}

	/// <summary>
	/// The script's psystem field points at a component on the same object, so a clone gets a
	/// reference to its own particle system.
	/// </summary>
	static Transform Shot(string name) {
		GameObject go = Make(name, 0, 0);
		go.AddComponent<scr_shot>().psystem = go.AddComponent<ParticleSystem>();
		return Prefab(go);
	}

	static Transform Bullet(int type) {
		// Type 1 is named "aimed bullet", and any other type is named "bullet".
		GameObject go = Make(type == 1 ? "aimed bullet" : "bullet", 0, 0);
		go.layer = 10;
		go.AddComponent<Rigidbody2D>().gravityScale = 0;
		Box(go, 0.5f, 0.5f, true);
		go.AddComponent<scr_enemy_bullet>().type = type;
		return Prefab(go);
	}

	/// <summary>
	/// A separate music object with a 120-second clip. The boss level does not call this; it uses
	/// the boss's own music source instead.
	/// </summary>
	static void Music() {
		GameObject go = Make("music player", 0, 0);
		go.AddComponent<AudioSource>().clip = Clip("music", 120);
		go.AddComponent<scr_musicplayer>();
	}

	/// <summary>Ground whose top is at y 0, with a wall at its left end.</summary>
	static void Ground(float left, float right) {
		// Only the ground gets scr_level_terrain; the wall is a bare solid box.
		Box(Make("ground", (left + right) / 2, -1), right - left, 2, false).gameObject.AddComponent<scr_level_terrain>();
		Box(Make("wall", left - 1, 10), 2, 20, false);
	}

	static void Player(float x) {
		// With the 5.5-tall box centred at y 2.75, the player's bottom is at y 0, on the ground.
		GameObject go = Make("player", x, 2.75f);
		go.layer = 9;
		go.tag = "player";
		go.AddComponent<Rigidbody2D>().gravityScale = 10;
		Box(go, 1.8f, 5.5f, false);
		go.AddComponent<AudioSource>();
		scr_player p = go.AddComponent<scr_player>();
		p.animator = go.AddComponent<Animator>();
		// The feet trigger is centred at world y 0 and spans -0.2 to 0.2, so it overlaps the
		// ground's top from the start. The swallow checker below spans y -3.5 to -2.5.
		GameObject feet = Make("feet", 0, -2.75f, go.transform);
		feet.layer = 9;
		Box(feet, 1.6f, 0.4f, true);
		feet.AddComponent<scr_grounder>().scr = p;
		GameObject checker = Make("swallow checker", 0, -3, go.transform);
		checker.layer = 13;
		Box(checker, 1.8f, 1, true);
		checker.AddComponent<scr_swallow_checker>();
		// Touches hurt through this trigger, tagged like the player.
		GameObject hurt = Make("hurt box", 0, 0.5f, go.transform);
		hurt.layer = 9;
		hurt.tag = "player";
		// The hurt box is centred 0.5 above the player's centre, so it spans world y 1.25 to 5.25.
		Box(hurt, 2, 4, true);
		GameObject gfx = Make("gfx", 0, 0, go.transform);
		gfx.AddComponent<AudioSource>();
		gfx.AddComponent<scr_steps>().steps = Clips("step", 4);
		p.eyes = Make("eyes", 0.3f, 1.8f, go.transform).transform;
		p.hat = Make("hat", 0, 3, go.transform).transform;
		p.cane = Make("cane", 1.5f, 0, go.transform).transform;
		p.canesmoke = p.cane.gameObject.AddComponent<ParticleSystem>();
		p.bdummy = Make("bullet dummy", 0, 1, go.transform).transform;
		p.shotgunRend = Make("gun", 1, 0, go.transform).AddComponent<SpriteRenderer>();
		p.shotgun_loaded = new Sprite { name = "loaded" };
		p.shotgun_empty = new Sprite { name = "empty" };
		p.shot = Shot("shot");
		p.shot2 = Shot("shot2");
		p.snd_quote = Clips("quote", 6);
		p.snd_jump = Clip("jump");
		p.snd_powerjump = Clip("power jump");
		p.snd_land = Clip("land");
		p.voice_hurt = Clip("hurt");
	}

	static GameObject Enemy(int type, float x, float y, bool prefab) {
		// Type 2 is named "rock", and any other type is named "enemy".
		GameObject go = Make(type == 2 ? "rock" : "enemy", x, y);
		go.layer = 12;
		go.AddComponent<Rigidbody2D>().gravityScale = 10;
		go.AddComponent<AudioSource>();
		scr_enemy1 e = go.AddComponent<scr_enemy1>();
		e.type = type;
		// There are two solid boxes: the full 2 × 2 body and a 2 × 1 box that starts disabled.
		e.collider1 = Box(go, 2, 2, false);
		e.collider2 = Box(go, 2, 1, false);
		e.collider2.enabled = false;
		e.animator = go.AddComponent<Animator>();
		e.psyst = go.AddComponent<ParticleSystem>();
		e.gfx = Make("gfx", 0, 0, go.transform).transform;
		e.gfx.gameObject.AddComponent<SpriteRenderer>();
		// Each Enemy call builds its own effect and bullet prefabs, so the boss level ends up with
		// one set per enemy prefab.
		e.hit = Effect("hit");
		e.swallow_effect = Effect("swallow effect");
		e.rock_parts = Effect("rock parts");
		e.bullet = Bullet(0);
		e.idle_sounds = Clips("enemy idle", 2);
		e.voice_fly = Clip("enemy fly");
		e.voice_hit = Clips("enemy hit", 3);
		// Only type 0 gets sensors: an upper and a lower one on each side.
		if (type == 0) {
			foreach (bool left in new bool[] { true, false }) {
				// Each sensor is 0.3 wide at x ±1.2, spanning 1.05 to 1.35 from the centre, just
				// outside the body's half-width of 1. The upper sensor spans y -0.2 to 0.8. The
				// lower one spans -1.3 to -0.9, reaching below the body's bottom at -1.
				Sensor(go, left, false, 0.3f, 1);
				Sensor(go, left, true, -1.1f, 0.4f);
			}
		}
		// The flag is set after the sensors are added, on the root, so the whole hierarchy counts
		// as a prefab.
		if (prefab) Prefab(go);
		return go;
	}

	static void Sensor(GameObject enemy, bool left, bool bottom, float y, float height) {
		GameObject go = Make("sensor", left ? -1.2f : 1.2f, y, enemy.transform);
		go.layer = 11;
		Box(go, 0.3f, height, true);
		scr_enemychecker check = go.AddComponent<scr_enemychecker>();
		check.left = left;
		check.bottom = bottom;
	}
}
