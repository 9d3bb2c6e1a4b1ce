/*
 * Every delayMax seconds, spawns one of five laser prefabs at spawnPos. A random walk picks the
 * index, so consecutive lasers come from neighbouring entries.
 */
using UnityEngine;

public class ShaftMinibossRedLaserSPawner : MonoBehaviour
{
    public Transform spawnPos;
    public float delayMax;
    float delayCurrent;
    public GameObject[] lasers;
    int lastRnd;
    int rndFinal;
    bool doRnd;
    private void Start()
    {
        lastRnd = 0;
    }

    void SpawnLaser()
    {
        int rnd = Random.Range(0, 2);
        doRnd = true;
        // Indices stay within 0 to 4, so lasers needs at least five entries. From 0 the next index
        // is always 1, and from 4 it is always 3; otherwise it steps down or up with equal odds.
        // lastRnd starts at 0, so the first spawn uses lasers[1].
        if (lastRnd == 0)
        {
            rndFinal = 1;
            doRnd = false;
        }
        if(lastRnd == 4)
        {
            rndFinal = 3;
            doRnd = false;
        }
        if(doRnd)
        {
            if (rnd == 0)
            {
                rndFinal = lastRnd - 1;
            }
            else
            {
                rndFinal = lastRnd + 1;
            }
        }
        Instantiate(lasers[rndFinal], spawnPos.position, transform.rotation);
        lastRnd = rndFinal;
    }
    // Update is called once per frame
    void Update()
    {
        delayCurrent += Time.deltaTime;
        if(delayCurrent >= delayMax)
        {
            delayCurrent = 0;
            SpawnLaser();
        }
    }
}
