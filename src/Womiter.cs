using UnityEngine;

/// <summary>
/// Update sets the animator's Fire trigger every delayMax seconds. The public Fire spawns one
/// bullet at firePos with the given gravity scale and a horizontal velocity of throwPower times
/// sign.
/// </summary>
public class Womiter : MonoBehaviour
{
    public Animator animator;

    public float delayMax, gravityScale, throwPower;

    /// <summary>
    /// Multiplies the throw speed, so a negative value sends the bullet toward negative x.
    /// </summary>
    public float sign;

    private float delayCurrent;

    public GameObject bullet;

    public Transform firePos;

    // Use this for initialization
    void Start ()
    {
		
	}

    public void Fire()
    {
        GameObject newBullet = Instantiate(bullet, firePos.transform.position, Quaternion.identity);
        newBullet.GetComponent<Rigidbody2D>().gravityScale = gravityScale;
        newBullet.GetComponent<Rigidbody2D>().velocity = new Vector2(throwPower * sign, 0);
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
