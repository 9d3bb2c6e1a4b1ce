using UnityEngine;

public class MoveCamera : MonoBehaviour
{
    /// <summary>
    /// The speed is in units per second because the input is scaled by deltaTime.
    /// </summary>
    private float spd = 3.0f;

    // Update is called once per frame
    void Update ()
    {
        Vector2 move = new Vector2(Input.GetAxis("Horizontal") * spd, Input.GetAxis("Vertical") * spd);
        transform.Translate(move * Time.deltaTime);
    }
}
