// The rules and branches the jobs rest on, grouped by the part they belong to.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// These tests use the same Load and Play frame stepping. At 50 frames a second, the counts below
/// convert to the times in the test names.
/// </summary>
public class RuleTests : Game {
	/// <summary>
	/// Returns the bullet prefab itself from the engine's object list, not a live bullet, so it can
	/// be spawned on the player at will.
	/// </summary>
	static Transform Bullet() {
		return Engine.objects.First(o => o.prefab && o.name == "bullet").transform;
	}

	static scr_boss1 Boss() {
		return All<scr_boss1>()[0];
	}

	[Fact]
	public void Air_speed_is_capped_at_player_speed() {
		Load(1, false);
		Play(5);
		// Ten frames of jump with right and five more of right stay at 15 in the air, not above
		// it.
		Play(10, "jump right");
		Play(5, "right");
		Assert.False(Player.grounded);
		Assert.Equal(15, Player.rigidbody2D.velocity.x);
	}

	[Fact]
	public void Damage_waits_two_seconds_and_only_life_below_zero_reloads() {
		Load(1);
		scr_enemy1 walker = Enemy(0);
		walker.speed = 0;
		Play(5);
		Transform player = Player.transform;
		// A bullet on the player costs 20 life: 100 becomes 80.
		Spawn(Bullet(), player.position);
		Play(1);
		Assert.Equal(80, @global.player_life);
		Play(75);
		Spawn(Bullet(), player.position);
		walker.transform.position = player.position;
		// This hit comes 77 frames (1.54 s) after the last one, inside the two-second wait. Life
		// stays 80, yet the bullet is still removed. The walker's speed is zeroed so it stays on
		// the player.
		Play(1);
		Assert.Equal(80, @global.player_life);
		Assert.Empty(All<scr_enemy_bullet>());
		Play(30);
		// At 20 life the next bullet brings life to exactly 0. The player survives, because only
		// life below 0 reloads the level.
		@global.player_life = 20;
		Spawn(Bullet(), player.position);
		Play(1);
		Assert.Equal(0, @global.player_life);
		Assert.True(player);
		Play(100);
		// After another 101 frames (2.02 s) a bullet takes life to -20, and the reload destroys
		// this player.
		Spawn(Bullet(), player.position);
		Play(1);
		Assert.False(player);
	}

	[Fact]
	public void Input_is_locked_for_half_a_second_after_damage() {
		Load(1, false);
		Play(5);
		Spawn(Bullet(), Player.transform.position);
		Play(1);
		// Twenty-one frames (0.42 s) after the hit, right still gives no speed. Fifteen more
		// frames (0.72 s) give the full 15.
		Play(20, "right");
		Assert.Equal(0, Player.rigidbody2D.velocity.x);
		Play(15, "right");
		Assert.Equal(15, Player.rigidbody2D.velocity.x);
	}

	[Fact]
	public void Shots_wait_shoot_delay() {
		Load(1, false);
		Play(5);
		Play(1, "fire");
		// The second fire comes 41 frames (0.82 s) after the first and is refused. The third comes
		// 54 frames (1.08 s) after it and shoots. The first shot still lives, so two exist.
		Play(40);
		Play(1, "fire");
		Assert.Single(All<scr_shot>());
		Play(12);
		Play(1, "fire");
		Assert.Equal(2, All<scr_shot>().Length);
	}

	[Fact]
	public void A_down_shot_lifts_and_power_jumps_next_to_a_jump() {
		Load(1, false);
		Play(5);
		Play(1, "down fire");
		// A down shot on the ground lifts the player at 100 / 3.
		Assert.Equal(100 / 3f, Player.rigidbody2D.velocity.y, 3);
		// Jumping right after, still aiming down, becomes a power jump at 62.5, with cane smoke
		// and its sound.
		Play(1, "down jump");
		Assert.Equal(62.5f, Player.rigidbody2D.velocity.y, 3);
		Assert.True(Player.canesmoke.isPlaying);
		Assert.True(Played("power jump"));
		Play(200);
		// The order also works the other way: a down shot fired right after a jump gives the same
		// 62.5.
		Play(1, "jump");
		Play(1, "down fire");
		Assert.Equal(62.5f, Player.rigidbody2D.velocity.y, 3);
	}

