using UnityEngine;

public class CameraSetupForestLevel : MonoBehaviour
{
    public ChasePlayerCamera cam;

    // Use this for initialization
    void Start()
    {
        Manager.isPlayerLocked = false;
    }
}
