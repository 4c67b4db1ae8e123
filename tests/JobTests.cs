// One test a job of the scripts, each through the start's levels and the engine stand-in's frames.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test builds a level through Load, then advances it with Play. A frame lasts 0.02 s: 800
/// frames make the intro's 16 seconds. So counts below convert at 50 frames a second.
/// </summary>
public class JobTests : Game {
	[Fact]
	public void Player_runs_on_the_ground_and_faces_its_way() {
		// Five right frames from standstill already reach the full 15, so the test checks the
		// speed cap rather than acceleration.
		Load(1, false);
		Play(5, "right");
		Assert.Equal(15, Player.rigidbody2D.velocity.x);
		// One left frame flips velocity straight to -15 and mirrors the sprite with a localScale.x
		// of -1.
		Play(1, "left");
		Assert.Equal(-15, Player.rigidbody2D.velocity.x);
		Assert.True(@global.player_left);
		Assert.Equal(-1, Player.transform.localScale.x);
		Assert.Equal(true, Player.animator.values["running"]);
		// Having landed, air force still pushes either way once it leaves the ground.
		Play(1, "jump");
		Play(5);
		Play(1, "left");
		// After one airborne frame of left from rest, x is -2.4: air force is added gradually,
		// unlike the instant ground speed.
		Assert.Equal(-2.4f, Player.rigidbody2D.velocity.x, 3);
	}

	[Fact]
	public void Jump_lifts_more_while_held_and_landing_sounds() {
		Load(1, false);
		Play(5);
		Play(1, "jump");
		Assert.Equal(18, Player.rigidbody2D.velocity.y);
		Assert.True(Played("jump"));
		Play(1, "jump");
		// A second held frame adds 3.6 of lift and loses one frame of gravity, 98.1 × 0.02 =
		// 1.962, giving 19.638.
		Assert.Equal(18 + 3.6f - 98.1f * 0.02f, Player.rigidbody2D.velocity.y, 3);
		// The land clip is checked over this Play only, because Play clears the played list before
		// stepping.
		Play(100);
		Assert.True(Played("land"));
	}

	[Fact]
	public void Feet_on_the_ground_set_grounded_and_leaving_clears_it() {
		Load(1, false);
		Player.transform.position = new Vector3(0, 10, 0);
		// Dropped from y 10, sixty frames (1.2 s) are enough to settle at the standing height of
		// 2.75.
		Play(60);
		Assert.Equal(2.75f, Player.transform.position.y, 3);
		Assert.True(Player.grounded);
		Assert.Equal(true, Player.animator.values["grounded"]);
		Play(1, "jump");
		Play(10);
		Assert.False(Player.grounded);
		Assert.Equal(false, Player.animator.values["grounded"]);
	}

	[Fact]
	public void A_shot_pushes_back_and_follows_the_player_for_two_seconds() {
		Load(1, false);
		// The shot is fired in the air, two frames after the jump; there the push-back to -10 on x
		// is not undone by ground running.
		Play(5);
		Play(1, "jump");
		Play(2);
		Play(1, "fire");
		Assert.Equal(-10, Player.rigidbody2D.velocity.x, 3);
		Play(1);
		scr_shot shot = All<scr_shot>().Single();
		Assert.Equal(1, shot.psystem.particleCount);
		float offset = shot.transform.position.x - Player.transform.position.x;
		// Ten frames later the shot keeps the same x offset from the player, so it moves with the
		// player rather than staying where fired.
		Play(10);
		Assert.Equal(offset, shot.transform.position.x - Player.transform.position.x, 3);
		// By now 112 frames (2.24 s) have passed since firing, past the two-second life.
		Play(100);
		Assert.Empty(All<scr_shot>());
	}

