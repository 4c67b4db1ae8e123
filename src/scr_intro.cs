/*
 * Logs Time.time every frame and loads the next scene once sixteen seconds have passed.
 */
using UnityEngine;

public class scr_intro : MonoBehaviour {

	public void Update() {
		print(Time.time);
		if (Time.time > 16) Application.LoadLevel(Application.loadedLevel+1);
	}	
}
