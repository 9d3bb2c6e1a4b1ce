using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// Spawns one bullet for each angle in the list, then removes itself on its first frame.
/// </summary>
public class Shrapnel : MonoBehaviour
{
	public float[] angles;
	public GameObject bulletPrefab;

	// Use this for initialization
	void Start()
	{
		Detonate();
	}

	private void Detonate()
	{
		for(int i = 0; i < angles.Length; i++)
		{
			Shoot(angles[i]);
		}
		Destroy(gameObject);
	}

	private void Shoot(float _angle)
	{
		// The object's own rotation has no effect; angles are absolute z-degrees.
		Instantiate(bulletPrefab, this.transform.position, Quaternion.Euler(0,0,_angle));
	}
}
