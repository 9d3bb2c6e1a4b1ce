/*
 * Moves the player and the camera rig to one of two preset position pairs while P or O is held,
 * applying them again each frame. If both keys are held, the O pair wins because it is applied
 * last.
 */
using UnityEngine;

public class PositionChanger : MonoBehaviour
{
    public GameObject cameras;
    public GameObject player;
    public Vector3 pos1Camera;
    public Vector3 pos1Player;
    public Vector3 pos2Camera;
    public Vector3 pos2Player;
    void Update()
    {
        if (Input.GetKey("p"))
        {
            cameras.GetComponent<ChasePlayerCamera>().Teleport(pos1Camera);
            player.transform.position = pos1Player;
        }
        if (Input.GetKey("o"))
        {
            cameras.GetComponent<ChasePlayerCamera>().Teleport(pos2Camera);
            player.transform.position = pos2Player;
        }
    }
}
