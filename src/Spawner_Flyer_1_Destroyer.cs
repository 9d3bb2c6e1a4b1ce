/*
 * Registers DestroyAnimation as this object's SpecialDeath delegate; it places a lowGate at the
 * given object's "Gate" child, matching that child's position and rotation.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Spawner_Flyer_1_Destroyer : MonoBehaviour
{
	public GameObject lowGate;

	void Awake()
	{
        transform.GetComponent<SpecialDeath>().myDelegate = DestroyAnimation;
	}

	public void DestroyAnimation(GameObject _go)
	{
		Instantiate(lowGate, _go.transform.Find("Gate").transform.position, _go.transform.Find("Gate").transform.rotation);
	}
}
