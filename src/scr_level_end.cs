/*
 * Loads the next scene when the transform stored in @global.pref_player enters this trigger.
 */
using UnityEngine;

public class scr_level_end : MonoBehaviour {

	public void OnTriggerEnter2D(Collider2D other) {
		if (other.transform == @global.pref_player) Application.LoadLevel(Application.loadedLevel+1);
	}
}
