/*
 * Launches the pickup upward and destroys its parent after ten seconds. While the pickup rises,
 * the parent is on layer 13. From the first frame its vertical velocity is not positive, the
 * parent moves to layer 14 and stays there.
 */
using UnityEngine;

public class PickUp : MonoBehaviour {

    public PickUpUnit pickUp;
    public Rigidbody2D rgBody;
    public float startYVelocity;
    public bool alreadyEaten;
    bool falling ;

    private void Start()
    {
        rgBody.velocity = new Vector2(0, startYVelocity);
        Destroy(this.transform.parent.gameObject,10);
    }
    
    private void Update()
    {
        if (falling == false)
        {
            if (rgBody.velocity.y > 0)
            {
                this.transform.parent.gameObject.layer = 13;
            }
            else
            {
                falling = true;
                this.transform.parent.gameObject.layer = 14;
            }
        }
    }
}
