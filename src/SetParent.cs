using UnityEngine;

public class SetParent : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Detaches at start so it no longer moves with its former parent.
        transform.parent = null;
    }
}
