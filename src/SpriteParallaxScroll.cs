/*
 * Scrolls the sprite material's texture offset in step with camera movement, plus a constant
 * horizontal drift, to give a parallax background. The offset is written to the shared material in
 * every LateUpdate, and the saved starting offset is put back when the component is disabled.
 */
using UnityEngine;

public class SpriteParallaxScroll : MonoBehaviour {

    SpriteRenderer textureRenderer;

    public float scrollSpeedX;
    public float scrollSpeedY;
    public float textureHeight;
    public float textureWidth;
    public float autoScrollX;
    Vector2 savedOffset;
	Vector2 lastPos;
    float x;
    float y;
    // Use this for initialization
    void Start()
    {
        // Divides by 16 and then inverts, so a width of 64 becomes 64/16 = 4 and then 1/4 = 0.25,
        // the offset change per world unit.
        textureHeight /= 16;
        textureHeight = 1 / textureHeight;
        textureWidth /= 16;
        textureWidth = 1 / textureWidth;

        textureRenderer = GetComponent<SpriteRenderer>();
        // sharedMaterial is shared by every renderer using this material, so the starting offset
        // is kept here and restored in OnDisable.
        savedOffset = textureRenderer.sharedMaterial.GetTextureOffset("_MainTex");
        lastPos = Camera.main.transform.position;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        offsetX = Camera.main.transform.position.x - lastPos.x;
        // A camera move of 1 unit with scrollSpeedX 0.5 and textureWidth 0.25 adds 0.125, while
        // autoScrollX adds its amount per second.
        x += scrollSpeedX * offsetX * textureWidth + autoScrollX * Time.deltaTime;
        if (x > 1)
        {
            x -= 1;
        }
        offsetY = Camera.main.transform.position.y - lastPos.y;
        y += scrollSpeedY * offsetY * textureHeight;
        textureRenderer.sharedMaterial.SetTextureOffset("_MainTex", new Vector2(x, y));
        lastPos = Camera.main.transform.position;

    }
    float offsetX;
    float offsetY;

    void OnDisable()
    {
        textureRenderer.sharedMaterial.SetTextureOffset("_MainTex", savedOffset);
    }
}
