/*
 * Runs a door spawner that releases runners in packs. It is enabled only while visible, and does
 * nothing during pause or once enemyHealth reports death. When the camera centre passes its x, it
 * plays a sound and triggers the door animation once; spawning waits until EndOpenDoor is called.
 * Each runner gets its direction, path points, sprite layers and flash colour, and the count of
 * live runners is capped unless endlessSpawn is set. Spawner_runner_Signal reads packDelayCurrent
 * to open its own animator shortly before a pack.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Spawner_Runner : MonoBehaviour
{
	public Animator anim;
	public EnemyHealth enemyHealth;
	public GameObject enemyPrefab;
	public List<GameObject> listOfSpawnedEnemies;
	public bool hasTroopsToSpawn;
	public bool endlessSpawn;
	public int numberOfActiveEnemies;
	public int numberOfEnemiesToSpawn;
	public int enemyStartSpawnLayer;
	public int enemyEndSpawnLayer;
	public int numberOfEnemiesInPackMax;
	private int numberOfEnemiesInPackCurrent;
	public Transform spawnPos;
	public Transform changeLayerPos;
	public Transform lerpExitPos;
	public Transform damageablePos;

	public float spawnDelayMax;
	public float packDelayMax;
	public float dirX;                      //-1 left,   1 right
											//spawn at left, run right
	public float packDelayCurrent;
	private float spawnDelay;
	private bool doorOpen;
	private bool triggered;

	public Color darknessColor;

	public AudioSource audioSource;

	public float packDelayMaxNormal, packDelayEasy;

	void Start()
	{
		SetDifficulty();
		enabled = false;
		triggered = false;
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
		enabled = true;
	}

	private void OnBecameInvisible()
	{
		enabled = false;
	}

	private void CheckSpawnedEnemies()
	{
		for (int i = listOfSpawnedEnemies.Count - 1; i >= 0; i--)
		{
			if (listOfSpawnedEnemies[i] == null)
			{
				listOfSpawnedEnemies.RemoveAt(i);
			}
		}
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
		// The tag and layer are changed on the new instance only, so the prefab keeps its own.
		enemy.tag = "Untagged";
		enemy.layer = 0;

		numberOfEnemiesToSpawn--;
		listOfSpawnedEnemies.Add(enemy);
	}

	void Update()
	{

		if (Manager.GetPauseState())
		{
			return;
		}

		if (enemyHealth != null && enemyHealth.isDead)
		{
			return;
		}

		if (!triggered)
		{
			if (transform.position.x < Camera.main.transform.position.x)
			{
				// Without an animator the trigger is skipped and triggered stays false, so this
				// check repeats every frame.
				if (anim != null)
				{
					audioSource.Play();
					anim.SetTrigger("Open");
					triggered = true;
				}
			}
		}

		if (!doorOpen)
		{
			return;
		}

		if (hasTroopsToSpawn)
		{
			CheckSpawnedEnemies();
			// endlessSpawn bypasses both the live-count cap here and the quota below.
			if (listOfSpawnedEnemies.Count < numberOfActiveEnemies || endlessSpawn)
			{
				if (numberOfEnemiesToSpawn > 0 || endlessSpawn)
				{
					packDelayCurrent += Time.deltaTime;
					// Once packDelayMax passes, one runner spawns every spawnDelayMax, and after
					// numberOfEnemiesInPackMax spawns the pack timer resets. E.g. pack 3, pack
					// delay 4, spawn delay 0.5: runners appear at about 4.5, 5.0 and 5.5 seconds,
					// then the wait restarts.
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
				else
				{
					// Reached only when below the cap with the quota used up and endlessSpawn off;
					// after this the spawner stops releasing runners.
					hasTroopsToSpawn = false;
				}
			}
		}
	}
}
