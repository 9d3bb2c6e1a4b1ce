/*
 * Runs a tank-like boss that fires heavy shells to the left on a fixed timer and, after aggro and
 * a waiting period, rolls left with a bobbing body. Update checks pause, then death, which it
 * handles once: it disables colliders, stops the wheel animations and zeroes the linked shooter's
 * health. Shooting then runs whether or not the boss is aggro, and movement starts only after
 * aggro plus waitingTimeMax. Destroying the object frees the camera's x axis and freezes its y.
 */
using UnityEngine;

public class AI_Tiger_Crusher : MonoBehaviour
{
	public Animator anim;
	public GameObject bullet;
	public Transform gun;
	public Transform gunFirePos;

	public Sprite downSprite;
	public Sprite normalSprite;

	private AI_basic ai_basic;
	public float waitingTimeMax;
	public float speedEasy;
	public float speedNormal;
	public float speedHard;
	public float waitingTimeCurrent;
	public float movingUpTimeMax;
	public float movingDownTimeMax;
	public float upDownMovingDelta;
	public float shootDelayMax;
	public bool waiting;
	public bool dead;
	public bool up;
	public bool canSoot;

	public Health shooterHealth;
	private Health health;
	private Vector3 pos;
	private Vector3 gunPos;
	public AI_Tiger_Wheel_Master wheels;
	private float movingUpDownTimeCurrent;
	private float normalPosY;
	private float shootDelayCurrent;
	private float speed;

	public SpriteRenderer mainspRenderer;

	// Start is called before the first frame update
	void Start()
	{
		SetDifficulty();
		canSoot = true;
		normalPosY = transform.position.y;
		ai_basic = GetComponent<AI_basic>();
		waiting = true;
		pos = transform.position;
		health = GetComponent<Health>();
		// Stored so the gun's y can be restored after each dip; only x is refreshed from the gun
		// when it comes back up.
		gunPos = gun.position;
	}

	private void SetDifficulty()
	{
		switch (Manager.difficulty)
		{
			case 0:
				speed = speedEasy;
				break;


			case 1:
				speed = speedNormal;
				break;

			case 2:
				speed = speedHard;
				break;
		}
	}

	private void Move()
	{
		movingUpDownTimeCurrent += Time.deltaTime;
		if (movingUpDownTimeCurrent > movingUpTimeMax)
        {
			if (up)
			{
				up = false;
				Vector2 newPos = transform.position;
				newPos.y = normalPosY;
				mainspRenderer.transform.position = newPos;
				mainspRenderer.sprite = normalSprite;
				movingUpDownTimeCurrent = 0;
				gunPos.x = gun.position.x;
				gun.position = gunPos;
			}
			else
			{
				up = true;
				Vector2 newPos = transform.position;
				newPos.y = newPos.y - upDownMovingDelta;
				mainspRenderer.transform.position = newPos;
				mainspRenderer.sprite = downSprite;
				// Restarting the counter at movingDownTimeMax instead of 0 shortens the dip. With
				// up 1 and down 0.7, the body stays down for 0.3 s and up for 1 s.
				movingUpDownTimeCurrent = movingDownTimeMax;
				newPos = gun.position;
				newPos.y = newPos.y - upDownMovingDelta;
				gun.position = newPos;
			}
		}

		// pos keeps the y captured in Start, so only x changes here, and the dip moves only the
		// sprite and the gun.
		pos.x -= Time.deltaTime*speed;
		transform.position = pos;
	}

	public void DisableColliders()
	{
		Collider2D[] colliders = GetComponentsInChildren<Collider2D>();
		foreach(Collider2D c in colliders)
        {
			c.enabled = false;
        }
    }

	private void OnDestroy()
	{
		// Skipped when no main camera remains, as can happen while a scene unloads.
		if(Camera.main != null)
        {
			Camera.main.GetComponent<ChasePlayerCamera>().ChangeXFreeze(false);
			Camera.main.GetComponent<ChasePlayerCamera>().ChangeYFreeze(true);
        }
	}

    void Shoot(int _number, float _power, Vector2 _angle, float _mass, float _gravityScale)
    {
        anim.SetTrigger("Fire");

        GameObject shell = Instantiate(bullet, gunFirePos.position, gunFirePos.rotation);

        shell.GetComponent<Rigidbody2D>().mass = _mass;
        shell.GetComponent<Rigidbody2D>().gravityScale = _gravityScale;

        // As an impulse, a power of 70 on a shell of mass 10 gives a velocity change of 7 units
        // per second to the left.
        shell.GetComponent<Rigidbody2D>().AddForce(_angle * _power, ForceMode2D.Impulse);
    }

    // Update is called once per frame
    void Update()
    {
		if (Manager.GetPauseState()) { return; }
		if(health.health <= 0)
        {
            if (!dead)
            {
				DisableColliders();
				wheels.SetWheelMoving(false);
				if(shooterHealth != null) { shooterHealth.health = 0; }
				dead = true;
            }
			return;
        }
		// This timer runs before the aggro check, so the boss fires even before it starts moving,
		// as long as canSoot stays true.
		shootDelayCurrent += Time.deltaTime;
		if (shootDelayCurrent >= shootDelayMax)
		{
			shootDelayCurrent = 0;
			if (canSoot)
			{
				Shoot(0, 70, Vector2.left, 10, 1);
			}
		}
		if (!ai_basic.aggred) { return; }
		if (waiting)
        {
			waitingTimeCurrent += Time.deltaTime;
            if(waitingTimeCurrent > waitingTimeMax)
            {
				wheels.SetWheelMoving(true);
				waiting = false;
            }
        }
        else
        {
			Move();
        }
    }
}
