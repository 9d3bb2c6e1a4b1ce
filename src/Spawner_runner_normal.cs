/*
 * Runs a destructible door spawner with its own Health. While alive, it opens once the camera
 * comes within distanceToCameraToOpen and, after EndOpenDoor, releases runners in packs with no
 * limit on live count or total. When health reaches 0, it spawns a corpse effect, hides the
 * hitbox, waits delayBeforeDoorClosedMax seconds and triggers Close once. After
 * AnimSetDoorClosedAfterDeath it does nothing more. Spawner_runner_normal_Signal reads
 * packDelayCurrent to signal before each pack.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Spawner_runner_normal : MonoBehaviour
{
	public GameObject hitBox;
	public Animator anim;
	public Health enemyHealth;
	public GameObject enemyPrefab;
	public GameObject corpsesPrefab;

	public int enemyStartSpawnLayer;
	public int enemyEndSpawnLayer;
	public int numberOfEnemiesInPackMax;
	private int numberOfEnemiesInPackCurrent;

	public Transform spawnPos;
	public Transform changeLayerPos;
	public Transform lerpExitPos;
	public Transform damageablePos;
	public Transform explosionPos;

	public float spawnDelayMax;
	public float packDelayMax;
	public float dirX;                      //-1 left,   1 right
											//spawn at left, run right
	public float packDelayCurrent;
	public float distanceToCameraToOpen;
	public float delayBeforeDoorClosedMax;
	private float spawnDelay;
	private float delayBeforeDoorClosedCurrent;
	private bool doorOpen;
	private bool waitingForProperDistance;
	private bool isDead;
	private bool doorClosedAfterDeath;
	private bool doorIsClosingAfterDeath;

	public Color darknessColor;

	public AudioSource audioSource;

	public float packDelayMaxNormal, packDelayEasy;

	void Start()
	{
		SetDifficulty();
	}

	private void SetDifficulty()
	{
		switch (Manager.difficulty)
		{
			case 0:
				packDelayMax = packDelayEasy;
				break;
			case 1:
				packDelayMax = packDelayMaxNormal;
				break;
		}
	}

	public void EndOpenDoor()
	{
		doorOpen = true;
	}

	private void OnBecameVisible()
	{
		// Re-arms the distance check each time the object comes into view.
		waitingForProperDistance = true;
		enabled = true;
	}

	private void OnBecameInvisible()
	{
		enabled = false;
	}

	private void Spawn()
	{
		spawnDelay = 0;
		GameObject enemy = Instantiate(enemyPrefab, spawnPos.position, Quaternion.identity);
		enemy.GetComponent<AI_Runner>().dirX = dirX;
		enemy.GetComponent<AI_basic>().spawningInProgress = true;
		enemy.GetComponent<AI_basic>().changeLayerPos = changeLayerPos.position;
		enemy.GetComponent<AI_basic>().lerpExitPos = lerpExitPos.position;
		enemy.GetComponent<AI_basic>().damageablePos = damageablePos.position;
		enemy.GetComponent<AI_Runner>().borningSpriteLayer = enemyStartSpawnLayer;
		enemy.GetComponent<AI_Runner>().normalSpriteLayer = enemyEndSpawnLayer;
		enemy.GetComponent<AI_Runner>().SetFlashColor(darknessColor);
		enemy.tag = "Untagged";
		enemy.layer = 0;
	}

	private void CloseDoorAfterDeath()
	{
		if (!doorIsClosingAfterDeath)
		{
			// The delay is timed only until Close has been triggered, so the trigger fires once.
			delayBeforeDoorClosedCurrent += Time.deltaTime;
			if (delayBeforeDoorClosedCurrent >= delayBeforeDoorClosedMax)
			{
				anim.SetTrigger("Close");
				doorIsClosingAfterDeath = true;
			}

		}
	}

	public void AnimSetDoorClosedAfterDeath()
	{
		doorClosedAfterDeath = true;
	}

	private void SpawnExplosion()
	{
		GameObject corpse = Instantiate(corpsesPrefab, explosionPos.position, Quaternion.identity);
		// The corpse's RandomExplosion receives the hitbox position before the hitbox is disabled.
		corpse.GetComponent<RandomExplosion>().corpsesPos = hitBox.transform.position;
	}

	void Update()
	{

		if (Manager.GetPauseState())
		{
			return;
		}

		if (!isDead)
		{
			// Death is detected before the door logic, but the rest of this branch still runs in
			// the same frame, so one last spawn can happen then.
			if (enemyHealth.health <= 0)
			{
				isDead = true;
				SpawnExplosion();
				hitBox.SetActive(false);
			}

			if (!doorOpen)
			{
				if (waitingForProperDistance)
				{
					if (transform.position.x - Camera.main.transform.position.x < distanceToCameraToOpen)
					{
						anim.SetTrigger("Open");
						waitingForProperDistance = false;
						audioSource.Play();
					}
				}

			}
            else
            {
				packDelayCurrent += Time.deltaTime;
				// E.g. pack 3, pack delay 4, spawn delay 0.5: runners appear about 4.5, 5.0 and
				// 5.5 seconds after the door opens, then another 4-second wait follows.
				if (packDelayCurrent > packDelayMax)
				{
					spawnDelay += Time.deltaTime;
					if (spawnDelay > spawnDelayMax)
					{
						numberOfEnemiesInPackCurrent += 1;
						if (numberOfEnemiesInPackCurrent >= numberOfEnemiesInPackMax)
						{
							numberOfEnemiesInPackCurrent = 0;
							packDelayCurrent = 0;
						}
						Spawn();
					}
				}
			}
			return;
		}
		else
		{
			// Once the close animation reports completion, the spawner stays idle for good.
			if (doorClosedAfterDeath)
			{
				return;
			}
			CloseDoorAfterDeath();
		}

	}
}
