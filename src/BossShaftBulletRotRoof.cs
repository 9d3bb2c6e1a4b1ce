/*
 * Moves a group of rotating bullets. The parent first slides startY above its spawn point to
 * exitPos, then starts every ShaftBossBulletRotChild below it and falls at ySpeed per second. It
 * is destroyed either once it reaches yDestroyPos or as soon as its health reaches zero.
 * Destroying it spawns the effect prefab go at each transform in the hierarchy.
 */
using UnityEngine;

public class BossShaftBulletRotRoof : MonoBehaviour
{
    public Health health;
    public float ySpeed;
    public float minDeltaToStart;
    public float yDestroyPos;
    public float startSpeed;
    public float startY;
    Vector2 pos;
    public GameObject go;
    public bool starting;
    public Vector2 exitPos;

    // Start is called before the first frame update
    void Start()
    {
        // exitPos is captured once in Start, so it is measured from the spawn position.
        exitPos = new Vector2(transform.position.x, transform.position.y + startY);
    }

    public void DestroyAll()
    {
        // GetComponentsInChildren includes this object itself, so its own position gets an effect
        // too.
        var transforms = GetComponentsInChildren<Transform>();

        foreach (var transform in transforms) {
            Instantiate(go, transform.position, Quaternion.identity);
        }
        Destroy(gameObject);
    }

    public void StartAll() {
        var all = GetComponentsInChildren<ShaftBossBulletRotChild>();
        foreach(var child in all) {
            child.Starting();
        }
    }

    void MoveToStartingPos() {
        transform.position = Vector2.MoveTowards(transform.position, exitPos, startSpeed * Time.deltaTime);
        // minDeltaToStart must be above zero, because MoveTowards stops exactly on exitPos, where
        // the distance is zero.
        if (Mathf.Abs(Vector2.Distance(transform.position, exitPos)) < minDeltaToStart) {
            starting = false;
            StartAll();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (health.health <= 0)
        {
            DestroyAll();
            // Returning skips movement for this frame; the object itself is removed at the end of
            // the frame.
            return;
        }

        if (starting)
        {
            MoveToStartingPos();
        }else{
            if (transform.position.y <= yDestroyPos) {
            DestroyAll();
        }

        pos = transform.position;
        pos.y -= ySpeed * Time.deltaTime;

        transform.position = pos;
        }


        
    }
}
