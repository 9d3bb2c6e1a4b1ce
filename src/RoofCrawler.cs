/*
 * Moves a crawler along x at a speed chosen by difficulty, in the direction dirX. It is drawn
 * upside down with its x scale matching dirX, and is destroyed once it leaves the screen after
 * having been seen.
 */
using UnityEngine;

public class RoofCrawler : MonoBehaviour
{
    public float dirX;
    public float speed;
    public float speedNormal;
    public float speedEasy;
    Vector2 pos;
    bool becomeVisible;

    // Start is called before the first frame update
    void Start()
    {
        SetDifficulty();
        transform.localScale = new Vector3(dirX, -1, 1);
    }

    void SetDifficulty() {
        switch (Manager.difficulty) {
            case 0:
                speed = speedEasy;
                break;
                case 1:
                speed = speedNormal;
                break;
        }
    }

    void OnBecameVisible()
    {
        becomeVisible = true;
    }
    void OnBecameInvisible()
    {
        if(becomeVisible)
            Destroy(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        pos = transform.position;
        // Reapplying the scale every frame keeps the facing in step if dirX is changed after
        // start.
        transform.localScale = new Vector3(dirX, -1, 1);

        pos.x += speed * dirX * Time.deltaTime;
        transform.position = pos;
    }
}
