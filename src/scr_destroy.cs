/*
 * Destroys its own GameObject time seconds after Start, one second by default.
 */
using UnityEngine;

public class scr_destroy : MonoBehaviour
{
    public float time;

    public scr_destroy() {
        this.time = 1;
    }

    public void Start() {
        UnityEngine.Object.Destroy(this.gameObject, this.time);
    }
}
