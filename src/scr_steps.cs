/*
 * Plays one of four footstep clips at random, at 0.2 volume.
 */
using UnityEngine;

public class scr_steps : MonoBehaviour {

	public AudioClip[] steps;

	public scr_steps() {
		steps = new AudioClip[4];
	}

	public void Step() {
		audio.PlayOneShot(steps[Random.Range(0, 4)], .2f);
	}
}
