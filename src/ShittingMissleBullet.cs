using UnityEngine;

/// <summary>
/// Falls straight down in world space at a constant speed and is removed once off-screen.
/// </summary>
public class ShittingMissleBullet : MonoBehaviour
{
	public float speed;
	private Vector2 pos;

	// Use this for initialization
	void Start()
	{
		
	}

	private void OnBecameInvisible()
	{
		Destroy(gameObject);
	}

	// Update is called once per frame
	void Update()
	{
		pos = this.transform.position;
		pos.y -= speed * Time.deltaTime;
		this.transform.position = pos;
	}
}
