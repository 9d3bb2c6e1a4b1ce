using UnityEngine;

public class ShaftMinibossFlySpawner : MonoBehaviour
{
    public float maxDelay;
    float currentDelay;
    public GameObject prefab;
    GameObject spawnedGO;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Spawns only on difficulty 2 or higher, and only one at a time; the delay starts counting
        // again once the spawned object is gone.
        if(spawnedGO == null && Manager.difficulty >= 2)
        {
            currentDelay += Time.deltaTime;
            if(currentDelay >= maxDelay)
            {
                currentDelay = 0;
                spawnedGO = Instantiate(prefab, transform.position, transform.rotation);
            }
        }
    }
}
