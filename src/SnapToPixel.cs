/*
 * Each LateUpdate, moves the child PixelCamera to this object's position, truncated toward zero to
 * a multiple of one pixel (1/pixelsPerUnit units), keeping z.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SnapToPixel : MonoBehaviour
{
    private PixelCamera cam;

    private float pixelSize;

    private void Start()
    {
        cam = GetComponentInChildren<PixelCamera>();

        pixelSize = 1f / cam.pixelsPerUnit;
    }

    void LateUpdate()
    {
        Vector3 pos = transform.position;
        Vector3 pPos = new Vector3(pos.x - (pos.x % pixelSize), pos.y - (pos.y % pixelSize), pos.z);
        cam.transform.position = pPos;
    }
}
