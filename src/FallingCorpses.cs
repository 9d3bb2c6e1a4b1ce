/*
 * Drops a corpse into place. Start lifts it by height above its spawn point, and Update lowers it
 * at fallingSpeed until it reaches the spawn y, where it stops.
 */
using UnityEngine;

public class FallingCorpses : MonoBehaviour
{
    bool moving;
    Vector2 pos;
    Vector2 desiredPos;

    public float height;
    public float fallingSpeed;




    // Start is called before the first frame update
    void Start()
    {
        moving = true;

        desiredPos = transform.position;
        pos = transform.position;

        pos.y += height;

        transform.position = pos;
    }

    // Update is called once per frame
    void Update()
    {
        if (moving)
        {

            pos.y -= fallingSpeed * Time.deltaTime;
            // The overshooting step is not applied, so the corpse rests at its last position above
            // the spawn height rather than exactly on it.
            if (pos.y < desiredPos.y)
            {
                moving = false;

            }
            else
            {
                transform.position = pos;
            }


        }
        
    }
   
}
