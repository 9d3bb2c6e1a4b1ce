using UnityEngine;

public class Spin : MonoBehaviour
{
	// Update is called once per frame
	void Update ()
    {
        // Turns 90 degrees per second around the Y axis.
        transform.Rotate(0, 90 * Time.deltaTime, 0);
    }
}