	[Fact]
	public void Aiming_down_is_cleared_only_on_the_ground() {
		Load(1, false);
		Play(5);
		// Aim 1 means aiming down, both in the shared global and in the animator.
		Play(1, "down");
		Assert.Equal(1, @global.player_aim);
		Assert.Equal(1, Player.animator.values["aim"]);
		Play(1, "down jump");
		// Still 1 in the air after the down-jump; the 100 frames that follow let the player land,
		// and only then does aim return to 0.
		Play(5);
		Assert.Equal(1, @global.player_aim);
		Play(100);
		Assert.Equal(0, @global.player_aim);
		Assert.Equal(0, Player.animator.values["aim"]);
	}

	[Fact]
	public void An_enemy_landed_on_is_swallowed_held_and_spat_out() {
		Load(1);
		// The walker is removed so the only enemy under x 70 is the shooter.
		UnityEngine.Object.Destroy(Enemy(0).gameObject);
		scr_enemy1 shooter = Enemy(1);
		Player.transform.position = new Vector3(70, 12, 0);
		// Dropping from (70, 12) while holding down lands the player on the shooter. It is
		// parented to the cane, its Rigidbody2D is removed, and the gun sprite turns to loaded.
		Play(40, "down");
		Assert.Equal(shooter.transform, @global.swallowed_enemy);
		Assert.Null(shooter.GetComponent(typeof(Rigidbody2D)));
		Assert.Contains(All<scr_destroy>(), d => d.gameObject.name == "swallow effect");
		Assert.Equal(Player.cane, shooter.transform.parent);
		Assert.Equal("loaded", Player.shotgunRend.sprite.name);
		// Firing while loaded spawns the shot2 prefab. It also throws the body: layer 14, gravity
		// 10, mass 2, velocity (70, 10). It empties the gun and clears swallowed_enemy.
		Play(1, "fire");
		Assert.Equal("shot2", All<scr_shot>().Single().gameObject.name);
		Assert.Equal(14, shooter.gameObject.layer);
		Assert.Equal(10, shooter.rigidbody2D.gravityScale);
		Assert.Equal(2, shooter.rigidbody2D.mass);
		Assert.Equal(new Vector2(70, 10), shooter.rigidbody2D.velocity);
		Assert.Equal("empty", Player.shotgunRend.sprite.name);
		Assert.False(@global.swallowed_enemy);
		Play(1);
		Assert.Equal(true, shooter.animator.values["shot"]);
		Assert.True(shooter.psyst.isPlaying);
		Assert.True(Played("enemy fly"));
	}

	[Fact]
	public void Walking_enemy_turns_at_walls_and_at_the_ground_end() {
		Load(1);
		scr_enemy1 walker = Enemy(0);
		Play(5);
		// The walker starts facing left at speed 10. A gfx scale of 1 is its left-facing look, and
		// -1 is its right-facing look.
		Assert.Equal(-10, walker.rigidbody2D.velocity.x);
		Assert.Equal(1, walker.gfx.localScale.x);
		// At x -7 the walker meets a wall within 30 frames and turns right.
		walker.transform.position = new Vector3(-7, 1, 0);
		Play(30);
		Assert.False(walker.face_left);
		Assert.Equal(10, walker.rigidbody2D.velocity.x);
		Assert.Equal(-1, walker.gfx.localScale.x);
		// Placed at x 66 facing right, it reaches the end of the ground and turns back, so its x
		// ends below 66.
		walker.transform.position = new Vector3(66, 1, 0);
		Play(30);
		Assert.True(walker.face_left);
		Assert.True(walker.transform.position.x < 66);
		// face_left is reset so the walker heads right again. At x 147 it turns at the far end of
		// the ground.
		walker.face_left = false;
		walker.transform.position = new Vector3(147, 1, 0);
		Play(30);
		Assert.True(walker.face_left);
	}

	[Fact]
	public void Shooting_enemy_fires_at_a_near_player_and_faces_it() {
		Load(1);
		UnityEngine.Object.Destroy(Enemy(0).gameObject);
		scr_enemy1 shooter = Enemy(1);
		// The player stands at the ground height 2.75, left of the shooter and near it. Within 60
		// frames one bullet flies left at 10.
		Player.transform.position = new Vector3(40, 2.75f, 0);
		Play(60);
		Assert.Equal(-10, All<scr_enemy_bullet>().Single().rigidbody2D.velocity.x);
		Assert.Equal(true, shooter.animator.values["shoot"]);
		// Moving the player to x 100, right of the shooter, turns the shooter within a single
		// frame.
		Player.transform.position = new Vector3(100, 2.75f, 0);
		Play(1);
		Assert.False(shooter.face_left);
		Assert.Equal(-1, shooter.gfx.localScale.x);
	}

