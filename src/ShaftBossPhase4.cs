/*
 * Runs a stage in which the gun holder travels toward dockingPos. It fires one bullet as its x
 * passes each of five bulletPos thresholds and halts for firingPauseTimeMax after each shot. Once
 * the holder is within minDeltaToFire of the dock, the stage waits until every spawned bullet is
 * destroyed, then sets BossShaft to phase 0 with a pause, resets and deactivates itself.
 * Difficulty picks the bullet prefab. ResetPhase creates the bullet list, so it must run before
 * the first Fire.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShaftBossPhase4 : MonoBehaviour
{
    public BossShaft bossShaft;
    int currentPhase = 0;
    List<GameObject> listOfBullets;
    public Animator gun1;
    public Animator gun1Cover;
    public GameObject gunHolder;
    public GameObject bulletPrefab;
    public GameObject bulletPrefabNormal;
    public GameObject bulletPrefabEasy;
    public Transform firePos1;
    public Transform dockingPos;
    public float minDeltaToFire;
    public float speed;
    public float firingPauseTimeMax;
    public float bulletPos1;
    public float bulletPos2;
    public float bulletPos3;
    public float bulletPos4;
    public float bulletPos5;
    float firingPauseTimeCurrent;
    bool bulletFired1;
    bool bulletFired2;
    bool bulletFired3;
    bool bulletFired4;
    bool bulletFired5;
    bool firingPause;
    bool endOfBullets;
    bool bossIsDead;

    private void Start()
    {
        SetDifficulty();
    }

    /// <summary>
    /// Only difficulties 0 and 1 are mapped; any other value keeps the serialized bulletPrefab.
    /// </summary>
    void SetDifficulty()
    {
        switch (Manager.difficulty)
        {
            case 0:
                bulletPrefab = bulletPrefabEasy;
                break;
            case 1:
                bulletPrefab = bulletPrefabNormal;
                break;
        }
    }

    public void ResetPhase()
    {
        listOfBullets = new List<GameObject>();
        currentPhase = 0;
        bulletFired1 = false;
        bulletFired2 = false;
        bulletFired3 = false;
        bulletFired4 = false;
        bulletFired5 = false;
        firingPause = false;
        firingPauseTimeCurrent = 0f;
        endOfBullets = false;
    }

    public void DestroyBoss()
    {
        bossIsDead = true;
    }

    private void DockRoofGun()
    {
        // The holder does not move during a pause, so the next threshold is reached only after the
        // pause ends.
        if (firingPause)
        {
            firingPauseTimeCurrent += Time.deltaTime;
            if (firingPauseTimeCurrent >= firingPauseTimeMax)
            {
                firingPauseTimeCurrent = 0f;
                firingPause = false;
            }
        }
        else
        {
            gunHolder.transform.position = Vector2.MoveTowards(gunHolder.transform.position, new Vector2(dockingPos.position.x, gunHolder.transform.position.y), speed * Time.deltaTime);
            if (Mathf.Abs(dockingPos.position.x - gunHolder.transform.position.x) <= minDeltaToFire)
            {
                // The phase change takes effect on the next frame; the threshold checks below
                // still run on this frame.
                currentPhase = 1;
            }
            // The <= tests trigger as x decreases. All five checks run in the same frame, so if
            // the holder is already past several thresholds, each of them fires at once.
            if (!bulletFired1)
            {
                if (gunHolder.transform.position.x <= bulletPos1)
                {
                    bulletFired1 = true;
                    Fire();
                }

            }

            if (!bulletFired2)
            {
                if (gunHolder.transform.position.x <= bulletPos2)
                {
                    bulletFired2 = true;
                    Fire();
                }

            }

            if (!bulletFired3)
            {
                if (gunHolder.transform.position.x <= bulletPos3)
                {
                    bulletFired3 = true;
                    Fire();
                }

            }

            if (!bulletFired4)
            {
                if (gunHolder.transform.position.x <= bulletPos4)
                {
                    bulletFired4 = true;
                    Fire();
                }

            }

            if (!bulletFired5)
            {
                if (gunHolder.transform.position.x <= bulletPos5)
                {
                    bulletFired5 = true;
                    Fire();
                }

            }
        }
    }

    private void Fire()
    {
        firingPause = true;
        firingPauseTimeCurrent = 0f;
        gun1.SetTrigger("Fire");
        gun1Cover.SetTrigger("Fire");
        GameObject bullet = Instantiate(bulletPrefab, firePos1.position, firePos1.rotation);
        listOfBullets.Add(bullet);
    }

    private void WaitForBullets()
    {
        // A stage end takes two frames. One frame sets endOfBullets when no tracked bullet remains
        // (destroyed entries compare equal to null), and the next frame finishes the stage.
        if (endOfBullets)
        {
            bossShaft.currentPhase = 0;
            bossShaft.pauseBetweenPhases = true;
            bossShaft.phaseEnabled = false;
            ResetPhase();
            gameObject.SetActive(false);
        }
        else
        {
            endOfBullets = true;
            foreach (var bullet in listOfBullets)
            {
                if (bullet != null)
                {
                    endOfBullets = false;
                }
            }
        }
    }

    void Update()
    {
        if (bossIsDead)
        {
            return;
        }

        switch (currentPhase)
        {
            case 0:
                DockRoofGun();
                break;
            case 1:
                WaitForBullets();
                break;
        }
    }
}
