/*
 * Keeps scr_player.grounded true while anything overlaps this trigger, and false after exit.
 */
using UnityEngine;

public class scr_grounder : MonoBehaviour {

	public scr_player scr;
	
	public void OnTriggerStay2D() {
		scr.grounded = true;
	}
	
	public void OnTriggerExit2D() {
		scr.grounded = false;
	}
}
