/*
 * Runs an enemy sideways at a steady pace until it reaches a set x position, then swaps it for
 * another enemy prefab at the same spot. SetMeUp gives it a direction and a stop point.
 * FixedUpdate pushes the body each physics step, while Update watches the position, spawns the
 * replacement, copies health across and destroys itself.
 */
using UnityEngine;

public class AI_RunnerToSniper : MonoBehaviour
{
	private SpriteRenderer spriteRenderer;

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

	private SpawnerShaft spawner;

	// Use this for initialization
	void Start()
	{
		rigidBody2D = GetComponent<Rigidbody2D>();
		anim = transform.GetComponent<Animator>();
	}

	/// <summary>
	/// The spawner overload also registers the spawner, so the replacement is reported back through
	/// spawnedChild.
	/// </summary>
	public void SetMeUp(float _dirX, float _xPosToStop, SpawnerShaft _spawnerShaft)
    {
		dirX = _dirX;
		xPosToStop = _xPosToStop;
		spawner = _spawnerShaft;
	}

	/// <summary>
	/// Leaves spawner unchanged, so no spawner learns of the replacement unless one was set
	/// earlier.
	/// </summary>
	public void SetMeUp(float _dirX, float _xPosToStop)
    {
		dirX = _dirX;
		xPosToStop = _xPosToStop;
    }

    private void OnBecameInvisible()
    {
		Destroy(gameObject);
	}

	private void Move()
    {
		transform.localScale = new Vector3(dirX * localScaleModX, 1, 1);

		rigidBody2D.AddForce(new Vector2(dirX * speed, 0));
	}

	// Update is called once per frame
	void Update()
	{
		// dirX above zero checks with >=, and any other value, zero included, checks with <=. For
		// example, dirX 1 and xPosToStop 5 swap once x reaches 5.
		if(dirX > 0)
        {
			if(transform.position.x >= xPosToStop)
            {
				GameObject newEnemyGO = Instantiate(newEnemy, transform.position, Quaternion.identity);
				if(spawner != null)
                {
					spawner.spawnedChild = newEnemyGO;
				}
				newEnemyGO.GetComponent<Health>().health = GetComponent<Health>().health;
				Destroy(gameObject);
			}	
        }
        else
        {
			if (transform.position.x <= xPosToStop)
			{
				GameObject newEnemyGO = Instantiate(newEnemy, transform.position, Quaternion.identity);
				if (spawner != null)
				{
					spawner.spawnedChild = newEnemyGO;
				}
				newEnemyGO.GetComponent<Health>().health = GetComponent<Health>().health;
				Destroy(gameObject);
			}
		}
	}

    void FixedUpdate()
    {
		Move();
		// Zeroing x after queuing the force stops speed from building up. The force is applied in
		// the physics step that follows, so each step's x velocity comes from that one push alone.
		rigidBody2D.velocity = new Vector2(0, rigidBody2D.velocity.y);
	}
}
