/*
 * Ground walker that moves at a constant speed in dirX and turns around when a capsule cast finds
 * an obstacle ahead. It follows the floor by raycasting downward each frame. Update sets facing,
 * checks for walls, then calls Move, which either snaps onto the floor or falls with a growing
 * per-frame drop.
 */
using UnityEngine;

public class AI_Humster : MonoBehaviour
{
    SpriteRenderer spriteRenderer;
    public int damage;

    public AI_basic aiBasic;
    public Vector2 velocity;
    public float jumpPower,
        dirX,
        speed,
        speedY,
        localScaleModX,
        wallDetectionWidth,
        velocityYMin,
        TEMPvelocityY,
        rayCastHeight;
    float startXPos;
    public Animator anim;
    CapsuleCollider2D capsuleCollider;
    public LayerMask layerObstacle, layerFloor;

    // Start is called before the first frame update
    void Start()
    {
        SetDifficulty();

        anim = transform.GetComponent<Animator>();
        capsuleCollider = GetComponent<CapsuleCollider2D>();
    }

    void SetDifficulty()
    {
        switch (Manager.difficulty)
        {
            case 0:
                // Easy and normal scale the inspector speed to 60 and 80 percent; any other
                // difficulty keeps it.
                speed *= 0.6f;
                break;
            case 1:
                speed *= 0.8f;
                break;
            default:
                break;
        }
    }

    private void OnBecameVisible()
    {
        this.enabled = true;
    }

    private void OnBecameInvisible()
    {
        Destroy(gameObject);
    }

    bool IsObstacleInWay()
    {
        Vector2 point = new Vector2(transform.position.x + capsuleCollider.offset.x, transform.position.y + capsuleCollider.offset.y);

        Vector2 size = capsuleCollider.size;

        // The cast starts half a unit above the collider centre and sweeps wallDetectionWidth
        // along dirX.
        point.y += 0.5f;

        RaycastHit2D hitInfo;
        // casts a capsule that detects walls
        hitInfo = Physics2D.CapsuleCast(point, size, CapsuleDirection2D.Vertical, 0, new Vector2(dirX, 0), wallDetectionWidth, layerObstacle);
        
        if (hitInfo.collider != null)
        {
            return true;
        }

        return false;
    }

    private void Move()
    {
        Vector3 pos = transform.position;
        pos.x += speed * Time.deltaTime * dirX;
        transform.position = pos;

        RaycastHit2D hitInfo;
        hitInfo = Physics2D.Raycast(transform.position, new Vector2(0, -1), rayCastHeight, layerFloor);

        // stops if it hit floor
        if (hitInfo.collider != null)
        {
            anim.SetBool("Jumping", false);
            TEMPvelocityY = 0;

            // Keeps the body exactly rayCastHeight above the floor point, with the fall speed
            // cleared.
            pos.y = hitInfo.point.y + rayCastHeight;
            transform.position = pos;
        }
        else
        {
            anim.SetBool("Jumping", true);

            // TEMPvelocityY is a drop per frame, not per second. With speedY 0.5 and 0.02-second
            // frames it grows by 0.01 each frame, so after ten frames the body falls 0.1 units per
            // frame.
            TEMPvelocityY += speedY * Time.deltaTime;
            RaycastHit2D fallHitInfo;
            // Casting the full drop length first lets a fast fall land on the floor instead of
            // passing below it.
            fallHitInfo = Physics2D.Raycast(transform.position, new Vector2(0, -1), TEMPvelocityY, layerFloor);
            if (fallHitInfo.collider != null)
            {
                pos.y = fallHitInfo.point.y + rayCastHeight;
                transform.position = pos;
            }
            else
            {
                pos.y -= TEMPvelocityY;
                transform.position = pos;
            }
        }
    }

    private void Update()
    {
        if (Manager.GetPauseState()) return;

        // Scale is set before a wall flip, so a reversal shows on the next frame.
        transform.localScale = new Vector3(dirX * localScaleModX, 1f, 1f);

        if (IsObstacleInWay())
        {
            dirX *= -1;
        }

        Move();
    }
}
