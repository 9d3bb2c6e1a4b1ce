using UnityEngine;

/// <summary>
/// Also runs in the editor. sharedMaterial is the material asset shared by every renderer using it,
/// so OnDisable puts the saved offset back.
/// </summary>
[ExecuteInEditMode]
public class ParallaxScroll : MonoBehaviour {

    private SpriteRenderer textureRenderer;
    public float scrollSpeedX;
    public float scrollSpeedY;
    public float textureHeight, textureWidth,autoScrollX; // Высота и ширина спрайта

    private Vector2 savedOffset;
    private Vector2 lastPos;
    
    private float x, y, offsetX,offsetY;

    // Use this for initialization
    void Start()
    {
        textureHeight = (textureHeight/16)*16;
        // Converts size to UV per world unit: a width of 64 gives 16/64 = 0.25.
        textureHeight = 16f*(1f/textureHeight);

        textureWidth = (textureWidth/16)*16;
        textureWidth = 16f*(1f/textureWidth );
        
        textureRenderer = GetComponent<SpriteRenderer>();
        savedOffset = textureRenderer.sharedMaterial.GetTextureOffset("_MainTex");
    }

    // Update is called once per frame
    void LateUpdate()
    {
       
        offsetX = Camera.main.transform.position.x - lastPos.x;
        // Camera travel scaled by speed and UV size, plus auto scroll. x is pulled back by 1 only
        // once it passes 1; y is never wrapped.
        x += scrollSpeedX * offsetX*textureWidth + autoScrollX * Time.deltaTime;
        if (x > 1)
        {
            x -= 1;
        }

        offsetY = Camera.main.transform.position.y - lastPos.y;
        y += scrollSpeedY * offsetY*textureHeight;

        Vector2 v = new Vector2(x, y);
        textureRenderer.sharedMaterial.SetTextureOffset("_MainTex", v);

        lastPos = Camera.main.transform.position;
    }

    void OnDisable()
    {
        textureRenderer.sharedMaterial.SetTextureOffset("_MainTex", savedOffset);
    }
}
