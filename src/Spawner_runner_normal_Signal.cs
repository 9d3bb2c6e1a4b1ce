using UnityEngine;

public class Spawner_runner_normal_Signal : MonoBehaviour
{
	public float prespawnTime;
	public float afterSpawnTime;
	public Spawner_runner_normal spawner;
	public Animator anim;

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		// Opens the signal prespawnTime seconds before a pack is released; afterSpawnTime is not
		// read here.
		if (spawner.packDelayCurrent > spawner.packDelayMax - prespawnTime)
		{
			anim.SetBool("Open", true);

		}
		else
		{
			anim.SetBool("Open", false);
		}
	}
}
