/*
 * Platforms stay out of physics until armed: ActivateMe either turns the Rigidbody on at once or
 * starts a countdown in Update. A trigger contact touching the chosen layers spawns an explosion
 * and removes the platform.
 */
using UnityEngine;

public class MinedPlatform : MonoBehaviour
{
    public Rigidbody2D rgBody;
    public LayerMask layerMask;
    public BoxCollider2D boxCollider2D;
    public GameObject explosion;

    private float delayMax, currentDelay;
    private bool isActivatedByPlayer, timeIsOver;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void OnTriggerEnter2D()
    {
        if (boxCollider2D.IsTouchingLayers(layerMask))
        {
            Instantiate(explosion, transform.position, Quaternion.identity);
            Destroy(gameObject);
        }
            
    }

    public void ActivateMe(float _delayMax) // gameObject to make the physics OOON!!!!! Experimental stuff 
    {
        // Only a delay of exactly zero enables physics at once; any other value goes through
        // Update, where a negative delay passes on the first frame.
        if(_delayMax == 0)
        {
            rgBody.simulated = true;
            timeIsOver = true;
        }
        else
        {
            isActivatedByPlayer = true;
            delayMax = _delayMax;
        }
    }

    // Update is called once per frame
    private void Update()
    {
        if (timeIsOver)
        {
        }
        else if (isActivatedByPlayer)
        {
            currentDelay += Time.deltaTime;
            if (currentDelay >= delayMax)
            {
                timeIsOver = true;
                rgBody.simulated = true;
            }
        }
    }
}
