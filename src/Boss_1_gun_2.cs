/*
 * Cycles a laser gun through aiming, recharging and firing once the boss is activated. Aiming
 * turns it toward the player for aimingTimeMax seconds. Recharging switches lights on in pairs
 * over rechargingTimeMax seconds. Firing shows the laser beam and heating objects for fireTimeMax
 * seconds, and then aiming starts again. Start only turns the lights off, so the cycle begins with
 * whichever state flag is already set.
 */
using System;
using UnityEngine;

public class Boss_1_gun_2 : MonoBehaviour
{
    public float maxAllowedLowAngle;
    public float maxAllowedUpAngle;
    public Quaternion _targetQuaternion;
    public Vector2 upperPos;
    public Vector2 lowerPos;
    public float rechargingTimeMax;
    public float speed;
    public float fireTimeMax;
    public float aimingTimeMax;

    public float rechargingTimeCurrent;
    public float fireTimeCurrent;
    public float aimingTimeCurrent;

    public bool recharging;
    public bool aiming;
    public bool firing;

    public GameObject[] lights;
    public GameObject heating;
    public GameObject laserBeam;
    public float targetAngle;
    public AI_BOSS_1 boss;

    
    // Start is called before the first frame update
    void Start()
    {
        SetLightOff();
    }

    void LookAtPlayer() {
        Vector3 vectorToTarget = Manager.player.transform.position - transform.position;
        vectorToTarget.Normalize();
        // Subtracting 180 makes the gun's negative-x side face the player. For example, a player
        // straight to the left gives atan2 180, so targetAngle is 0.
        targetAngle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg - 180;
        _targetQuaternion = Quaternion.Euler(0, 0, targetAngle);
        // RotateTowards steps up to speed degrees per call, which here means per frame.
        Quaternion nextRotation = Quaternion.RotateTowards(transform.rotation, _targetQuaternion, speed);
        // A rotation that would land strictly between maxAllowedLowAngle and maxAllowedUpAngle is
        // refused for this frame. eulerAngles.z lies in 0 to 360, so both limits must be given in
        // that range.
        if (nextRotation.eulerAngles.z < maxAllowedUpAngle && nextRotation.eulerAngles.z > maxAllowedLowAngle) return;
        transform.rotation = Quaternion.RotateTowards(transform.rotation, _targetQuaternion, speed);
    }

    /// <summary>
    /// Lights come on in pairs by thirds of rechargingTimeMax, so at least six lights are needed.
    /// With 3 seconds, lights 0 and 1 come on at once, 2 and 3 after 1 second, and 4 and 5 after 2
    /// seconds.
    /// </summary>
    void ChargingLights(float _progress) {
        lights[0].SetActive(true);
        lights[1].SetActive(true);
        if (_progress >rechargingTimeMax/3) {
            lights[2].SetActive(true);
            lights[3].SetActive(true);
        }
        if (_progress >rechargingTimeMax/3*2) {
            lights[4].SetActive(true);
            lights[5].SetActive(true);
        }
    }

    void SetLightOff() {
        foreach(var light in lights) {
            light.SetActive(false);
        }
    }

    void StartFiring() {
        laserBeam.SetActive(true);
        heating.SetActive(true);
    }

    void EndFiring() {
        laserBeam.SetActive(false);
        heating.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (boss.activated==false) {
            
        }else{
        // The three state checks run in sequence, so a state entered by an earlier block also
        // advances in the same frame.
        if (recharging) {
            ChargingLights(rechargingTimeCurrent);
            rechargingTimeCurrent += Time.deltaTime;
            if (rechargingTimeCurrent > rechargingTimeMax) {
                SetLightOff();
                rechargingTimeCurrent = 0;
                recharging = false;
                aiming = false;
                firing = true;
                StartFiring();
            }
        }

        if (aiming) {
            LookAtPlayer();
            aimingTimeCurrent += Time.deltaTime;
            if (aimingTimeCurrent > aimingTimeMax) {
                aimingTimeCurrent = 0;
                recharging = true;
                aiming = false;
                firing=false;
            }
        }

        if (firing) {
            fireTimeCurrent += Time.deltaTime;
            if (fireTimeCurrent > fireTimeMax) {
                fireTimeCurrent = 0;
                EndFiring();
                firing = false;
                aiming = true;
                recharging = false;
            }
        }
    }
    }
}
