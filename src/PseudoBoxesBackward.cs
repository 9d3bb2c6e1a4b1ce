/*
 * Performs the same visible-then-triggered swap as PseudoBoxes, but measures against
 * Manager.player, and the turret it spawns is flagged backward and mirrored on x.
 */
using UnityEngine;

public class PseudoBoxesBackward : MonoBehaviour {

	public float lenghtToPlayer;

	public float startDelay;

	public GameObject explosions;
	public GameObject turretUnarmed;

	void Start () {
		enabled = false;
	}

	public void OnBecameVisible(){
		enabled = true;
	}

	// Update is called once per frame
	void Update () {

		// This passes when the box is at most lenghtToPlayer ahead of the player on x, and also
		// whenever it is behind them.
		if(transform.position.x - Manager.player.transform.position.x <= lenghtToPlayer){
			Instantiate(explosions, transform.position, transform.rotation);

			GameObject go = Instantiate (turretUnarmed, transform.position, transform.rotation);
			go.GetComponent<TurretSpawn> ().delayMax = startDelay;
			go.GetComponent<TurretSpawn> ().backward = true;
			// A -1 x scale mirrors the spawned turret so it faces the other way.
			go.transform.localScale = new Vector3 (-1, 1, 1);

			Destroy(gameObject);
		}
	}
}
