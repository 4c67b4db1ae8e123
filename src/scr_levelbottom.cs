/*
 * Publishes this object's starting height as @global.level_bottom, which scr_player checks to
 * detect a fall.
 */
using UnityEngine;

public class scr_levelbottom : MonoBehaviour {

	public void Start() {
		@global.level_bottom = transform.position.y;
	}
}
