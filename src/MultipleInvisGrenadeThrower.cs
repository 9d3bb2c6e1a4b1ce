/*
 * Invisible thrower that stays disabled until it becomes visible, then alternates a still pause
 * with bursts of grenades thrown left with set gravity, speed and sort order; it destroys itself
 * when it leaves view.
 */
using UnityEngine;

public class MultipleInvisGrenadeThrower : MonoBehaviour
{
    public float stillMax, fireDelayMax;
    public float startStillTime;
    private float stillCurrent, fireDelayCurrent;
    public int numberOfThrowsMax;
    private int numberOfThrowCurrent;
    private bool still;

    public GameObject grenade;
    public float throwPowerX, throwPowerY;
    public float gravityScale;
    public int grenadeOrderInLayer;

    // Start is called before the first frame update
    void Start()
    {
        // stillCurrent starts at startStillTime, so a value close to stillMax shortens only the
        // first pause.
        SetDifficulty();
        still = true;
        enabled = false;
        stillCurrent = startStillTime;
    }

    private void SetDifficulty()
    {
        switch (Manager.difficulty)
        {
            // Easy lengthens the pause by 2 seconds and normal by 1, and both force the horizontal
            // throw speed to 3; other values keep inspector settings.
            case 0:
                stillMax += 2;
                throwPowerX = 3; break;
            case 1:
                stillMax += 1;
                throwPowerX = 3; break;
        }
    }

    private void OnBecameVisible()
    {
        enabled = true;
    }
    private void OnBecameInvisible()
    {
        Destroy(gameObject);
    }

    private void Fire()
    {
        GameObject _grenade = Instantiate(grenade, transform.position, Quaternion.identity);
        _grenade.GetComponent<Rigidbody2D>().gravityScale = gravityScale;
        // Negating throwPowerX sends every grenade toward negative x.
        _grenade.GetComponent<Rigidbody2D>().velocity = new Vector2(throwPowerX * -1, throwPowerY);
        _grenade.GetComponent<SpriteRenderer>().sortingOrder = grenadeOrderInLayer;
    }

    // Update is called once per frame
    void Update()
    {
        if (still)
        {
            stillCurrent += Time.deltaTime;
            if(stillCurrent >= stillMax)
            {
                stillCurrent = 0;
                still = false;
                numberOfThrowCurrent = 0;
            }
        }
        else
        {
            fireDelayCurrent += Time.deltaTime;
            if (fireDelayCurrent >= fireDelayMax)
            {
                fireDelayCurrent = 0;
                numberOfThrowCurrent += 1;
                Fire();
            }
            // Checked each frame after the timer, so with numberOfThrowsMax 3 the third Fire
            // returns it to still in that frame; 0 or less ends each burst without a throw.
            if(numberOfThrowCurrent >= numberOfThrowsMax)
            {
                still = true;
            }
        }
    }
}