	[Fact]
	public void A_thrown_body_knocks_a_walking_enemy_flying() {
		Load(1);
		scr_enemy1 walker = Enemy(0), shooter = Enemy(1);
		Play(5);
		// Putting the shooter on layer 14, the thrown layer, sets the die animation and swaps its
		// active collider from collider1 to collider2.
		shooter.gameObject.layer = 14;
		Play(1);
		Assert.Equal(true, shooter.animator.values["die"]);
		Assert.False(shooter.collider1.enabled);
		Assert.True(shooter.collider2.enabled);
		// A thrown body 1.5 units right of the walker knocks it onto layer 14 with an upward speed
		// of 15. The hit also spawns a hit effect and plays a quote.
		shooter.transform.position = walker.transform.position + new Vector3(1.5f, 0, 0);
		Play(1);
		Assert.Equal(14, walker.gameObject.layer);
		Assert.Equal(15, walker.rigidbody2D.velocity.y);
		Assert.Contains(All<scr_destroy>(), d => d.gameObject.name == "hit");
		Assert.Contains(AudioSource.played, c => c.name.StartsWith("quote"));
		// After 50 more frames the thrown shooter ends on layer 17.
		Play(50);
		Assert.Equal(17, shooter.gameObject.layer);
	}

	[Fact]
	public void A_touch_takes_life_fills_the_bar_and_hurts() {
		Load(1);
		// With enemies left in place, the walker reaches the player within 100 frames. The lifebar
		// fill is life over 100: 65 gives 0.65.
		Play(100);
		Assert.Equal(65, @global.player_life);
		Assert.Equal(0.65f, @global.lifebar.fillAmount, 3);
		Assert.Equal(true, Player.animator.values["hurt"]);
		Assert.True(Played("hurt"));
	}

	[Fact]
	public void A_quote_plays_with_the_talk_animation() {
		Load(1, false);
		Play(5);
		// Setting say_quote by hand triggers the same quote path that a knock uses.
		@global.say_quote = true;
		Play(1);
		Assert.Contains(AudioSource.played, c => c.name.StartsWith("quote"));
		Assert.Equal(true, Player.animator.values["talk"]);
		// The talk flag is false again after 60 frames (1.2 s).
		Play(60);
		Assert.Equal(false, Player.animator.values["talk"]);
	}

	[Fact]
	public void Falling_twenty_below_the_bottom_removes_an_enemy_and_reloads_for_the_player() {
		Load(1);
		// With the bottom at -25, y -46 is 21 below it, just past the 20-unit margin.
		Assert.Equal(-25, @global.level_bottom);
		scr_enemy1 walker = Enemy(0);
		walker.transform.position = new Vector3(20, -46, 0);
		Play(1);
		// A Unity object compares false once destroyed, which is how the removal is seen.
		Assert.False(walker);
		Transform player = Player.transform;
		player.position = new Vector3(0, -46, 0);
		Play(1);
		// The player instead reloads level 1. A new player exists while the old transform is
		// destroyed.
		Assert.False(player);
		Assert.Equal(1, Application.loadedLevel);
		Assert.True(Player);
	}

