/*
 * Once the boss is activated, fires bullets left from shootingPos every shootingDealyMax seconds,
 * each pushed by a random impulse between minBulletForce and maxBulletForce. The timer starts at
 * startDelay, so the first shot comes after shootingDealyMax minus startDelay seconds. Start
 * stores the default force range so Boss_1_gun_pointer can change it and later restore it.
 */
using System;
using UnityEngine;

public class Boss_1_gun_1 : MonoBehaviour
{
    Animator anim;
    public GameObject bulletPrefab;
    public Transform shootingPos;
    public float shootingDealyMax;
    public float startDelay;
    public float minBulletForce;
    public float maxBulletForce;
    float minBulletForceDefault;
    float maxBulletForceDefault;

    float shootingDealyCurrent;
    public AI_BOSS_1 boss;

    // Start is called before the first frame update
    void Start()
    {
        shootingDealyCurrent = startDelay;
        anim = GetComponent<Animator>();
        minBulletForceDefault = minBulletForce;
        maxBulletForceDefault = maxBulletForce;
    }

    public void RestoreDefaultBulletForce() {
        minBulletForce = minBulletForceDefault;
        maxBulletForce = maxBulletForceDefault;
    }

    public void Shoot() {
        GameObject bullet;
        bullet = Instantiate(bulletPrefab, shootingPos.position, shootingPos.rotation);
        bullet.GetComponent<Rigidbody2D>().AddForce(Vector2.left*UnityEngine.Random.Range(minBulletForce, maxBulletForce), ForceMode2D.Impulse);
    }

    // Update is called once per frame
    void Update()
    {
        if (boss.activated==false) {
            
        }else{
        shootingDealyCurrent += Time.deltaTime;
        if (shootingDealyCurrent >= shootingDealyMax) {
            Shoot();
            shootingDealyCurrent = 0;
            // Shoot is true only on the frame a bullet is fired; every other active frame sets it
            // false.
            anim.SetBool("Shoot", true);
        } else {
            anim.SetBool("Shoot", false);
        }
    }
}
}
