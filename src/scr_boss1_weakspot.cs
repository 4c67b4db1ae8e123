/*
 * Lowers the boss's hp by one when a layer-14 body collides, at most once per second.
 */
using UnityEngine;

public class scr_boss1_weakspot : MonoBehaviour
{
    public scr_boss1 scr;
    private float last_hit;

    public void OnCollisionEnter2D(Collision2D coll) {
        if (coll.gameObject.layer == 14)
        {
            if (this.last_hit < (Time.time - 1))
            {
                this.scr.hp -= 1;
                this.last_hit = Time.time;
            }
        }
    }
}
