/*
 * Pushes one ball along x toward xDir and removes it when it passes xPosDestroy or leaves every
 * camera's view. Its spawner sets the direction and limit through SetUpFlyer right after creating
 * it. Once its Health reaches zero, the ball is held still.
 */
using UnityEngine;

public class ShaftMinibossBall : MonoBehaviour
{
    Health health;
    Rigidbody2D rgBody2D;
    public Vector2 velocity;
    public int damage;
    public int xDir;
    public float speed;
    private float xPosDestroy;

    void Start()
    {
        health = GetComponent<Health>();
        rgBody2D = GetComponent<Rigidbody2D>();
    }

    private void OnBecameInvisible()
    {
        Destroy(this.gameObject);
    }

    public void SetUpFlyer(int _xDir, float _xPosDestroy)
    {
        xDir = _xDir;
        xPosDestroy = _xPosDestroy;
    }
    void FixedUpdate()
    {
        if (health.health <= 0)
        {
            rgBody2D.velocity = Vector2.zero;
        }
        else
        {
            rgBody2D.AddForce(new Vector2(xDir * speed, 0), ForceMode2D.Force);
            velocity = rgBody2D.velocity;
            // Both velocity components are zeroed after the force is queued, so no speed carries
            // over between physics steps. Only the current step's force moves the ball, giving a
            // steady pace rather than acceleration.
            velocity.x = 0;
            velocity.y = 0;
            rgBody2D.velocity = velocity;
            if(xDir > 0)
            {
                if(transform.position.x >= xPosDestroy)
                {
                    Destroy(this.gameObject);
                }
            }
            else
            {
                if (transform.position.x <= xPosDestroy)
                {
                    Destroy(this.gameObject);
                }
            }
        }
    }
}
