/*
 * Once first seen, spawns a random prefab from listOfEnemies at spawnPos every spawnDelayMax
 * seconds, unparented and unrotated. It destroys itself when it leaves the view, and difficulty 0
 * or 1 selects the matching delay preset.
 */
using UnityEngine;

public class SimpleSpawner : MonoBehaviour
{
	public GameObject[] listOfEnemies;
	public float spawnDelayMax;
	public float spawnDelayMaxNormal, spawnDelayMaxEasy;
	private float spawnDelayCurrent;

	public Transform spawnPos;

	void Start()
	{
		SetDifficulty();
		enabled = false;
	}

	private void SetDifficulty()
	{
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

	private void OnBecameVisible()
	{
		enabled = true;
	}

	private void OnBecameInvisible()
	{
		Destroy(gameObject);
	}

	private GameObject GetRandomEnemy()
	{
		// The int overload of Random.Range excludes its upper bound, so every index of the array
		// can be picked.
		return listOfEnemies[Random.Range(0, listOfEnemies.Length)];
	}

	private void Spawn()
	{
		Instantiate(GetRandomEnemy(), spawnPos.position, Quaternion.identity);
	}

	void Update()
	{
		spawnDelayCurrent += Time.deltaTime;
		if (spawnDelayCurrent >= spawnDelayMax)
		{
			Spawn();
			spawnDelayCurrent = 0;
		}
	}
}
