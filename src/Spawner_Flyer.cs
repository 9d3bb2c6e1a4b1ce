/*
 * Once first seen, spawns a random flyer from listOfEnemies at spawnPos and passes it exitPos
 * through SetUpFlyer, keeping only one flyer alive at a time. It destroys itself when out of view,
 * and difficulty 0 or 1 selects the matching delay preset.
 */
using UnityEngine;

public class Spawner_Flyer : MonoBehaviour
{
	public GameObject[] listOfEnemies;
	private GameObject spawnedEnemy;

	public Transform spawnPos;
	public Transform exitPos;

	public float spawnDelayMax;
	public float spawnDelayMaxNormal, spawnDelayMaxEasy;
	private float spawnDelayCurrent;

	void Start()
	{
		SetDifficulty();
		enabled = false;

		foreach (GameObject enemy in listOfEnemies)
		{
			// Changes the mask mode on the listed objects themselves, so every copy instantiated
			// from them inherits it.
			enemy.GetComponent<AI_FlyingBotCloser>().SwitchVisibilityMask(SpriteMaskInteraction.VisibleOutsideMask);
		}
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
		return listOfEnemies[Random.Range(0, listOfEnemies.Length)];
	}

	private void Spawn()
	{
		GameObject enemy = Instantiate(GetRandomEnemy(), spawnPos.position, Quaternion.identity);
		enemy.GetComponent<AI_FlyingBotCloser>().SetUpFlyer(exitPos.position, true);
		spawnedEnemy = enemy;
	}

	void Update()
	{
		spawnDelayCurrent += Time.deltaTime;
		if (spawnDelayCurrent >= spawnDelayMax)
		{
			// The timer keeps running past the limit while a flyer is alive, so the next one
			// appears on the first frame after the previous one is destroyed.
			if (spawnedEnemy == null)
			{
				Spawn();
				spawnDelayCurrent = 0;
			}
		}
	}
}
