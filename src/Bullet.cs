/*
 * Moves a bullet along its right axis each frame, casting a ray over that frame's travel so it
 * cannot skip past colliders. On a hit it damages an Enemy or Player, snaps to the hit point and
 * is destroyed the next frame with an impact effect. Without a hit it dies the same way after 100
 * frames. The line renderer draws each frame's travel segment as a trail.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public GameObject impactDefault;
    public float speed;
    public float firstFrameSpeed;
    private float currentLifeTime;
    private float maxLifeTime;
    private float currentSpeed;
    public int damage;
    public LayerMask layerMask;
    private bool needToDestroy;
    private LineRenderer lineRenderer;
    private Vector3 lastPos;

    // Use this for initialization
    void Start()
    {
        lineRenderer = GetComponent<LineRenderer>();
        lineRenderer.sortingOrder = 7;

        // This value is overwritten by speed below, so the bullet moves at speed from its first
        // frame.
        currentSpeed = firstFrameSpeed;
        currentLifeTime = 0;
        // Lifetime counts Update calls, not seconds, so this limit is 100 frames.
        maxLifeTime = 100f;
        damage = 10;
        currentSpeed = speed;
    }

    private void Move()
    {
        lastPos = transform.position;
        // Ray length is this frame's travel: speed 50 at deltaTime 0.02 checks 1 unit ahead.
        RaycastHit2D hit = Physics2D.Raycast(transform.position, transform.right, currentSpeed * Time.deltaTime, layerMask);

        if (hit.collider != null)
        {
            if(hit.collider.CompareTag("Enemy") || hit.collider.CompareTag("Player"))
            {
                hit.transform.GetComponent<HealthChild>().Damage(10, hit.point);
            }
     
            transform.position = hit.point;
            // Destruction waits one frame, so the segment ending at the hit point is still drawn.
            needToDestroy = true;
        }
        else
        {
            transform.position += transform.right * currentSpeed * Time.deltaTime;
        }

        lineRenderer.SetPosition(0, lastPos);
        lineRenderer.SetPosition(1, transform.position);


    }

    // Update is called once per frame
    void Update()
    {
        if (!needToDestroy)
        {
            if (currentLifeTime < maxLifeTime)
            {
                currentLifeTime++;
                Move();
            }
            else
            {
                Instantiate(impactDefault, transform.position, transform.rotation);
                Destroy(this.gameObject);
            }
        }  
        else
        {
            Instantiate(impactDefault, transform.position, transform.rotation);
            Destroy(this.gameObject);
        }

    }
}
