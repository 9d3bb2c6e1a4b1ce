/*
 * Moves the object left each frame at speedX units per second, independent of frame rate.
 */
using UnityEngine;

public class CarExplosion : MonoBehaviour
{
	public float speedX;

	private Vector2 pos;

	public CarExplosion()
	{
	}

	private void Start()
	{
	}

	private void Update()
	{
		this.pos = base.transform.position;
		this.pos.x = this.pos.x - this.speedX * Time.deltaTime;
		// Assigning the Vector2 back sets the position's z to 0.
		base.transform.position = this.pos;
	}
}
