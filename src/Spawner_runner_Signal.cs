using UnityEngine;

public class Spawner_runner_Signal : MonoBehaviour
{
	public float prespawnTime;
	public float afterSpawnTime;
	public Spawner_Runner spawner;
	public Animator anim;

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		// Stays open while the pack is being released, because packDelayCurrent resets only after
		// the pack is complete.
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