	[Fact]
	public void Camera_follows_ahead_and_above_and_moves_the_backgrounds() {
		Load(1, false);
		Play(100, "right");
		Play(150);
		scr_camera cam = All<scr_camera>()[0];
		Vector3 at = cam.transform.position;
		// After 150 frames with no input the camera has caught up: it sits 2 units ahead of the
		// player on x and 3 above on y.
		Assert.Equal(Player.transform.position.x + 2, at.x, 2);
		Assert.Equal(Player.transform.position.y + 3, at.y, 2);
		// Parallax: bg1 follows at 0.75 of camera height plus 5, and bg2 at 0.4 plus 10. The
		// texture offsets scroll at x / 2000 and x / 800, so the farther layer drifts slower.
		Assert.Equal(at.y * 0.75f + 5, cam.bg1.position.y, 3);
		Assert.Equal(at.y * 0.4f + 10, cam.bg2.position.y, 3);
		Assert.Equal(at.x / 2000, cam.bg1rend.material.mainTextureOffset.x, 5);
		Assert.Equal(at.x / 800, cam.bg2rend.material.mainTextureOffset.x, 5);
		// A shake of 1 drops to 0.92 after two frames and moves the camera off its resting point.
		@global.cam_shake = 1;
		Play(2);
		Assert.Equal(0.92f, @global.cam_shake, 3);
		Assert.True(System.Math.Abs(cam.transform.position.x - at.x) + System.Math.Abs(cam.transform.position.y - at.y) > 0.01f);
	}

	[Fact]
	public void Clouds_drift_right_and_come_back_at_a_new_height() {
		Load(0);
		// Index 2 simply takes the third cloud on level 0. Its sprite must be one of its own
		// clouds.
		scr_cloud cloud = All<scr_cloud>()[2];
		Assert.Contains(((SpriteRenderer) cloud.GetComponent("SpriteRenderer")).sprite, cloud.clouds);
		float x = cloud.transform.localPosition.x;
		Play(1);
		Assert.True(cloud.transform.localPosition.x > x);
		// Past x 0.7 the cloud wraps to -0.7 in one frame. Its new height is picked between 0.1
		// and 0.43.
		cloud.transform.localPosition = new Vector3(0.7f, 0.3f, 0);
		Play(1);
		Assert.Equal(-0.7f, cloud.transform.localPosition.x);
		Assert.InRange(cloud.transform.localPosition.y, 0.1f, 0.43f);
	}

	[Fact]
	public void Life_bar_registers_its_image() {
		Load(1);
		// The level's only UI Image becomes @global.lifebar once the level is built.
		Assert.Same(All<Image>().Single(), @global.lifebar);
	}

	[Fact]
	public void Music_outlives_level_loads_until_the_boss() {
		Load(0);
		scr_musicplayer first = All<scr_musicplayer>().Single();
		Assert.Equal(first.transform, @global.music_player);
		Assert.True(first.audio.isPlaying);
		// Loading level 1 keeps the very same music player instance, so no duplicate is made.
		// Level 2, the boss level, removes it and clears the global.
		Application.LoadLevel(1);
		Play(3);
		Assert.Same(first, All<scr_musicplayer>().Single());
		Application.LoadLevel(2);
		Play(3);
		Assert.False(@global.music_player);
		Assert.Empty(All<scr_musicplayer>());
	}

