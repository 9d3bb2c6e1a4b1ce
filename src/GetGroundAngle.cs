/*
 * Flags whether the object stands on a slope. It casts two 1-unit rays straight down from the left
 * and right edges of its box collider, starting at the collider's center height. It updates only
 * while the GroundDetector reports grounded and the game is not paused; otherwise isOnSlope keeps
 * its last value.
 */
using UnityEngine;

public class GetGroundAngle : MonoBehaviour
{
    public GroundDetector groundDetector;

    public BoxCollider2D boxCollider;

    public LayerMask layerMask;

    /// <summary>
    /// Normal of flat ground. Any hit normal that differs from straight up counts as a slope.
    /// </summary>
    Vector2 whatIsFlat = new Vector2(0f, 1f);

    public bool isOnSlope;
    bool isOnSlopeLeft;
    bool isOnSlopeRight;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Manager.GetPauseState())
        {
            return;
        }

        if (groundDetector.isGrounded)
        {
            RaycastHit2D hitSlopeLeft;
            RaycastHit2D hitSlopeRight;

            Vector2 slopeOrigin = (Vector2)transform.position + boxCollider.offset;

            //check right
            slopeOrigin.x = slopeOrigin.x + boxCollider.size.x / 2f;
            hitSlopeRight = Physics2D.Raycast(slopeOrigin, Vector2.down, 1f, layerMask);
            // If a ray hits nothing, that side's flag keeps its previous value instead of being
            // cleared.
            if (hitSlopeRight.collider != null)
            {
                if (hitSlopeRight.normal != whatIsFlat)
                {
                    isOnSlopeRight = true;
                }
                else
                {
                    isOnSlopeRight = false;
                }
            }

            //check left
            slopeOrigin.x = slopeOrigin.x - boxCollider.size.x;
            // After moving by the full width the origin is the left edge.
            hitSlopeLeft = Physics2D.Raycast(slopeOrigin, Vector2.down, 1f, layerMask);
            if (hitSlopeLeft.collider != null)
            {
                if (hitSlopeLeft.normal != whatIsFlat)
                {
                    isOnSlopeLeft = true;
                }
                else
                {
                    isOnSlopeLeft = false;
                }
            }

            //set
            if (isOnSlopeRight || isOnSlopeLeft)
            {
                // True when either edge is over a slope, for example the right edge on a ramp and
                // the left edge on flat ground.
                isOnSlope = true;
            }
            else
            {
                isOnSlope = false;
            }
        }
    }
}
