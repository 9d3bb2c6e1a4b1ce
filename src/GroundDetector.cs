/*
 * Tests each unpaused frame whether the collider's box overlaps any ground layer. It also offers
 * an on-demand test against the jumpable layer only.
 */
using UnityEngine;

public class GroundDetector : MonoBehaviour
{
    
    public bool isGrounded = false;

    public bool lastGroundState;


    public LayerMask groundLayerAll;
    public LayerMask nonJumpableLayer;
    public LayerMask jumpableLayer;

    BoxCollider2D boxCollider2D;

    // Start is called before the first frame update
    void Start()
    {
        boxCollider2D = GetComponent<BoxCollider2D>();
    }

    public bool CheckJumpableAreaBelow()
    {
        // Uses the same box at the collider's offset, full size and zero angle, but runs whenever
        // called, including during pause.
        if (Physics2D.OverlapBox((Vector2)transform.position + boxCollider2D.offset, boxCollider2D.size, 0, jumpableLayer))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Manager.GetPauseState())
        {
            return;
        }

        // While paused this is skipped, so isGrounded keeps its last value.
        isGrounded = Physics2D.OverlapBox((Vector2)transform.position + boxCollider2D.offset, boxCollider2D.size, 0, groundLayerAll);
    }

}
