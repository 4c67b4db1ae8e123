/*
 * Points a newly spawned shot along the player's aim: down for aim 1, and turned 180 degrees when
 * facing left with level aim. It then emits one matching particle and is destroyed after two
 * seconds.
 */
using UnityEngine;

public class scr_shot : MonoBehaviour {

	public ParticleSystem psystem;
	Vector3 basepos;

	public void Start() {
		if (@global.player_aim == 1) {
			Vector3 downAngles = transform.eulerAngles;
			downAngles.z = -90;
			transform.eulerAngles = downAngles;
		}
		if (@global.player_left && @global.player_aim == 0) {
			Vector3 leftAngles = transform.eulerAngles;
			leftAngles.z = transform.eulerAngles.z + 180;
			transform.eulerAngles = leftAngles;
		}
		psystem.startRotation = (-transform.eulerAngles.z)*Mathf.Deg2Rad;
		psystem.Emit(1);
		Destroy(gameObject, 2);
		// Stores the spawn offset so that LateUpdate carries the shot along with the player.
		basepos = transform.position - @global.pref_player.position;
	}

	public void LateUpdate() {
		transform.position = @global.pref_player.position + basepos;
	}
}
