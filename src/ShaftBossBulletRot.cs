/*
 * Drives a projectile built from child segments. While starting is set it glides to exitPos, and
 * on arrival it calls Starting on every ShaftBossBulletRotChild below it. After that it falls at
 * ySpeed and drifts toward the player's x at xSpeed. Once its health is at or below zero it spawns
 * go at every transform in its hierarchy and destroys itself.
 */
using UnityEngine;

public class ShaftBossBulletRot : MonoBehaviour
{

    public float ySpeed;
    public float xSpeed;
    public float minXDelta;
    public float yDestroyPos;
    public float startSpeed;
    private Vector2 pos;
    public Health health;
    public GameObject go;
    public bool starting;
    public Transform exitPos;

    /// <summary>
    /// GetComponentsInChildren also returns this object's own transform, so one extra copy of go
    /// spawns at the centre.
    /// </summary>
    public void DestroyAll()
    {
        Transform[] tr = GetComponentsInChildren<Transform>();

        foreach (var v in tr)
        {
            Instantiate(go, v.position, Quaternion.identity);
        }
    }

    public void StartAll()
    {
        ShaftBossBulletRotChild[] children = GetComponentsInChildren<ShaftBossBulletRotChild>();

        foreach (var child in children)
        {
            child.Starting();
        }
    }

    private void MoveToStartingPos()
    {
        transform.position = Vector2.MoveTowards(transform.position, exitPos.position, startSpeed * Time.deltaTime);
        // minXDelta is used twice: here as the arrival radius at exitPos, and in Update as the
        // sideways dead zone around the player's x.
        if (Mathf.Abs(Vector2.Distance(transform.position, exitPos.position)) < minXDelta)
        {
            starting = false;
            StartAll();
        }
    }

    private void Update()
    {
        if (starting)
        {
            MoveToStartingPos();
        }
        else
        {
            if (health.health <= 0)
            {
                DestroyAll();
                Destroy(gameObject);
                return;
            }

            // Health is set to zero instead of destroying the object directly. The health check
            // then runs on the next frame, so leaving the bottom also spawns the go copies.
            if (transform.position.y <= yDestroyPos)
            {
                health.health = 0;
            }

            pos = transform.position;

            pos.y -= ySpeed * Time.deltaTime;

            // Within minXDelta of the player's x the bullet keeps its x. Otherwise Sign picks the
            // direction: with the player at x=3 and the bullet at x=5 it gives -1, so the bullet
            // moves left by xSpeed*deltaTime.
            if (Mathf.Abs(Manager.player.transform.position.x - transform.position.x) <= minXDelta)
            {
            }
            else
            {
                pos.x += xSpeed * Mathf.Sign(Manager.player.transform.position.x - transform.position.x) * Time.deltaTime;
            }
            transform.position = pos;
        }
    }



}