	[Fact]
	public void Intro_loads_the_next_level_after_16_seconds() {
		Load(0);
		// 798 frames are 15.96 s, so the intro is still on level 0. Three more frames pass 16 s
		// and level 1 loads.
		Play(798);
		Assert.Equal(0, Application.loadedLevel);
		Play(3);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void Level_end_loads_the_next_level_for_the_player_alone() {
		Load(1);
		// An enemy at the level end does not trigger the next level; only the player at x 139
		// does.
		Enemy(0).transform.position = new Vector3(140, 1, 0);
		Play(2);
		Assert.Equal(1, Application.loadedLevel);
		Player.transform.position = new Vector3(139, 2.75f, 0);
		Play(2);
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void Boss_looks_at_the_player_and_walks_to_it() {
		Load(2);
		scr_boss1 boss = All<scr_boss1>()[0];
		Animator animator = (Animator) boss.GetComponent(typeof(Animator));
		// At load the player is left of the boss, so the eye is offset left by 0.23.
		Assert.Equal(-0.23f, boss.eye.localPosition.x, 3);
		// These messages stand in for the boss's animation events, which would otherwise start
		// phase 1 and allow walking.
		boss.gameObject.SendMessage("Phase", 1);
		boss.gameObject.SendMessage("CanMove", 1);
		Play(50);
		// In 50 frames (1 s) the boss walks from x 40 to about 36, which is 4 units a second
		// toward the player.
		Assert.Equal(40 - 4, boss.transform.position.x, 1);
		Assert.Equal(true, animator.values["moving"]);
		// With the player 2 units away the boss stops walking. Its x is unchanged ten frames
		// later, and within 300 frames it attacks.
		Player.transform.position = new Vector3(boss.transform.position.x - 2, 2.75f, 0);
		Play(1);
		float x = boss.transform.position.x;
		Play(10);
		Assert.Equal(false, animator.values["moving"]);
		Assert.Equal(x, boss.transform.position.x);
		Play(300);
		Assert.Equal(true, animator.values["attack"]);
	}

	[Fact]
	public void Boss_animation_events_hold_toss_fire_and_sound() {
		Load(2);
		scr_boss1 boss = All<scr_boss1>()[0];
		// CreateEnemy 0 puts a copy of enemy 0 in palm 0. It sits on layer 17 as a trigger, with
		// its script disabled until tossed.
		boss.gameObject.SendMessage("CreateEnemy", 0);
		scr_enemy1 held = All<scr_enemy1>().Single();
		Assert.Equal(boss.palm[0], held.transform.parent);
		Assert.Equal(17, held.gameObject.layer);
		Assert.True(((BoxCollider2D) held.GetComponent(typeof(BoxCollider2D))).isTrigger);
		Assert.False(held.enabled);
		Play(5);
		// TossEnemy unparents the held enemy, puts it on layer 12 and enables it. Its x velocity
		// is twice the x distance to the player, so it lands near the player.
		boss.gameObject.SendMessage("TossEnemy");
		Assert.Null(held.transform.parent);
		Assert.Equal(12, held.gameObject.layer);
		Assert.True(held.enabled);
		Assert.Equal((Player.transform.position.x - held.transform.position.x) * 2, held.rigidbody2D.velocity.x, 3);
		// BulletFire aims one bullet at the player, below and to the left, at speed 15.
		boss.gameObject.SendMessage("BulletFire");
		Play(1);
		Vector2 aimed = All<scr_enemy_bullet>().Single().rigidbody2D.velocity;
		Assert.Equal(15, aimed.magnitude, 3);
		Assert.True(aimed.x < 0 && aimed.y < 0);
		boss.gameObject.SendMessage("Explode");
		boss.gameObject.SendMessage("Shake", 0.5f);
		boss.gameObject.SendMessage("SoundPlay", 2);
		boss.gameObject.SendMessage("IntroStep", 1f);
		boss.gameObject.SendMessage("MusicStart");
		Assert.Contains(All<scr_destroy>(), d => d.gameObject.name == "explosion");
		Assert.Equal(0.5f, @global.cam_shake);
		Assert.True(Played("boss sound 3") && Played("boss sound 7"));
		Assert.True(boss.music.isPlaying);
	}

	[Fact]
	public void A_thrown_body_on_the_weak_spot_takes_a_boss_hp() {
		Load(2);
		scr_boss1 boss = All<scr_boss1>()[0];
		Play(50);
		Spawn(boss.enemy[0], All<scr_boss1_weakspot>()[0].transform.position).gameObject.layer = 14;
		Play(2);
		Assert.Equal(2, boss.hp);
		Assert.Equal(true, ((Animator) boss.GetComponent(typeof(Animator))).values["hit"]);
	}

	[Fact]
	public void Timed_destroy_removes_its_object_after_its_time() {
		Load(1);
		Transform effect = Spawn(Enemy(0).hit, new Vector3(0, 0, 0));
		Play(50);
		Assert.True(effect);
		Play(2);
		Assert.False(effect);
	}

	[Fact]
	public void A_step_plays_one_of_the_four_steps() {
		Load(1);
		scr_steps steps = All<scr_steps>().Single();
		steps.gameObject.SendMessage("Step");
		Assert.Contains(AudioSource.played, c => steps.steps.Contains(c));
	}
}
