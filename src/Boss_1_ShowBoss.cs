using UnityEngine;

public class Boss_1_ShowBoss : MonoBehaviour
{
    public ChasePlayerCamera cam;
    public GameObject boss;
   

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The boss is activated once the camera has finished moving, and this helper destroys
        // itself so it fires only once.
        if (cam.changingPosition == false) {
            boss.GetComponent<AI_BOSS_1>().activated = true;
            Destroy(gameObject);
        }
    }
}
