/*
 * Each frame, destroys go once the main camera is more than 18 units from this transform on x or
 * 14 units on y; the limits are set in Start.
 */
using UnityEngine;

public class CheckVisibilityOnStart : MonoBehaviour {
    public GameObject go;
    public SpriteRenderer spRenderer;

    private float yMax;
    private float xMax;

    private float yCur;
    private float xCur;


    // Use this for initialization
    void Start() {
        xMax = 18f;
        yMax = 14f;
    }

    void Update() {
        xCur = Camera.main.transform.position.x - transform.position.x;
        yCur = Camera.main.transform.position.y - transform.position.y;

        if (Mathf.Abs(xCur) > xMax || Mathf.Abs(yCur) > yMax) {
            Destroy(go);
        }
    }
}
