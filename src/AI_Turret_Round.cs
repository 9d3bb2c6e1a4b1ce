/*
 * Drives a turret that, once rolled out, turns toward the player at a capped rate and fires when
 * it is roughly on target. On each unpaused frame, Update calls LookAtPlayer, which advances
 * currentRotation and lets RotateToPlayer pick one of sixteen sprites and muzzle transforms.
 * Update then calls Shoot, which reads the snapped angle and the aim error those calls left in
 * infoRotate and anglToPlayer. On death the colliders under parentTransform are switched off once
 * and the turret stops acting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AI_Turret_Round : MonoBehaviour
{
    public Transform parentTransform;
    public EnemyHealth enemyHealth;
    public GameObject bulletPrefab;
    public GameObject rollout;
    public Transform shootingPos, pos0, pos22_5, pos45, pos67_5, pos90, pos112_5, pos135, pos157_5, pos180, pos202_5, pos225, pos247_5, pos270, pos292_5, pos315, pos337_5;
    /// <summary>
    /// angleToTarget is the world angle to the player, infoRotate ends each frame as the snapped
    /// sprite angle, and anglToPlayer is the unsnapped aim error in degrees that is compared with
    /// attackAngle.
    /// </summary>
    public float shootDelayMax, angleToTarget, rotationSpeed, infoRotate, attackAngle, anglToPlayer;
    private float shootDelayCurrent;
    public Sprite r0, r270, r180, r90, r45, r135, r225, r315, r22_5, r67_5, r112_5, r157_5, r202_5, r247_5, r292_5, r337_5;
    public bool rolledOut, dead;
    public Quaternion currentRotation;
    public SpriteRenderer spRenderer;
    private void Start()
    {
        SetDifficulty();
        // Starting the timer at three quarters of the interval lets the first shot come after a
        // quarter of it, e.g. 0.5 s for a 2 s interval. SetDifficulty runs first so the chosen
        // interval is used.
        shootDelayCurrent = shootDelayMax * 0.75f;
        spRenderer = GetComponent<SpriteRenderer>();
        rollout.SetActive(false);
    }
    public float shootingDelayEasy, shootingDelayMaxNormal;
    private void SetDifficulty()
    {
        // Difficulty values other than 0 and 1 keep the shootDelayMax set in the inspector.
        switch (Manager.difficulty)
        {
            case 0:
                shootDelayMax = shootingDelayEasy;
                break;
            case 1:
                shootDelayMax = shootingDelayMaxNormal;
                break;
        }
    }

    private IEnumerator OnBecameVisible()
    {
        // The rollout object starts hidden from Start and is shown after a wait for the end of the
        // frame.
        yield return new WaitForEndOfFrame();
        rollout.SetActive(true);
    }

    public void DisableColliders()
    {
        // GetComponentsInChildren also returns parentTransform's own colliders, but only those on
        // active objects.
        foreach (Collider2D collider in parentTransform.GetComponentsInChildren<Collider2D>())
        {
            collider.enabled = false;
        }
    }
    private void LookAtPlayer()
    {
        Vector3 dir = Manager.player.transform.position - transform.position;
        dir.Normalize();
        angleToTarget = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        // The target subtracts 90 because sprite angle 0 faces up: a player straight above gives
        // atan2 of 90 and so a target z of 0. RotateTowards turns at most rotationSpeed degrees
        // per second, so at 180 and 60 fps each frame turns 3 degrees.
        currentRotation = Quaternion.RotateTowards(currentRotation, Quaternion.Euler(0f, 0f, angleToTarget - 90), rotationSpeed * Time.deltaTime);
        infoRotate = currentRotation.eulerAngles.z;
        // infoRotate is overwritten with the snapped angle, while anglToPlayer below still
        // measures the unsnapped rotation.
        RotateToPlayer(ref infoRotate);
        anglToPlayer = Quaternion.Angle(currentRotation, Quaternion.Euler(0f, 0f, angleToTarget - 90));
    }
    /// <summary>
    /// Maps eulerAngles.z, which lies between 0 and 360, to the nearest multiple of 22.5 and sets
    /// the sprite and muzzle together. Snapped values sit at band centres, so no later check
    /// matches again; e.g. 40 becomes 45 with r45 and pos45, and 350 wraps to 0.
    /// </summary>
    private void RotateToPlayer(ref float _angle)
    {
        //Around 0
        if (_angle < 11.25)
        {
            spRenderer.sprite = r0;
            shootingPos = pos0;
            _angle = 0;
        }
        if (_angle > 11.25 && _angle < 33.75)
        {
            spRenderer.sprite = r22_5;
            shootingPos = pos22_5;
            _angle = 22.5f;
        }
        if (_angle > 33.75 && _angle < 56.25)
        {
            spRenderer.sprite = r45;
            shootingPos = pos45;
            _angle = 45;
        }
        if (_angle > 56.25 && _angle < 78.75)
        {
            spRenderer.sprite = r67_5;
            shootingPos = pos67_5;
            _angle = 67.5f;
        }
        //Around 90
        if (_angle > 78.75 && _angle < 101.25)
        {
            spRenderer.sprite = r90;
            shootingPos = pos90;
            _angle = 90;
        }
        if (_angle > 101.25 && _angle < 123.75)
        {
            spRenderer.sprite = r112_5;
            shootingPos = pos112_5;
            _angle = 112.5f;
        }
        if (_angle > 123.75 && _angle < 146.25)
        {
            spRenderer.sprite = r135;
            shootingPos = pos135;
            _angle = 135;
        }
        if (_angle > 146.25 && _angle < 168.75)
        {
            spRenderer.sprite = r157_5;
            shootingPos = pos157_5;
            _angle = 157.5f;
        }
        //Around 180
        if (_angle > 168.75 && _angle < 191.25)
        {
            spRenderer.sprite = r180;
            shootingPos = pos180;
            _angle = 180;
        }
        if (_angle > 191.25 && _angle < 213.75)
        {
            spRenderer.sprite = r202_5;
            shootingPos = pos202_5;
            _angle = 202.5f;
        }
        if (_angle > 213.75 && _angle < 236.25)
        {
            spRenderer.sprite = r225;
            shootingPos = pos225;
            _angle = 225;
        }
        if (_angle > 236.25 && _angle < 258.75)
        {
            spRenderer.sprite = r247_5;
            shootingPos = pos247_5;
            _angle = 247.5f;
        }
        //Around 270
        if (_angle > 258.75 && _angle < 281.25)
        {
            spRenderer.sprite = r270;
            shootingPos = pos270;
            _angle = 270;
        }
        if (_angle > 281.25 && _angle < 303.75)
        {
            spRenderer.sprite = r292_5;
            shootingPos = pos292_5;
            _angle = 292.5f;
        }
        if (_angle > 303.75 && _angle < 326.25)
        {
            spRenderer.sprite = r315;
            shootingPos = pos315;
            _angle = 315;
        }
        if (_angle > 326.25 && _angle < 348.75)
        {
            spRenderer.sprite = r337_5;
            shootingPos = pos337_5;
            _angle = 337.5f;
        }
        if (_angle > 348.75)
        {
            spRenderer.sprite = r0;
            shootingPos = pos0;
            _angle = 0;
        }
    }
    private void Shoot()
    {
        shootDelayCurrent += Time.deltaTime;
        // The timer keeps growing while the aim is outside attackAngle, so a ready turret fires on
        // its first frame inside the cone.
        if (shootDelayCurrent >= shootDelayMax)
        {
            if (anglToPlayer < attackAngle)
            {
                shootDelayCurrent = 0f;
                // Adding 90 undoes the sprite offset, so the bullet points along the snapped world
                // angle; e.g. a snapped 0 gives z 90, straight up.
                Quaternion rot = Quaternion.Euler(0f, 0f, infoRotate + 90);
                GameObject bullet = Instantiate(bulletPrefab, shootingPos.position, rot);
                bullet.GetComponent<EnemyBulletSelfAngled>().selfGuidedAtSpawn = false;
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        // Pause is checked first, so death handling also waits while paused. The dead flag limits
        // DisableColliders to one call.
        if (Manager.GetPauseState())
            return;

        if (enemyHealth.isDead)
        {
            if (!dead)
            {
                dead = true;
                DisableColliders();
            }
            return;
        }
        if (!rolledOut)
            return;

        LookAtPlayer();
        Shoot();
    }
}
