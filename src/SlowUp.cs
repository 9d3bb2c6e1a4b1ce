using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Rises while speed decreases by minus per second; once speed turns negative, the object falls.
/// </summary>
public class SlowUp : MonoBehaviour
{
	public float speed;
	public float minus;
	private Vector3 pos;

	// Use this for initialization
	void Start()
	{
		
	}

	// Update is called once per frame
	void Update()
	{
		pos = this.transform.position;
		pos.y += Time.deltaTime * speed;
		this.transform.position = pos;
		speed -= Time.deltaTime * minus;
	}
}
