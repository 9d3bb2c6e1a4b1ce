/*
 * Runs the second boss stage on three timers that advance every frame. A ball timer spawns balls
 * at spawnPose2. A spider timer spawns spiders at spawnPose3, moving with dirX -1, and picks a new
 * random wait after each one. When phaseActiveTimeMax has passed, the object sets BossShaft to
 * phase 2 with a pause, resets its timers and deactivates itself.
 */
using UnityEngine;

public class ShaftBossPhase2 : MonoBehaviour
{
    public BossShaft bossShaft;
    public GameObject ballGO;
    public GameObject spiderGO;
    public Transform spawnPose1;
    public Transform spawnPose2;
    public Transform spawnPose3;
    public float ballDelayMax;
    public float spiderDelayMax;
    public float additionalTime;
    public float randomAdditionalSpiderTime;
    public float phaseActiveTimeMax;
    public float spiderDelayMaxControl;
    float ballDelayCurrent;
    float spiderDelayCurrent;
    float phaseActiveTimeCurrent;
    bool halfed = false;
    bool bossIsDead;
    public float ballDelayMaxNormal;
    public float ballDelayMaxEasy;

    private void Start()
    {
        SetDifficulty();
    }

    /// <summary>
    /// Only difficulties 0 and 1 are mapped; any other value keeps the serialized ballDelayMax.
    /// </summary>
    void SetDifficulty()
    {
        switch (Manager.difficulty)
        {
            case 0:
                ballDelayMax = ballDelayMaxEasy;
                break;
            case 1:
                ballDelayMax = ballDelayMaxNormal;
                break;
        }
    }

    public void ResetPhase()
    {
        // The spider wait goes back to its base value, dropping the last random extra.
        spiderDelayMax = spiderDelayMaxControl;
        // Starting the ball timer at ballDelayMax makes the first ball spawn on the first active
        // frame.
        ballDelayCurrent = ballDelayMax;
        spiderDelayCurrent = 0f;
        phaseActiveTimeCurrent = 0f;
    }

    public void DestroyBoss()
    {
        bossIsDead = true;
    }

    private void Update()
    {
        if (bossIsDead)
        {
            return;
        }

        ballDelayCurrent += Time.deltaTime;
        if (ballDelayCurrent >= ballDelayMax)
        {
            ballDelayCurrent = 0f;
            GameObject ball = Instantiate(ballGO, spawnPose2.position, spawnPose2.rotation);
            // The wait alternates. After a plain ball the next wait shrinks by additionalTime, and
            // after a ball given CustomSetup1 it grows back. With ballDelayMax 2 and
            // additionalTime 0.5 the waits run 1.5, 2, 1.5, and so on. ResetPhase does not touch
            // halfed or ballDelayMax, so both carry over into the next activation.
            if (halfed)
            {
                ball.GetComponent<BossShaftJumpingBullet>().CustomSetup1();
                ballDelayMax += additionalTime;
            }
            else
            {
                ballDelayMax -= additionalTime;
            }
            halfed = !halfed;
        }
        spiderDelayCurrent += Time.deltaTime;
        if (spiderDelayCurrent >= spiderDelayMax)
        {
            spiderDelayCurrent = 0f;
            GameObject spider = Instantiate(spiderGO, spawnPose3.position, spawnPose3.rotation);
            spider.GetComponent<AI_Humster>().dirX = -1f;
            // The next spider wait is the base value plus a random extra between 0 and
            // randomAdditionalSpiderTime.
            spiderDelayMax = spiderDelayMaxControl + Random.Range(0f, randomAdditionalSpiderTime);
        }
        phaseActiveTimeCurrent += Time.deltaTime;
        if (phaseActiveTimeCurrent >= phaseActiveTimeMax)
        {
            bossShaft.currentPhase = 2;
            bossShaft.pauseBetweenPhases = true;
            bossShaft.phaseEnabled = false;
            ResetPhase();
            gameObject.SetActive(false);
        }
    }
}
