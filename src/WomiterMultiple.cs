using UnityEngine;

/// <summary>
/// Fires volleys of arcing bullets. Update sets the animator's Fire trigger every delayMax seconds,
/// and the public Fire spawns numberOfBullets bullets whose horizontal speeds spread around one
/// random middle power. Start applies the difficulty, preloads the timer and disables the component
/// until it becomes visible; leaving view destroys it.
/// </summary>
public class WomiterMultiple : MonoBehaviour
{
    public int numberOfBullets;

    public Animator animator;

    public float delayMax, gravityScale, minThrowPower, maxThrowPower, minThrowPowerLeft, maxThrowPowerLeft, minThrowPowerRight, maxThrowPowerRight;

    public float leftY, midY, rightY;

    public float sign;

    public float startShootingDelay;

    private float delayCurrent;

    public GameObject bullet;

    public Transform firePos;

    public float delayMaxNormal, delayMaxEasy;

    // Use this for initialization
    void Start ()
    {
        SetDifficulty();

        // Preloading the timer shortens the first wait: with a delayMax of 3 and a
        // startShootingDelay of 2, the first trigger comes after 1 second.
        delayCurrent = startShootingDelay;

        enabled = false;
    }

    private void SetDifficulty()
    {
        // Only easy and normal replace delayMax; any other difficulty keeps the delayMax already
        // assigned.
        switch (Manager.difficulty)
        {
            case 0: //easy
                delayMax = delayMaxEasy;
                break;

            case 1: //normal
                delayMax = delayMaxNormal;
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

    public void Fire()
    {
        float midPower = 0;
        float power = 0;
        float yAdd = 0;

        // Bullet 0 uses the middle power, bullet 1 the middle minus a left offset, and bullet 2
        // the middle plus a right offset. Bullets from index 3 on reuse the last power and yAdd.
        // For example, a middle of 5, a left offset of 2 and a right offset of 1 give speeds of 5,
        // 3 and 6.
        for (int i = 0; i < numberOfBullets; i++)
        {
            if (i == 0)
            {
                midPower = Random.Range(minThrowPower, maxThrowPower);
                power = midPower;

                yAdd = midY;
            }

            if (i == 1)
            {
                power = midPower - Random.Range(minThrowPowerLeft, maxThrowPowerLeft);

                yAdd = leftY;
            }

            if (i == 2)
            {
                power = midPower + Random.Range(minThrowPowerRight, maxThrowPowerRight);

                yAdd = rightY;
            }

            Throw(power, yAdd);
        }
    }

    private void Throw(float _power, float _yAdd)
    {
        GameObject newBullet = Instantiate(bullet, firePos.transform.position, Quaternion.identity);
        newBullet.GetComponent<Rigidbody2D>().gravityScale = gravityScale;
        // yAdd is used as the initial vertical velocity, not as a position offset, and sign flips
        // only the horizontal part.
        newBullet.GetComponent<Rigidbody2D>().velocity = new Vector2(_power * sign, _yAdd);
    }

    // Update is called once per frame
    void Update ()
    {
        delayCurrent += Time.deltaTime;

        if (delayCurrent >= delayMax)
        {
            delayCurrent = 0;
            animator.SetTrigger("Fire");
        }
    }
}
