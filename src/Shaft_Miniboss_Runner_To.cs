/*
 * Pushes an enemy along x with physics forces until it reaches xPosToStop, then replaces it with
 * newEnemy at the same spot. The replacement gets this enemy's current health and parent. If a
 * SpawnerShaft was given, it is recorded as that spawner's spawnedChild. SetMeUp supplies the
 * direction and stop point, and leaving the screen destroys the runner.
 */
using UnityEngine;

public class Shaft_Miniboss_Runner_To : MonoBehaviour
{
    SpriteRenderer spriteRenderer;
    public int damage;
    public AI_basic aiBasic;
    public Vector2 velocity;
    public Rigidbody2D rigidBody2D;
    public float dirX;
    public float speed;
    public float localScaleModX;
    public float xPosToStop;
    public Animator anim;
    public GameObject newEnemy;

    SpawnerShaft spawner;

    // Start is called before the first frame update
    void Start()
    {
        rigidBody2D = GetComponent<Rigidbody2D>();
        anim = transform.GetComponent<Animator>();
    }
    public void SetMeUp(float _dirX, float _xPosToStop, SpawnerShaft _spawnerShaft)
    {
        dirX = _dirX;
        xPosToStop = _xPosToStop;
        spawner = _spawnerShaft;
    }
    public void SetMeUp(float _dirX, float _xPosToStop)
    {
        dirX = _dirX;
        xPosToStop = _xPosToStop;
    }

    void OnBecameInvisible()
    {
        Destroy(gameObject);
    }

    void Move()
    {
        transform.localScale = new Vector3(dirX * localScaleModX, 1, 1);
        rigidBody2D.AddForce(new Vector2(dirX * speed, 0));
    }

    // Update is called once per frame
    void Update()
    {
        // The direction decides the test. Moving right (dirX above 0) stops at or past xPosToStop,
        // otherwise at or below it. A dirX of 0 uses the leftward test.
        if(dirX > 0)
        {
            if(transform.position.x >= xPosToStop)
            {
                GameObject newEn = Instantiate(newEnemy, transform.position, Quaternion.identity);
                if(spawner != null)
                    spawner.spawnedChild = newEn;
                // Copying health carries any damage taken while running over to the replacement.
                newEn.GetComponent<Health>().health = GetComponent<Health>().health;
                newEn.transform.parent = transform.parent;
                Destroy(gameObject);
            }
        }
        else
        {
            if(transform.position.x <= xPosToStop)
            {
                GameObject newEn = Instantiate(newEnemy, transform.position, Quaternion.identity);
                if(spawner != null)
                    spawner.spawnedChild = newEn;
                newEn.GetComponent<Health>().health = GetComponent<Health>().health;
                newEn.transform.parent = transform.parent;
                Destroy(gameObject);
            }
        }
    }
    private void FixedUpdate()
    {
        Move();
        // Clearing horizontal velocity after queuing the force means each physics step starts from
        // rest in x. The runner therefore moves at a steady pace instead of accelerating, while
        // its vertical velocity and gravity are kept.
        rigidBody2D.velocity = (new Vector2(0, rigidBody2D.velocity.y));
    }
}
