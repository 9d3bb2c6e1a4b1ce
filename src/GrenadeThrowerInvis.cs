/*
 * Throws a grenade to the left at a fixed interval. The interval and horizontal throw power are
 * adjusted once at start for the easy and normal difficulties.
 */
using UnityEngine;

public class GrenadeThrowerInvis : MonoBehaviour
{

    //attack
    public float attackDelayMax;
    private float attackDelayCurrent;
    public GameObject grenade;
    public float throwPowerX;
    public float throwPowerY;
    public float gravityScale;
    public float startShootingDelay;
    //sort order
    public int grenadeOrderInLayer;


    // Start is called before the first frame update
    void Start()
    {

        SetDifficulty();
        // Starting the timer at startShootingDelay shortens the first wait. Example:
        // attackDelayMax 3 on easy becomes 5, and with startShootingDelay 1 the first throw comes
        // after 4 s, then one every 5 s.
        attackDelayCurrent = startShootingDelay;
    }

    void SetDifficulty()
    {
        // Any difficulty other than 0 or 1 keeps the inspector values.
        switch (Manager.difficulty)
        {
            case 0://easy
                attackDelayMax = attackDelayMax + 2;
                throwPowerX = 3f;
                break;
            case 1://mormal
                attackDelayMax = attackDelayMax + 1;
                throwPowerX = 3f;
                break;
        }
    }

    private void Shoot()
    {
        GameObject _grenade = Instantiate(grenade, transform.position, Quaternion.identity);
        _grenade.GetComponent<Rigidbody2D>().gravityScale = gravityScale;
        // The X power is negated, so grenades always fly left whatever the thrower faces.
        _grenade.GetComponent<Rigidbody2D>().velocity = new Vector2(throwPowerX * -1, throwPowerY);
        _grenade.GetComponent<SpriteRenderer>().sortingOrder = grenadeOrderInLayer;
    }

    // Update is called once per frame
    void Update()
    {
        if (Manager.GetPauseState())
        {
            return;
        }

        attackDelayCurrent += Time.deltaTime;

        if(attackDelayCurrent > attackDelayMax)
        {
            Shoot();
            attackDelayCurrent = 0f;
        }
    }
}
