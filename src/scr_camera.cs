/*
 * Moves the camera each frame toward a point ahead of the player and keeps it at least 20 above
 * level_bottom. It adds decaying noise shake from cam_shake and moves two backgrounds for
 * parallax. Start records each background's offset from the camera, which LateUpdate reuses as the
 * vertical base.
 */
using UnityEngine;

public class scr_camera : MonoBehaviour
{
    public Transform bg1;
    public Renderer bg1rend;
    public Transform bg2;
    public Renderer bg2rend;
    private Vector2 shake;
    private Vector3 bg1_basepos;
    private Vector3 bg2_basepos;

    public void Start() {
        this.bg1_basepos = (this.bg1.position - this.transform.position);
        this.bg2_basepos = (this.bg2.position - this.transform.position);
    }

    public void LateUpdate() {
        Vector2 offset = new Vector2(0, 0);
        if (@global.player_left)
        {
            offset.x = -2;
        } else
        {
            offset.x = 2;
        }

        Vector2 player_vel = @global.pref_player.rigidbody2D.velocity;
        if (player_vel.y < 0)
        {
            // The target drops only while the player falls. A vertical velocity of -20 lowers it 5
            // units.
            offset.y += (player_vel.y / 4);
        }

        Vector2 target = new Vector2((@global.pref_player.position.x + offset.x), (@global.pref_player.position.y + offset.y));
        Vector3 pos = this.transform.position;
        // Each frame closes deltaTime*5 of the gap, about 8% at 60 fps. The y target sits 3 above
        // the player.
        pos.x = Mathf.Lerp(this.transform.position.x, target.x, (Time.deltaTime * 5));
        pos.y = Mathf.Lerp(this.transform.position.y, (target.y + 3), (Time.deltaTime * 5));
        this.transform.position = pos;
        // The clamp runs before the shake is added, so shake can still push the camera briefly
        // below the floor.
        if (this.transform.position.y < (@global.level_bottom + 20))
        {
            pos = this.transform.position;
            pos.y = @global.level_bottom + 20;
            this.transform.position = pos;
        }

        if (@global.cam_shake > 0)
        {
            // Each Perlin sample minus 0.5 gives roughly -0.5 to 0.5, which is scaled by
            // cam_shake.
            this.shake = new Vector2((-0.5f + Mathf.PerlinNoise((Time.time * 30), 0)), (-0.5f + Mathf.PerlinNoise(0, (Time.time * 30))));
            this.transform.position += ((Vector3)(this.shake * @global.cam_shake));
            @global.cam_shake -= (Time.deltaTime * 2);
        }

        Vector3 bg1pos = this.bg1.position;
        bg1pos.y = (this.transform.position.y * 0.75f) + this.bg1_basepos.y;
        this.bg1.position = bg1pos;
        Vector2 bg1offset = this.bg1rend.material.mainTextureOffset;
        // The far layer scrolls at x/2000 and the near one at x/800, so camera x 400 gives offsets
        // 0.2 and 0.5.
        bg1offset.x = this.transform.position.x / 2000;
        this.bg1rend.material.mainTextureOffset = bg1offset;
        Vector3 bg2pos = this.bg2.position;
        bg2pos.y = (this.transform.position.y * 0.4f) + this.bg2_basepos.y;
        this.bg2.position = bg2pos;
        Vector2 bg2offset = this.bg2rend.material.mainTextureOffset;
        bg2offset.x = this.transform.position.x / 800;
        this.bg2rend.material.mainTextureOffset = bg2offset;
    }
}
