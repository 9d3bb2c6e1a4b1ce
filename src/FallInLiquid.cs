/*
 * Sinks this object straight down at speed. While falling, its trigger deals 100 damage to the
 * player. Once it has dropped more than height below its starting y, it handles the splash object
 * according to its flags and destroys itself.
 */
using UnityEngine;

public class FallInLiquid : MonoBehaviour
{
    public bool killSplash;
    public bool deactivateSplash;
    public float speed;

    public float height;

    Vector3 pos;
    float startHeight;

    public GameObject goSplash;
    // Start is called before the first frame update
    void Start()
    {
        startHeight = transform.position.y;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            other.transform.GetComponent<HealthChild>().Damage(100, this.transform.position);
        }
    }

    // Update is called once per frame
    void Update()
    {

        pos = transform.position;

        pos.y -= speed * Time.deltaTime;
        transform.position = pos;


        // Measured from the Start height, e.g. start y 2 and height 1.5 ends the fall once y goes
        // below 0.5.
        if (startHeight - transform.position.y > height)
        {
            // The two flags are checked independently; without deactivateSplash, an inactive
            // splash is switched on.
            if (killSplash)
            {
                Destroy(goSplash);
            }

            if (deactivateSplash)
            {
                goSplash.SetActive(false);
            }
            else
            {
                if (goSplash.activeSelf == false)
                {
                    goSplash.SetActive(true);
                }
            }

            Destroy(this.gameObject);
        }

    }
}
