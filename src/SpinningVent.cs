/*
 * Rotates the object around its z axis at rotationSpeed degrees per second, using an endless
 * coroutine that advances one step each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpinningVent : MonoBehaviour {

    public float rotationSpeed;
	// Use this for initialization
	void Start () {
        StartCoroutine(Spin());
	}

    public IEnumerator Spin()
    {
        while (true)
        {
            transform.Rotate(new Vector3(0f, 0f, rotationSpeed * Time.deltaTime));
            yield return null;
        }
    }
}
