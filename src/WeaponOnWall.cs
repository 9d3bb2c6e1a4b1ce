using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A destructible wall weapon that alternates between closed and open phases on two timers, setting
/// the animator's Open flag as it switches, and that drops a random weapon when its Health reaches
/// zero. It stays disabled from Start until it becomes visible and is destroyed when it leaves
/// view. SetImmortal and SetMortal turn its BoxCollider2D off and on, and WeaponOnWallOperator
/// forwards calls to them.
/// </summary>
public class WeaponOnWall : MonoBehaviour
{
    public Health health;

    public GameObject explosion, corpses, soundOfExplosion;

    public List<GameObject> randomWeaponList;

    private BoxCollider2D boxCollider2D;

    public float openTimeMax, closeTimeMax;

    private float openTimeCurrent, closeTimeCurrent;

    /// <summary>
    /// Starts false, so the first phase after the component is enabled is closed and lasts
    /// closeTimeMax.
    /// </summary>
    private bool open;

    public Animator anim;

    private void Start()
    {
        boxCollider2D = GetComponent<BoxCollider2D>();

        enabled = false;
    }

    private GameObject GetRandomWeapon()
    {
        return randomWeaponList[Random.Range(0, randomWeaponList.Count)];
    }

    void OnBecameVisible()
    {
        enabled = true;
    }

    void OnBecameInvisible()
    {
        Destroy(gameObject);
    }

    public void SetImmortal()
    {
        boxCollider2D.enabled = false;
    }

    public void SetMortal()
    {
        boxCollider2D.enabled = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (Manager.GetPauseState())
        {
            return;
        }

        if (health.health <= 0)
        {
            // Health is checked before the open/close timers, so a destroyed weapon never toggles
            // its animation again.
            Instantiate(GetRandomWeapon(), transform.position, transform.rotation);

            // Unlike in WeaponBox, corpses is instantiated without a null check, so it has to be
            // assigned.
            Instantiate(corpses, transform.position, transform.rotation);
            Instantiate(explosion, transform.position, transform.rotation);

            Instantiate(soundOfExplosion, transform.position, transform.rotation);

            Destroy(gameObject);
        }
        else if (open)
        {
            openTimeCurrent += Time.deltaTime;

            if (openTimeCurrent >= openTimeMax)
            {
                openTimeCurrent = 0;
                open = false;

                anim.SetBool("Open", false);
            }
        }
        else
        {
            closeTimeCurrent += Time.deltaTime;

            if (closeTimeCurrent >= closeTimeMax)
            {
                closeTimeCurrent = 0;
                open = true;

                anim.SetBool("Open", true);
            }
        }
    }
}
