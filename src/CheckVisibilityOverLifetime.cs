/*
 * Once three seconds have passed, destroys this object on any frame its sprite renderer is not
 * visible to a camera; earlier frames never destroy it.
 */
using UnityEngine;

public class CheckVisibilityOverLifetime : MonoBehaviour {
    public GameObject go;
    public SpriteRenderer spRenderer;

    private float maxTime;
    private float currentTime;

    // Use this for initialization
    void Start() {
        maxTime = 3f;
    }

    void Update() {
        currentTime += Time.deltaTime;
        if(currentTime >= maxTime) {
            if (!spRenderer.isVisible) {
                Destroy(gameObject);
            }
        }
    }
}
