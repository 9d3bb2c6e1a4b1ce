/*
 * Moves an enemy bullet along its local right axis each frame, sweeping a box of
 * sizeOfRaycastingShape over exactly the distance it is about to travel. On a hit it damages the
 * player if the collider is tagged Player, snaps to the contact point, spawns the optional impact
 * object and destroys itself. It also dies when its lifetime runs out or when it leaves every
 * camera's view. With selfGuidedAtSpawn set, it turns toward the player once in Start and then
 * flies straight.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public class EnemyBulletThick : MonoBehaviour
{
    public float speed;
    public float maxLifeTime;
    /// <summary>
    /// Accumulates deltaTime in Update, and the bullet is destroyed once the total exceeds
    /// maxLifeTime.
    /// </summary>
    private float currentLifeTime;
    public int damage;
    public LayerMask layerMask;
    public bool selfGuidedAtSpawn;
    public GameObject impactDefault;

    public Vector2 sizeOfRaycastingShape;


    // Start is called before the first frame update
    void Start()
    {
        if (selfGuidedAtSpawn)
        {
            LookAtPlayer();
        }
    }

    private void Move()
    {

        // The cast length equals this frame's step, so any collider between the current and next
        // position is found before the bullet moves. An angle of 0 keeps the box axis-aligned in
        // world space whatever the bullet's rotation.
        RaycastHit2D hit = Physics2D.BoxCast(transform.position, sizeOfRaycastingShape, 0, transform.right, speed * Time.deltaTime, layerMask);
       
        if (hit.collider != null)
        {
            // Only Player-tagged colliders take damage; other hits in the mask just stop the
            // bullet.
            if (hit.collider.CompareTag("Player"))
            {
                hit.transform.GetComponent<HealthChild>().Damage(damage, hit.point);
            }
            transform.position = hit.point;
            if (impactDefault != null)
            {
                Instantiate(impactDefault, transform.position, transform.rotation);
            }
           
            Destroy(gameObject);
        }
        else
        {

            transform.position += transform.right * speed * Time.deltaTime;

        }
        
        
    }

    void LookAtPlayer()
    {
        Vector3 difference = Manager.player.transform.position - transform.position;
        difference.Normalize();
        // Converts the direction to degrees, e.g. a player straight above gives 90, so rotating
        // about z points local right, the travel axis, at the player.
        float rot_z = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(0f, 0f, rot_z);
    }

    private void OnBecameInvisible()
    {
        Destroy(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        currentLifeTime += Time.deltaTime;
        // Destroy takes effect at the end of the frame, so Move still runs once more this frame.
        if (currentLifeTime > maxLifeTime)
        {
            Destroy(this.gameObject);
        }

        Move();
    }
}
