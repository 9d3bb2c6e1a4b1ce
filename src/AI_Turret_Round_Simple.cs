/*
 * Runs a turret that, while ai_basic.aggred is true and the game is unpaused, turns toward the
 * player at a capped rate and fires when the aim error is below attackAngle. LookAtPlayer advances
 * currentRotation, and RotateToPlayer snaps it to one of sixteen sprites and muzzle transforms,
 * leaving the snapped angle in infoRotate. Shoot then uses that angle and the aim error. On the
 * first dead frame, DisableColliders turns off the colliders under parentTransform. When an
 * explosion prefab is set, it also spawns the explosion and lets SpawnCorpses pick a wreck sprite
 * from the last rotation.
 */
using System;
using UnityEngine;

public class AI_Turret_Round_Simple : MonoBehaviour
{
    public Transform parentTransform;
    public EnemyHealth enemyHealth;
    public AI_basic ai_basic;
    public GameObject bulletPrefab, explosion;
    public Transform shootingPos, pos0, pos22_5, pos45, pos67_5, pos90, pos112_5, pos135, pos157_5, pos180, pos202_5, pos225, pos247_5, pos270, pos292_5, pos315, pos337_5;
    /// <summary>
    /// infoRotate holds the snapped sprite angle after LookAtPlayer, and anglToPlayer holds the
    /// unsnapped aim error in degrees.
    /// </summary>
    public float shootDelayMax, angleToTarget, rotationSpeed, infoRotate, attackAngle, anglToPlayer;
    private float shootDelayCurrent;
    public Sprite r_0, r22_5, r45, r67_5, r_90, r112_5, r135, r157_5, r_180, r202_5, r225, r247_5, r_270, r292_5, r315, r337_5;
    public Sprite corpses0, corpses45, corpses90, corpses135, corpses180, corpses225, corpses270, corpses315;
    public bool dead;
    public bool angleConstraints;
    public Quaternion currentRotation;
    public SpriteRenderer spRenderer;
    private void Start()
    {
        SetDifficulty();
        // The first shot can come after a quarter of the interval, e.g. 0.5 s for 2 s, because the
        // timer starts at three quarters.
        shootDelayCurrent = shootDelayMax * 0.75f;
        spRenderer = this.GetComponent<SpriteRenderer>();
    }
    public float shootDelayMaxEasy, shootDelayMaxNormal;
    private void SetDifficulty()
    {
        // Difficulty values other than 0 and 1 leave the inspector value of shootDelayMax in
        // place.
        switch (Manager.difficulty)
        {
            case 0:
                shootDelayMax = shootDelayMaxEasy;
                break;
            case 1:
                shootDelayMax = shootDelayMaxNormal;
                break;
        }
    }
    public void DisableColliders()
    {
        // This includes parentTransform's own colliders, but only those on active objects.
        foreach(Collider2D collider in parentTransform.GetComponentsInChildren<Collider2D>())
        {
            collider.enabled = false;
        }
        // SpawnCorpses is reached only when an explosion prefab is assigned.
        if(explosion != null)
        {
            Instantiate(explosion, this.transform.position, this.transform.rotation);
            // The unsnapped currentRotation is passed, so the wreck follows the last real heading
            // rather than the sixteen-way sprite angle.
            SpawnCorpses(currentRotation.eulerAngles.z);
        }
    }
    private void LookAtPlayer()
    {
        Vector3 dir = Manager.player.transform.position - this.transform.position;
        dir.Normalize();
        angleToTarget = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        // Subtracting 90 makes sprite angle 0 face up: a player straight above gives atan2 90 and
        // a target z of 0. Each frame turns at most rotationSpeed times deltaTime degrees, e.g. 3
        // at 180 deg/s and 60 fps.
        currentRotation = Quaternion.RotateTowards(currentRotation, Quaternion.Euler(0f, 0f, angleToTarget - 90), rotationSpeed * Time.deltaTime);
        infoRotate = currentRotation.eulerAngles.z;
        // infoRotate is replaced by the snapped angle, while anglToPlayer below still uses the
        // unsnapped rotation.
        RotateToPlayer(ref infoRotate);
        anglToPlayer = Quaternion.Angle(currentRotation, Quaternion.Euler(0f, 0f, angleToTarget - 90));
    }
    private void SpawnCorpses(float _angle)
    {
        // Returns at once unless enemyHealth.doNotDestroyAfterDeath is true.
        if (!enemyHealth.doNotDestroyAfterDeath)
            return;

        // The eight wreck sprites use uneven bands: 30 degrees around each axis and 60 on the
        // diagonals. The checks run in order, so 350 first matches corpses315 and is then
        // overridden to corpses0.
        if (_angle < 15f)
            spRenderer.sprite = corpses0;
        if (_angle > 15f && _angle < 75f)
            spRenderer.sprite = corpses45;
        if (_angle > 75f && _angle < 105f)
            spRenderer.sprite = corpses90;
        if (_angle > 105f && _angle < 165f)
            spRenderer.sprite = corpses135;
        if (_angle > 165f && _angle < 195f)
            spRenderer.sprite = corpses180;
        if (_angle > 195f && _angle < 255f)
            spRenderer.sprite = corpses225;
        if (_angle > 255f && _angle < 285f)
            spRenderer.sprite = corpses270;
        if (_angle > 285f)
            spRenderer.sprite = corpses315;
        if (_angle > 345f)
            spRenderer.sprite = corpses0;
    }
    /// <summary>
    /// Snaps an angle between 0 and 360 to the nearest multiple of 22.5 and sets the sprite and
    /// muzzle together. Each snapped value sits at a band centre, so no later check matches it;
    /// e.g. 100 becomes 90 with r_90 and pos90, and 355 wraps to 0.
    /// </summary>
    private void RotateToPlayer(ref float _angle)
    {
        //Around 0
        if (_angle < 11.25)
        {
            spRenderer.sprite = r_0;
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
            spRenderer.sprite = r_90;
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
            spRenderer.sprite = r_180;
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
            spRenderer.sprite = r_270;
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
        if(_angle > 348.75)
        {
            spRenderer.sprite = r_0;
            shootingPos = pos0;
            _angle = 0;
        }
    }
    private void Shoot()
    {
        shootDelayCurrent += Time.deltaTime;
        // The timer keeps counting while the aim is outside attackAngle, so a ready turret fires
        // on its first frame inside the cone.
        if (shootDelayCurrent >= shootDelayMax)
        {
            if(anglToPlayer<attackAngle)
            {
                shootDelayCurrent = 0f;
                // The +90 cancels the sprite offset, so the bullet points along the snapped world
                // angle; e.g. a snapped 90 gives z 180.
                Quaternion rot = Quaternion.Euler(0f, 0f, infoRotate + 90);
                GameObject bullet = Instantiate(bulletPrefab, shootingPos.position, rot);

                // A bullet prefab without EnemyBulletSelfAngled is fired without setting the flag.
                if(bullet.GetComponent<EnemyBulletSelfAngled>() != null)
                    bullet.GetComponent<EnemyBulletSelfAngled>().selfGuidedAtSpawn = false;
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        // Death handling also waits while paused. The dead flag limits DisableColliders and the
        // explosion to the first dead frame.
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
        // Aiming and the shot timer stay frozen until ai_basic.aggred is true.
        if (!ai_basic.aggred)
            return;

        LookAtPlayer();
        Shoot();
    }
}
