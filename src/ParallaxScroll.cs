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
    private float uvHeight, uvWidth;

    // Use this for initialization
    void Start()
    {
        // Converts size to UV per world unit: a width of 64 gives 16/64 = 0.25. The inspector
        // sizes are left as they are, since this also runs in the editor.
        uvHeight = (textureHeight/16)*16;
        uvHeight = 16f*(1f/uvHeight);

        uvWidth = (textureWidth/16)*16;
        uvWidth = 16f*(1f/uvWidth );

        lastPos = Camera.main.transform.position;
        
        textureRenderer = GetComponent<SpriteRenderer>();
        savedOffset = textureRenderer.sharedMaterial.GetTextureOffset("_MainTex");
    }

    // Update is called once per frame
    void LateUpdate()
    {
       
        offsetX = Camera.main.transform.position.x - lastPos.x;
        // Camera travel scaled by speed and UV size, plus auto scroll. x is pulled back by 1 only
        // once it passes 1; y is never wrapped.
        x += scrollSpeedX * offsetX*uvWidth + autoScrollX * Time.deltaTime;
        if (x > 1)
        {
            x -= 1;
        }

        offsetY = Camera.main.transform.position.y - lastPos.y;
        y += scrollSpeedY * offsetY*uvHeight;

        textureRenderer.sharedMaterial.SetTextureOffset("_MainTex", new Vector2(x, y));

        lastPos = Camera.main.transform.position;
    }

    void OnDisable()
    {
        textureRenderer.sharedMaterial.SetTextureOffset("_MainTex", savedOffset);
    }
}
