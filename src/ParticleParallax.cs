/*
 * Moves this object against the camera's motion on the enabled axes, scaled by speed, and wraps it
 * to the far bound once it passes the negative one.
 */
using UnityEngine;

public class ParticleParallax : MonoBehaviour {

    private float deltaX, deltaY;
    public float speed;

    public float parallaxWidth,parallaxHeight;
    public bool moveX,moveY;
    private Vector2 lastPos;

    // Use this for initialization
    void Start()
    {
        lastPos = Camera.main.transform.position;
        deltaX = Camera.main.transform.position.x - transform.position.x;
        deltaY = Camera.main.transform.position.y - transform.position.y;
    }

    // Update is called once per frame
    private void LateUpdate()
    {
        if (moveX)
        {
            // Example: with speed 0.5 and a camera move of +2, deltaX drops by 1. When it reaches
            // -parallaxWidth it is reset to +parallaxWidth, so the layer loops.
            deltaX -= (Camera.main.transform.position.x - lastPos.x) * speed;
            transform.localPosition = new Vector3(deltaX, transform.localPosition.y, 0);

            if (deltaX <= -parallaxWidth)
            {
                deltaX = parallaxWidth;
                transform.localPosition = new Vector3(24, transform.localPosition.y, 0);
            }
        }
        if (moveY)
        {
            deltaY -= (Camera.main.transform.position.y - lastPos.y) * speed;
            transform.localPosition = new Vector3(transform.localPosition.x, deltaY, 0);

            if (deltaY <= -parallaxHeight)
            {
                deltaY = parallaxHeight;
                transform.localPosition = new Vector3(transform.localPosition.x, 13.5f, 0);
            }
        }
        // Saved after both axes so that the next frame measures only that frame's camera movement.
        lastPos = Camera.main.transform.position;
    }
}
