/*
 * Letterboxes or pillarboxes the camera to a 16:9 viewport whenever the screen size changes, in
 * edit mode too. Outside the editor, it clears the whole screen to black before each cull so the
 * bars stay black.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraResolution : MonoBehaviour
{
    private int ScreenSizeX = 0;
    private int ScreenSizeY = 0;

    private void RescaleCamera()
    {
        if (Screen.width == ScreenSizeX && Screen.height == ScreenSizeY) return;
        float ratio = 16f / 9f;
        float screenRatio = (float)Screen.width / Screen.height;
        // Example: 1920x1200 gives 1.6 / 1.778 = 0.9, so the view fills the width at 0.9 height
        // with y 0.05. 2560x1080 gives 1.333, so the width becomes 0.75 at x 0.125.
        float scaleHeight = screenRatio / ratio;
        var camera = GetComponent<Camera>();
        if (scaleHeight < 1)
        {
            Rect rect = camera.rect;
            rect.width = 1f;
            rect.height = scaleHeight;
            rect.x = 0;
            rect.y = (1 - scaleHeight) / 2;
            camera.rect = rect;
        }
        else
        {
            float scaleWidth = 1 / scaleHeight;
            Rect rect = camera.rect;
            rect.width = scaleWidth;
            rect.height = 1;
            rect.x = (1 - scaleWidth) / 2;
            rect.y = 0;
            camera.rect = rect;
        }
        ScreenSizeX = Screen.width;
        ScreenSizeY = Screen.height;
    }

    void OnPreCull()
    {
        if (Application.isEditor) return;
        Rect savedRect = Camera.main.rect;

        // The rect is widened to the full screen just for the clear, so the bars outside the
        // viewport are cleared too, and then restored.
        Camera.main.rect = new Rect(0, 0, 1, 1);
        GL.Clear(true, true, Color.black); // Clear the whole screen 
        Camera.main.rect = savedRect;

    }

    void Start()
    {
        RescaleCamera();
    }

    void Update()
    {
        RescaleCamera();
    }

}
