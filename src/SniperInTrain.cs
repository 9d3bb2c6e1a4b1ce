/*
 * Waits until this object's x is less than distanceToCameraToOpen ahead of the camera, then fires
 * the Open trigger once. SpawnEnemy replaces this object with a sniper at spawnPos.
 */
using UnityEngine;

public class SniperInTrain : MonoBehaviour
{
	public GameObject sniperGO;
	public Transform spawnPos;
	public Animator anim;
	public float distanceToCameraToOpen;

	private bool waitingForProperDistance;

	void Start()
	{
		waitingForProperDistance = true;

	}

	public void SpawnEnemy()
	{
		Instantiate(sniperGO, spawnPos.position, Quaternion.identity);
		Destroy(gameObject);
	}

	void Update()
	{
		if (!waitingForProperDistance)
		{
			return;
		}
        else
        {
			// A negative threshold means the door opens only after the camera has passed this
			// object.
			if (transform.position.x - Camera.main.transform.position.x < distanceToCameraToOpen)
			{
				anim.SetTrigger("Open");
				waitingForProperDistance = false;
			}
        }
	}


}
