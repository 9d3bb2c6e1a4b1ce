using UnityEngine;

/// <summary>
/// Both methods are empty, so this component adds no behaviour.
/// </summary>
public class ParallaxSprite : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
