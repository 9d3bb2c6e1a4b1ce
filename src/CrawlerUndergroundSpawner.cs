/*
 * Spawns an enemy on the player's side of this object after a difficulty-based delay plus a random
 * extra, and destroys itself once it stops being visible.
 */
using UnityEngine;

public class CrawlerUndergroundSpawner : MonoBehaviour 
{
	public Transform spawnPosLeft;
	public Transform spawnPosRight;
	public float spawnDelayMax;
	public float randomAdditionalTimeMin;
	public float randomAdditionalTimeMax;

	public float spawnDelayMaxNormal;
	public float spawnDelayMaxEasy;

	private float spawnDelayCurrent;
	private float spawnDelayMaxRandomised;

	public GameObject spawningEnemyGOLeft;
	public GameObject spawningEnemyGORight;

	private void Start()
	{
		SetDifficulty ();
	}

	private void SetDifficulty()
	{
		// Other difficulty values keep the inspector's spawnDelayMax.
		switch (Manager.difficulty)
		{
		case 0:
			spawnDelayMax = spawnDelayMaxEasy;
			break;
		case 1:
			spawnDelayMax = spawnDelayMaxNormal;
			break;
		}
	}

	private void OnBecameInvisible()
	{
		Destroy (gameObject);
	}

	private void SpawnLeft()
	{
		Instantiate (spawningEnemyGOLeft, spawnPosLeft.position, spawnPosLeft.rotation);
	}

	private void SpawnRight()
	{
		Instantiate (spawningEnemyGORight, spawnPosRight.position, spawnPosRight.rotation);
	}

	private void Update()
	{
		spawnDelayCurrent += Time.deltaTime;

		// The randomised threshold starts at zero, so the first frame spawns at once.
		if (spawnDelayCurrent >= spawnDelayMaxRandomised)
		{
			spawnDelayCurrent = 0.0f;
			// With delay 3 and extras 0.5 to 1.5, the next spawn comes 3.5 to 4.5 seconds later.
			spawnDelayMaxRandomised = spawnDelayMax + Random.Range (randomAdditionalTimeMin, randomAdditionalTimeMax);

			// Mathf.Sign returns 1 for zero, so a player exactly level in x gets a right spawn.
			float side = Mathf.Sign (Manager.player.transform.position.x - transform.position.x);

			if (side > 0)
			{
				SpawnRight ();
			} else
			{
				SpawnLeft ();
			}
		}

	}
}
