/*
 * Spawns a ball every spawnDelayMax seconds, swapping in a plasma ball at the interval set by
 * plasmaBallNumber. Each ball gets its direction and x limits, then is parented under
 * destroyableParent. Start picks the delay from difficulty 0 or 1.
 */
using UnityEngine;

public class ShaftMinibossBallSpawner : MonoBehaviour
{
    public float spawnDelayMax;
    public float spawnDelayMaxNormal;
    public float spawnDelayMaxEasy;
    float spawnDelayCurrent;
    public GameObject ballPrefab;
    public GameObject plasmaBallPrefab;
    public GameObject destroyableParent;
    public int dirX;
    public int plasmaBallNumber;
    int currentPlasmaBallNumber;
    public Transform destroyPosX;
    public Transform startPosX;
    public Transform finishPosX;
    public bool plasmaBanned;

    void Start()
    {
        SetDifficulty();
        // With plasma banned, the counter sits at -1 and is never incremented. With
        // plasmaBallNumber at zero or more, only regular balls spawn.
        if (plasmaBanned) currentPlasmaBallNumber = -1;
    }

    void SetDifficulty()
    {
        switch(Manager.difficulty)
        {
            case 0:
                spawnDelayMax = spawnDelayMaxEasy;
                break;
            case 1:
                spawnDelayMax = spawnDelayMaxNormal;
                break;
        }
    }

    void Update()
    {
        spawnDelayCurrent += Time.deltaTime;
        if(spawnDelayCurrent >= spawnDelayMax)
        {
            if (!plasmaBanned)
            {
                // The counter rises before the check. With plasmaBallNumber 3, it reads 1 and 2
                // for two regular balls, then 3 spawns a plasma ball and resets it to 0, repeating
                // every three spawns.
                currentPlasmaBallNumber++;
            }
            spawnDelayCurrent = 0;
            if (currentPlasmaBallNumber < plasmaBallNumber)
            {
                GameObject ball = Instantiate(ballPrefab, transform.position, transform.rotation);
                ball.GetComponent<ShaftMinibossBall>().SetUpFlyer(dirX, destroyPosX.transform.position.x);
                ball.transform.parent = destroyableParent.transform;
            }
            else
            {
                currentPlasmaBallNumber = 0;
                GameObject plasmaBall = Instantiate(plasmaBallPrefab, transform.position, transform.rotation);
                plasmaBall.GetComponent<ShaftMinibossPlasmaBall>().SetUpFlyer(dirX, destroyPosX.transform.position.x, startPosX.position.x, finishPosX.position.x);
                plasmaBall.transform.parent = destroyableParent.transform;
            }
        }
    }
}
