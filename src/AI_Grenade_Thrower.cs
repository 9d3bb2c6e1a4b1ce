/*
 * Enemy that, once visible, turns toward the player at a difficulty-dependent interval and raises
 * the Shooting animator flag. Shoot spawns a grenade launched toward the player's side, and
 * EndShoot lowers the flag; neither is called from this class. Throw is a static helper that
 * pushes any Rigidbody2D toward a point with an impulse.
 */
using UnityEngine;

public class AI_Grenade_Thrower : MonoBehaviour
{
    public float
        shootingDelayMaxHard,
        shootingDelayMaxNormal,
        shootingDelayEasy,
        startShootingDelayEasy,
        startShootingDelayNormal,
        startShootingDelayHard;

    private float attackDelayCurrent, attackDelayMax;

    Animator anim;

    public Transform throwPoint;
    public GameObject grenade;
    public float throwPower, gravityScale, gravity, SOME,
        rotMin, rotMax, startShootingDelay;

    // Start is called before the first frame update
    void Start()
    {
        SetDifficulty();

        this.enabled = false;
        anim = GetComponent<Animator>();

        // Starting the timer part-way makes the first throw come sooner. With attackDelayMax 4 and
        // startShootingDelay 0.25, the timer starts at 1 and the first throw comes after 3
        // seconds.
        attackDelayCurrent = attackDelayMax * startShootingDelay;
    }

    void SetDifficulty()
    {
        switch (Manager.difficulty)
        {
            case 0:
                startShootingDelay = startShootingDelayEasy;
                attackDelayMax = shootingDelayEasy;
                break;
            case 1:
                startShootingDelay = startShootingDelayNormal;
                attackDelayMax = shootingDelayMaxNormal;
                break;
            case 2:
                startShootingDelay = startShootingDelayHard;
                attackDelayMax = shootingDelayMaxHard;
                break;
            default:
                break;
        }
    }

    private void OnBecameVisible()
    {
        this.enabled = true;
    }

    private void OnBecameInvisible()
    {
        Destroy(gameObject);
    }

    private void StartShoot()
    {
        anim.SetBool("Shooting", true);
    }
    private void Shoot()
    {
        GameObject newGrenade;
        newGrenade = Instantiate(grenade, throwPoint.transform.position, Quaternion.identity);
        newGrenade.GetComponent<Rigidbody2D>().gravityScale = gravityScale;
        // Mathf.Sign gives 1 or -1, using 1 when the player is directly above. The grenade
        // therefore leaves at 45 degrees toward the player with equal X and Y speed.
        float localScale = Mathf.Sign(Manager.player.transform.position.x - transform.position.x);
        newGrenade.GetComponent<Rigidbody2D>().velocity = new Vector2(throwPower * localScale, throwPower);
    }

    private void RotateToTarget()
    {
        float localScale = Mathf.Sign(Manager.player.transform.position.x - transform.position.x);
        transform.localScale = new Vector3(localScale, 1, 1);
    }

    public static void Throw(GameObject obj, Vector3 end)
    {
        Rigidbody2D rb = obj.GetComponent<Rigidbody2D>();

        // Source point coordinates
        Vector3 start = obj.transform.position;

        // Distance between the source point and the target point
        float dist = Vector3.Distance(start, end);

        // Direction vector of the new point
        Vector3 new_point = (end - start).normalized;
        // Y is overwritten after normalizing, so the direction always tilts upward and is not unit
        // length; aiming level along X gives (1, 0.5).
        new_point.y = 0.5f;

        // Calculate the force needed
        Vector3 force = Mathf.Sqrt(dist * 9.81f) * new_point * rb.mass;
        rb.AddForce(force, ForceMode2D.Impulse);
    }

    public void EndShoot()
    {
        anim.SetBool("Shooting", false);
    }

    // Update is called once per frame
    void Update()
    {
        if (Manager.GetPauseState()) return;

        attackDelayCurrent += Time.deltaTime;

        if (attackDelayCurrent > attackDelayMax)
        {
            RotateToTarget();
            StartShoot();
            attackDelayCurrent = 0f;
        }
    }
}
