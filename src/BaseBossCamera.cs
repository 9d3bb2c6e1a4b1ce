/*
 * Watches the main camera in LateUpdate. The first time the camera's y is at or below yPos, it
 * activates the boss, blocks the chase camera, pins the camera's y to yPos and parents the
 * parallax to the camera. It then destroys itself, so this happens only once.
 */
using UnityEngine;

public class BaseBossCamera : MonoBehaviour
{
    public GameObject parallax;
    public GameObject boss;
    public ChasePlayerCamera cameraMain;
    
    public float yPos;

    void Start()
    {
        
    }

    void LateUpdate()
    {
        if(cameraMain.transform.position.y <= yPos)
        {
            boss.SetActive(true);
            cameraMain.blocked = true;
            Vector3 camPos = cameraMain.transform.position;
            camPos.y = yPos;
            cameraMain.transform.position = camPos;
            parallax.transform.parent = cameraMain.gameObject.transform;
            Destroy(gameObject);
        }
    }
}
