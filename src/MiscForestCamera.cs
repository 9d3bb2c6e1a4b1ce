/*
 * Swaps the renderer to the dark sprite once, the first frame the watched object is gone.
 */
using UnityEngine;

public class MiscForestCamera : MonoBehaviour {
	public GameObject go = null;
	public Sprite darkCam = null;
	public SpriteRenderer spRenderer = null;
	bool spriteSwapPending = true;

	private void Update () {
		if(spriteSwapPending == true){
			// True also once go is destroyed, through Unity's overloaded null comparison.
			if(go == null){
				spRenderer.sprite = darkCam;
				spriteSwapPending = false;
			}
		}
	}
}
