/*
 * Gunner that, while alive and aggroed, turns to face the player through the Turning animator flag
 * and fires at a fixed interval from shootingPos. Update starts a turn when the player's side
 * changes. EndRotateTowardsPlayer, which is not called here, ends the turn and sets the facing
 * scale.
 */
using UnityEngine;

public class AI_RobotGunner : MonoBehaviour
{
    public EnemyHealth enemyHealth;
    AI_basic ai_basic;
    Animator animator;
    public GameObject goBullet;
    bool rotating;
    private float lastRotation, shootingDelayCurrent;
    public float shootingDelayMax;
    public Transform shootingPos;

    // Start is called before the first frame update
    void Start()
    {
        ai_basic = GetComponent<AI_basic>();
        animator = GetComponent<Animator>();
    }

    float GetRotationToPlayer()
    {
        // Returns -1 when the player is to the left and 1 otherwise, including equal X.
        if (transform.position.x - Manager.player.transform.position.x > 0)
        {
            return -1;
        }
        else
        {
            return 1;
        }
    }

    void RotateTowardsPlayer()
    {
        animator.SetBool("Turning", true);
        rotating = true;
    }

    public void EndRotateTowardsPlayer()
    {
        animator.SetBool("Turning", false);
        rotating = false;
        transform.localScale = new Vector3(GetRotationToPlayer(), 1, 1);
    }

    private void Shoot()
    {
        Vector3 dir = Manager.player.transform.position - shootingPos.position;
        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        Instantiate(goBullet, shootingPos.position, Quaternion.AngleAxis(angle, Vector3.forward));
    }

    void Update()
    {
        if (enemyHealth.isDead)
        {
            return;
        }

        if (!ai_basic.aggred)
        {
            return;
        }

        if (!rotating)
        {
            // lastRotation starts at 0, so the first aggroed frame always starts a turn; shooting
            // carries on during turns.
            if (lastRotation != GetRotationToPlayer())
                RotateTowardsPlayer();
        }

        lastRotation = GetRotationToPlayer();

        shootingDelayCurrent += Time.deltaTime;
        if (shootingDelayCurrent > shootingDelayMax)
        {
            Shoot();
            shootingDelayCurrent = 0f;
        }
    }
}
