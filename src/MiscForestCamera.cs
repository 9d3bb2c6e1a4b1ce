using UnityEngine;

public class MiscForestCamera : MonoBehaviour {
	public GameObject go = null;
	public Sprite darkCam = null;
	public SpriteRenderer spRenderer = null;
	bool check = true;

	private void Update () {
		if(check == true){
			// Unity's == null also holds once the object is destroyed.
			if(go == null){
				spRenderer.sprite = darkCam;
				// Swap the sprite only once.
				check = false;
			}
		}
	}
}
