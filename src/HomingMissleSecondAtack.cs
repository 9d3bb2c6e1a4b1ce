using UnityEngine;

public class HomingMissleSecondAtack : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Detached from its parent so it moves on its own, unaffected by the parent's later
        // motion.
        transform.parent=null;
    }
}