	[Fact]
	public void Swallowing_needs_aiming_down_from_above_and_an_empty_gun() {
		Load(1);
		scr_enemy1 walker = Enemy(0), shooter = Enemy(1);
		// Holding down on the ground for 100 frames swallows nothing, because nothing is landed on
		// from above.
		Play(100, "down");
		Assert.False(@global.swallowed_enemy);
		Play(1);
		// Falling on the shooter without holding down swallows nothing either.
		Player.transform.position = new Vector3(70, 12, 0);
		Play(40);
		Assert.False(@global.swallowed_enemy);
		Player.transform.position = new Vector3(70, 12, 0);
		Play(40, "down");
		Assert.Equal(shooter.transform, @global.swallowed_enemy);
		walker.speed = 0;
		// With the gun already loaded, landing on the still walker leaves swallowed_enemy on the
		// shooter. The walker keeps its Rigidbody2D.
		Player.transform.position = walker.transform.position + new Vector3(0, 11, 0);
		Play(40, "down");
		Assert.Equal(shooter.transform, @global.swallowed_enemy);
		Assert.True(walker.rigidbody2D);
	}

	[Fact]
	public void Only_a_moving_enemy_is_knocked_and_a_thrown_rock_breaks() {
		Load(2);
		// Enemy 1 is used twice: one copy becomes the thrown rock, and the other stands at x 30 as
		// the target that is not knocked.
		Transform rock = Spawn(Boss().enemy[1], new Vector3(10, 1, 0));
		Transform walker = Spawn(Boss().enemy[0], new Vector3(20, 1, 0));
		Transform standing = Spawn(Boss().enemy[1], new Vector3(30, 1, 0));
		Play(5);
		rock.gameObject.layer = 14;
		Play(1);
		rock.position = standing.position + new Vector3(1.5f, 0, 0);
		Play(1);
		// Hitting the standing copy leaves it on layer 12. The moving walker is knocked to layer
		// 14, and the rock breaks into rock parts.
		Assert.Equal(12, standing.gameObject.layer);
		rock.position = walker.position + new Vector3(1.5f, 0, 0);
		Play(1);
		Assert.Equal(14, walker.gameObject.layer);
		Assert.False(rock);
		Assert.Contains(All<scr_destroy>(), d => d.gameObject.name == "rock parts");
	}

	[Fact]
	public void Boss_attacks_three_times_then_attack2() {
		Load(2);
		Animator animator = (Animator) Boss().GetComponent(typeof(Animator));
		Boss().gameObject.SendMessage("Phase", 1);
		string[] attacks = new string[4];
		for (int i = 0; i < 4; i++) {
			// The first wait is 360 frames, and later waits are 210. Each round records every
			// attack trigger set, then clears them and sends FinishAttack, as the animation would.
			Play(i == 0 ? 360 : 210);
			attacks[i] = string.Join(",", animator.values.Keys.Where(k => k.StartsWith("attack")));
			animator.values.Remove("attack");
			animator.values.Remove("attack2");
			Boss().gameObject.SendMessage("FinishAttack");
		}
		Assert.Equal(new string[] { "attack", "attack", "attack", "attack2" }, attacks);
	}

	[Fact]
	public void Weak_spot_takes_at_most_one_hp_a_second_and_the_boss_dies_at_zero() {
		Load(2);
		Vector3 spot = All<scr_boss1_weakspot>()[0].transform.position;
		int[] hp = new int[4];
		for (int i = 0; i < 4; i++) {
			// The second body lands 12 frames (0.24 s) after the first hit and takes nothing. The
			// third lands 64 frames (1.28 s) after the first hit and takes one hp.
			Play(i == 1 ? 10 : 50);
			Spawn(Boss().enemy[0], spot).gameObject.layer = 14;
			Play(2);
			hp[i] = Boss().hp;
		}
		Assert.Equal(new int[] { 2, 2, 1, 0 }, hp);
		Assert.Equal(true, ((Animator) Boss().GetComponent(typeof(Animator))).values["die"]);
	}

	[Fact]
	public void Camera_never_goes_below_twenty_above_the_level_bottom() {
		Load(1, false);
		// At y -40 the camera holds at -5, which is the bottom of -25 plus 20.
		Player.transform.position = new Vector3(0, -40, 0);
		Play(10);
		Assert.Equal(-5, All<scr_camera>()[0].transform.position.y);
	}
}
