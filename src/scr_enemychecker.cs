/*
 * Trigger sensor that sets face_left on the scr_enemy1 found in its parents. A side sensor (bottom
 * false) acts when something enters it, and a bottom sensor acts when something leaves it; left
 * sensors store false, all others true.
 */
using UnityEngine;

public class scr_enemychecker : MonoBehaviour {
	
	public bool left;
	public bool bottom;
	private scr_enemy1 scr;

	public void OnTriggerEnter2D() {
		if (!bottom) {
			if (left) {
				scr = GetComponentInParent(typeof(scr_enemy1)) as scr_enemy1;
				scr.face_left = false;
			} else {
				scr = GetComponentInParent(typeof(scr_enemy1)) as scr_enemy1;
				scr.face_left = true;
			}
		}
	}
	
	public void OnTriggerExit2D() {
		if (bottom) {
			if (left) {
				scr = GetComponentInParent(typeof(scr_enemy1)) as scr_enemy1;
				scr.face_left = false;
			} else {
				scr = GetComponentInParent(typeof(scr_enemy1)) as scr_enemy1;
				scr.face_left = true;
			}
		}
	}
}
