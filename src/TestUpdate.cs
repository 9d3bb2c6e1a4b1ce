/*
 * Moves the object along x at speed units per second using each frame's delta time until Time.time
 * reaches endTime, then logs the time and x position once.
 */
using UnityEngine;

public class TestUpdate : MonoBehaviour {

    public float speed;
    public float endTime;
    Vector2 pos;
    bool finished;

    // Update is called once per frame
    void Update()
    {
        if (finished)
            return;
        if(Time.time >= endTime)
        {
            Debug.Log("Update finished " + Time.time + " X: " + transform.position.x);
            finished = true;
            return;
        }
        pos = transform.position;
        pos.x += Time.deltaTime*speed;
        transform.position = pos;
    }
}
