/*
 * Keeps one persistent music object: the first registers and plays, and later copies destroy
 * themselves.
 */
using UnityEngine;

public class scr_musicplayer : MonoBehaviour {

	public void Start() {
	if (!@global.music_player) {
			@global.music_player = transform;
			audio.Play();
		} else {
			Destroy(gameObject);
		}
		DontDestroyOnLoad(gameObject);
	}
}
