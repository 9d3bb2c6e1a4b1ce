/*
 * Drops grenades in bursts from a fixed point once aggro. A reload timer runs up to reloadTimeMax,
 * then a shorter timer fires one grenade per shortDelayMax until the burst is spent, and both
 * counters reset. Between shots, a child sprite is slid from grenadeSpriteHeight above its start
 * down to its start over each short delay.
 */
using UnityEngine;

public class AI_TopGun : MonoBehaviour
{
    private AI_basic ai_basic;
    public float reloadTimeMax;
    public float shortDelayMax;
    public float grenadeSpeed;
    public int numberOfGrenadesInShootMax;
    private int numberOfGrenadesInShootCurrent;
    private float shortDelayCurrent;
    private float reloadTimeCurrent;
    public GameObject projectile;
    private Vector3 spawnPos;
    private Transform grenadeSprite;
    private Vector2 grenadeSpriteStartPos;
    private Vector2 grenadeSpriteEndPos;
    private Vector2 grenadeSpriteCurrentPos;
    public float grenadeSpriteHeight;

    // Start is called before the first frame update
    void Start()
    {
        ai_basic = GetComponent<AI_basic>();
        // The spawn point is read once, so grenades keep dropping from this spot even if the
        // object later moves.
        spawnPos = transform.GetChild(0).transform.position;
        grenadeSprite = transform.GetChild(0).GetChild(0).transform;
        grenadeSpriteEndPos = grenadeSprite.position;
        grenadeSpriteStartPos = grenadeSpriteEndPos;
        grenadeSpriteStartPos.y += grenadeSpriteHeight;
        grenadeSpriteCurrentPos = grenadeSpriteStartPos;

    }

    private void Shoot()
    {
        GameObject grenade = Instantiate(projectile, spawnPos, Quaternion.identity);
        // The int overload of Random.Range excludes its upper bound, so the torque is a whole
        // number from 20 to 39.
        grenade.GetComponent<Rigidbody2D>().AddTorque(Random.Range(20, 40));
        grenade.GetComponent<Rigidbody2D>().AddForce(Vector2.down * grenadeSpeed, ForceMode2D.Impulse);
    }

    private void MoveToLaunchPos()
    {
        grenadeSpriteCurrentPos.y = Mathf.Lerp(grenadeSpriteStartPos.y, grenadeSpriteEndPos.y, Mathf.InverseLerp(0, shortDelayMax, shortDelayCurrent));
        grenadeSprite.position = grenadeSpriteCurrentPos;
    }

    // Update is called once per frame
    void Update()
    {
        if (ai_basic.aggred)
        {
            reloadTimeCurrent += Time.deltaTime;
            if (reloadTimeCurrent >= reloadTimeMax)
            {
                shortDelayCurrent += Time.deltaTime;
                if (numberOfGrenadesInShootCurrent > 0)
                {
                    // The slide runs only after the first grenade of a burst, since the count is 0
                    // until then.
                    MoveToLaunchPos();
                }

                if (shortDelayCurrent > shortDelayMax)
                {
                    shortDelayCurrent = 0;
                    // With a max of 3, ticks one to three each fire a grenade and the fourth tick
                    // only resets. A burst is therefore three grenades plus one idle delay before
                    // reloading.
                    numberOfGrenadesInShootCurrent++;
                    if (numberOfGrenadesInShootCurrent <= numberOfGrenadesInShootMax)
                    {
                        Shoot();
                    }
                    else
                    {
                        numberOfGrenadesInShootCurrent = 0;
                        reloadTimeCurrent = 0;
                    }
                }
            }
        }
    }
}
