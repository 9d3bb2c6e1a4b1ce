/*
 * Flies a missile along world x, dropping a bullet every spawnTimeMax seconds and exploding when
 * its lifetime runs out; it is destroyed without exploding if it leaves the view first. Bullets
 * are parented to the missile's own parent, so they stay where they were dropped instead of
 * following the missile.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class ShittingMissle : MonoBehaviour
{
	public float lifeTimeMax;
	public float spawnTimeMax;
	public float speed;

	public float spawnTimeMaxNormal, spawnTimeMaxEasy;
	private float lifeTimeCurrent;
	private float spawnTimeCurrent;
	private Vector2 pos;

	public GameObject bullet;
	public GameObject explosion;

	// Use this for initialization
	void Start()
	{
		SetDifficulty();
	}

	private void SetDifficulty()
	{
		switch (Manager.difficulty)
		{
			case 0:
				spawnTimeMax = spawnTimeMaxEasy;
				break;
			case 1:
				spawnTimeMax = spawnTimeMaxNormal;
				break;
		}
	}

	/// <summary>
	/// Multiplies the Inspector speed, so a negative scale reverses the flight direction.
	/// </summary>
	public void SetMeUp(int _scale)
	{
		speed *= _scale;
	}

	private void SpawnBullet()
	{
		var newBullet = Instantiate(bullet, this.transform.position, this.transform.rotation);
		newBullet.transform.parent = this.transform.parent;
	}

	private void OnBecameInvisible()
	{
		Destroy(gameObject);
	}

	void Update()
	{

		lifeTimeCurrent += Time.deltaTime;					
		// Destroy is deferred to the end of the frame, so the spawn and move steps below still run
		// once more.
		if (lifeTimeCurrent >= lifeTimeMax)
		{
			Instantiate(explosion, this.transform.position, this.transform.rotation);
			Destroy(gameObject);
		}

		spawnTimeCurrent += Time.deltaTime;
		if (spawnTimeCurrent >= spawnTimeMax)
		{
			spawnTimeCurrent = 0;
			SpawnBullet();
		}

		// Passing through a Vector2 drops z, so writing it back sets the position's z to 0 every
		// frame.
		pos = this.transform.position;
		pos.x += speed * Time.deltaTime;
		this.transform.position = pos;
		

	}
}
