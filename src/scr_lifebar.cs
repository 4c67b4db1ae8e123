/*
 * Registers this object's Image component as @global.lifebar at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class scr_lifebar : MonoBehaviour {

	public void Start() {
		@global.lifebar = GetComponent("Image") as Image;
	}
}
