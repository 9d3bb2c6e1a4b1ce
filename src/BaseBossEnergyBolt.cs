/*
 * Moves left at speed and leaves a copy of bolt at its own position every spawnTimeMax. The object
 * destroys itself ten seconds after Start.
 */
using UnityEngine;

public class BaseBossEnergyBolt : MonoBehaviour
{
    public GameObject bolt;
    public float height;

    public float speed;

    public float spawnTimeMax;
    private float spawnTimeCurrent;

    private Vector3 pos;

    void Start()
    {
        Destroy(gameObject, 10f);
    }

    void Update()
    {     
        pos = transform.position;
        pos.x = pos.x - speed * Time.deltaTime;
        transform.position = pos;

        spawnTimeCurrent += Time.deltaTime;
        if (spawnTimeCurrent >= spawnTimeMax)
        {
            spawnTimeCurrent = 0;
            Instantiate(bolt, transform.position, transform.rotation);
        }
    }
}
