/*
 * Moves the object along x at speed units per second in fixed time steps until Time.time reaches
 * endTime, then logs the time and x position once.
 */
using UnityEngine;

public class TestFixedUpdate : MonoBehaviour {

    public float speed;
    public float endTime;
    Vector2 pos;
    bool finished;

    void FixedUpdate()
    {
        if (finished)
            return;
        if(Time.time >= endTime)
        {
            Debug.Log("FixedUpdate finished " + Time.time + " X: " + transform.position.x);
            finished = true;
            return;
        }
        // Assigning the Vector2 back to the position sets its z to 0.
        pos = transform.position;
        pos.x += Time.fixedDeltaTime*speed;
        transform.position = pos;
    }
}
