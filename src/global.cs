/*
 * Holds static game state that the other scripts share. Enemies and bullets read the player
 * transform and write player_life, lifebar and damage_time. The boss writes cam_shake, which the
 * camera reads and decays.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class @global : MonoBehaviour
{
    [NonSerialized] public static float level_bottom = 40;
    [NonSerialized] public static float player_life = 100;
    [NonSerialized] public static Transform music_player;
    [NonSerialized] public static Image lifebar;
    [NonSerialized] public static float cam_shake;
    [NonSerialized] public static float player_speed = 15;
    [NonSerialized] public static float player_jump = 36;
    [NonSerialized] public static bool player_left;
    [NonSerialized] public static float shoot_delay = 1;
    [NonSerialized] public static float shoot_force = 100;
    [NonSerialized] public static Transform pref_player;
    [NonSerialized] public static Transform pref_playercane;
    [NonSerialized] public static Transform pref_bulletdummy;
    [NonSerialized] public static Transform swallow_enemy;
    [NonSerialized] public static Transform swallowed_enemy;
    [NonSerialized] public static int player_aim;
    /// <summary>
    /// This starts ten seconds in the past, so the two-second cooldown check damage_time &lt;
    /// Time.time - 2 already passes at Time.time 0 (-10 &lt; -2).
    /// </summary>
    [NonSerialized] public static float damage_time = -10;
    [NonSerialized] public static bool say_quote;
}
