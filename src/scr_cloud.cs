/*
 * Moves a cloud sprite rightward at a random speed. Once its local x passes 0.7, it moves back to
 * -0.7 with a new sprite, height and speed, so the clouds loop across their parent.
 */
using UnityEngine;

public class scr_cloud : MonoBehaviour
{
    public Sprite[] clouds;
    private float speed;

    public scr_cloud() {
        this.clouds = new Sprite[4];
    }

    public void Start() {
        var rend = (SpriteRenderer)this.GetComponent("SpriteRenderer");
        // Random.Range(0, 4) with ints returns 0 to 3, matching the four sprite slots.
        rend.sprite = this.clouds[UnityEngine.Random.Range(0, 4)];
        this.speed = UnityEngine.Random.Range(3f, 6f);
    }

    public void Update() {
        Vector3 pos = this.transform.position;
        pos.x = this.transform.position.x + (this.speed * Time.deltaTime);
        this.transform.position = pos;
        if (this.transform.localPosition.x > 0.7f)
        {
            this.Reset();
        }
    }

    public void Reset() {
        Vector3 pos = this.transform.localPosition;
        pos.x = -0.7f;
        pos.y = UnityEngine.Random.Range(0.43f, 0.1f);
        this.transform.localPosition = pos;
        var rend = (SpriteRenderer)this.GetComponent("SpriteRenderer");
        rend.sprite = this.clouds[UnityEngine.Random.Range(0, 4)];
        // Resets use a 2–6 speed range, while Start uses 3–6.
        this.speed = UnityEngine.Random.Range(2f, 6f);
    }
}
