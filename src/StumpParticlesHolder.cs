/*
 * Detaches every child object so it stays in the scene, then destroys the holder itself.
 */
using UnityEngine;

public class StumpParticlesHolder : MonoBehaviour {

	Transform[] allChilds;

	// Use this for initialization
	void Start() {
		allChilds = new Transform[this.transform.childCount];
		int childCount = this.transform.childCount;
		for (int i = 0; i < childCount; i++) {
			allChilds [i] = this.transform.GetChild (i);
		}
		// Children are collected first because clearing a parent lowers childCount and shifts the
		// GetChild indices.
		for (int i = 0; i < childCount; i++) {
			allChilds [i].parent = null;
		}
		Destroy (this.gameObject);
	}
}
