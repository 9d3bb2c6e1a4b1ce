/*
 * Turns an enemy to face the player and fires a rocket from shootPos every shootingDelayMax
 * seconds, with the interval chosen by difficulty. It stays disabled until first seen on screen
 * and is destroyed when it leaves the screen.
 */
using UnityEngine;

public class Shaft_Miniboss_SuperBazooker : MonoBehaviour
{
    public Transform shootPos;
    public Transform firstTargetPos;
    public GameObject rocket;
    public float shootingDelayMax;
    public float shootingDelayMaxNormal;
    public float shootingDelayEasy;
    float shootingDelayCurrent;
    Animator anim;

    // Start is called before the first frame update
    void Start()
    {
        SetDifficulty();
        RotateToTarget();
        // Disabling here does not cut Start short, so anim is still assigned below. Update waits
        // for OnBecameVisible.
        enabled = false;
        anim = GetComponent<Animator>();
    }

    void SetDifficulty()
    {
        switch (Manager.difficulty)
        {
            case 0:
                shootingDelayMax = shootingDelayEasy;
                break;
            case 1:
                shootingDelayMax = shootingDelayMaxNormal;
                break;
        }
    }

    void OnBecameVisible()
    {
        enabled = true;
    }
    void OnBecameInvisible()
    {
        Destroy(gameObject);
    }

    void Shoot()
    {
        float rocketAngle = 0;
        // Facing comes from the sign of the x scale. A scale of 1 fires at 0 degrees and -1 fires
        // at 180, and the same sign is passed to the rocket's SetMeUp.
        if(transform.localScale.x > 0)
        {
            rocketAngle = 0;
        }
        else
        {
            rocketAngle = 180;
        }
        GameObject newRocket = Instantiate(rocket, shootPos.position, Quaternion.Euler(0, 0, rocketAngle));
        newRocket.GetComponent<ShittingMissle>().SetMeUp((int)transform.localScale.x);
        newRocket.transform.parent = transform.parent;
    }
    void RotateToTarget()
    {
        // Mathf.Sign returns 1 for zero, so a player at the same x counts as being on the right.
        float dirX = Mathf.Sign(Manager.player.transform.position.x - transform.position.x);

        transform.localScale = new Vector3(dirX, 1, 1);
    }
    // Update is called once per frame
    void Update()
    {
        shootingDelayCurrent += Time.deltaTime;
        if(shootingDelayCurrent >= shootingDelayMax)
        {
            // Turning just before each shot points the rocket toward the player's side at that
            // moment.
            RotateToTarget();
            Shoot();
            shootingDelayCurrent = 0;
            anim.SetTrigger("Shoot");
        }
    }
}
