/*
 * A box that idles until it is rendered, then waits until the main camera comes within lenghtToCam
 * on x, and replaces itself with an explosion and an unarmed turret.
 */
using UnityEngine;

public class PseudoBoxes : MonoBehaviour {

	public float lenghtToCam;

	public float startDelay;

	public GameObject explosions;
	public GameObject turretUnarmed;

	void Start () {
		// Update stays off until OnBecameVisible enables the script, so the distance check starts
		// only after the box is seen.
		enabled = false;
	}

	public void OnBecameVisible(){
		enabled = true;
	}

	// Update is called once per frame
	void Update () {

		if(transform.position.x - Camera.main.transform.position.x <= lenghtToCam){
			Instantiate(explosions, transform.position, transform.rotation);

			GameObject go = Instantiate (turretUnarmed, transform.position, transform.rotation);
			go.GetComponent<TurretSpawn> ().delayMax = startDelay;


			Destroy(gameObject);
		}
	}
}
