/*
 * Each frame, sizes an orthographic camera and its viewport so that the reference resolution,
 * times scaleCam, is drawn at a whole-number zoom and centred on screen, with any leftover space
 * left outside the viewport. Update does nothing while the referenced ChangeScreenSize reports
 * changing or bigSizeIsActive.
 */
using UnityEngine;

public enum PixelCamera2DBehaviour
{
    BestPixelPerfectFit,
    ScaleToFit
}

public class PixelCamera : MonoBehaviour
{
    public ChangeScreenSize changeScreenSize;

    public int scaleCam = 1;
    public int referenceHeight = 216;
    public int referenceWidth = 384;
    public int pixelsPerUnit = 16;

    private int renderWidth; //width of render wiew
    private int renderHeight; //height of render wiew
    private int actualWidth; //actual width
    private int actualHeight; //actual height

    private Camera cam;

    private void Awake()
    {
        cam = GetComponent<Camera>();
    }

    // Update is called once per frame
    void Update ()
    {
        if (changeScreenSize.changing || changeScreenSize.bigSizeIsActive)
        {
            return;
        }

        renderWidth = referenceWidth * scaleCam;
        renderHeight = referenceHeight * scaleCam;

        // The halving is integer division before the cast, so with a height of 216 and scaleCam 1,
        // 216/2 gives 108 and 108/16 gives an orthographic size of 6.75 units.
        cam.orthographicSize = (float)(renderHeight / 2) / pixelsPerUnit;

        // The division of two ints already floors, so 1080/216 gives a zoom of 5; a screen shorter
        // than renderHeight gives 0 and a zero-sized viewport.
        int zoom = Mathf.FloorToInt(Screen.height / renderHeight);

        actualHeight = renderHeight * zoom;
        actualWidth = renderWidth * zoom;

        //set camera dimension
        Rect viewport = cam.rect;

        viewport.width = (float)actualWidth / Screen.width;
        viewport.height = (float)actualHeight / Screen.height;
        viewport.x = (1 - viewport.width) / 2;
        viewport.y = (1 - viewport.height) / 2;

        cam.rect = viewport;
    }
}
