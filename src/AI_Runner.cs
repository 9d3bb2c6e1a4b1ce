/*
 * Ground runner that walks in dirX, turns at obstacles, can be asked to jump, and during spawning
 * moves from a background sorting layer into play. Start puts it on borningSpriteLayer and, while
 * aiBasic.spawningInProgress, leaves it untagged on layer 0. Spawning moves it to
 * normalSpriteLayer past aiBasic.changeLayerPos and makes it an Enemy on layer 16 past
 * aiBasic.damageablePos. Spawning ends once both have happened. Move runs horizontal motion, floor
 * snapping, gravity and jumps from FixedUpdate. Facing, wall checks and the hit flash run in
 * Update.
 */
using UnityEngine;

public class AI_Runner : MonoBehaviour, IBasicEnemy
{
    SpriteRenderer spriteRenderer;
    /// <summary>
    /// Behaviour when reached set point like a wall then turn and go to starting point.
    /// Spawns in bacground at location with greater Z value.
    /// Changes Z value to new one when reaches point behind player and starts acting normaly.
    /// Can be damaged only when in normal Z layer.
    /// </summary>
    public int borningSpriteLayer, normalSpriteLayer;
    public int damage;
    public GameObject impactDefault;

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
        floorDetectionHeight,
        floorDetectionStartPosY,
        jumpVelocity,
        jumpXSpeed;
    public Animator anim;
    CapsuleCollider2D capsuleCollider;
    public LayerMask layerObstacle, layerFloor;
    /// <summary>
    /// jumping means airborne after a launch. lastFrameGrounded and lastFrameJumping carry the
    /// previous physics step's result into ChangeMovingDirection, the jump launch and the clearing
    /// of canJump on landing.
    /// </summary>
    public bool sortingOrderChanged, canJump, jumping, lastFrameGrounded, lastFrameJumping, lerpIsActive, changeDirOnJump;
    public ParticleSystemRenderer fire1, fire2;
    private bool directionChanged, forceJump;
    public float speedHard, speedNormal, speedEasy;
    float startXPos;

    // Start is called before the first frame update
    void Start()
    {
        SetDifficulty();

        Vector3 savedPos = transform.position;
        transform.position = new Vector3(-999, -999, -999);
        transform.position = savedPos;
        transform.localScale = new Vector3(dirX * localScaleModX, 1f, 1f);
        // startXPos is the end of the flash fade where the amount is 1.
        startXPos = transform.position.x;
        // This is skipped when SetNormalSortingOrder already ran before Start, so an early switch
        // to the normal layer is not undone. The two fire renderers sit one below and one above
        // the sprite.
        if (!sortingOrderChanged)
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
            spriteRenderer.sortingOrder = borningSpriteLayer;

            if (fire1 != null && fire2 != null)
            {
                fire1.sortingOrder = borningSpriteLayer - 1;
                fire2.sortingOrder = borningSpriteLayer + 1;
            }
        }

        anim = transform.GetComponent<Animator>();
        capsuleCollider = GetComponent<CapsuleCollider2D>();

        if (aiBasic.spawningInProgress)
        {
            // While spawning, the runner carries no Enemy tag and sits on layer 0; Spawning sets
            // both at damageablePos.
            gameObject.tag = "Untagged";
            gameObject.layer = 0;
        }
    }

    void SetDifficulty()
    {
        switch (Manager.difficulty)
        {
            case 0:
                speed = speedEasy;
                break;
            case 1:
                speed = speedNormal;
                break;
            case 2:
                speed = speedHard;
                break;
            default:
                break;
        }
    }

    public void SetFlashColor(Color _color)
    {
        lerpIsActive = true;
        spriteRenderer = GetComponent<SpriteRenderer>();
        // Reading material gives this renderer its own material instance, so the flash colour
        // affects only this runner; the fade itself runs in Spawning.
        spriteRenderer.material.SetColor("_FlashColor", _color);
    }

    public void SetNormalSortingOrder()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        spriteRenderer.sortingOrder = normalSpriteLayer;
        sortingOrderChanged = true;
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

    public void ChangeMovingDirection()
    {
        // Only the first call made while grounded reverses the runner; directionChanged is never
        // cleared in this class, so later calls do nothing.
        if (!directionChanged && lastFrameGrounded)
        {
            directionChanged = true;
            dirX *= -1;
        }
    }

    void Spawning()
    {
        if (aiBasic.spawningInProgress)
        {
            if (dirX > 0)
            {
                // Which side counts as past the markers depends on dirX; the sorting change and
                // the damage switch are checked separately, so each can happen first, and spawning
                // ends only once the runner can be hit.
                if (transform.position.x > aiBasic.changeLayerPos.x)
                {
                    spriteRenderer.sortingOrder = normalSpriteLayer;
                    // Spawning stays on until the damage switch has also happened. With dirX 1,
                    // changeLayerPos.x 5 and damageablePos.x 7: at x 6 the sorting changes but
                    // spawning continues, at x 7 the layer becomes 16, and on the next frame
                    // spawning ends.
                    aiBasic.spawningInProgress = gameObject.layer != 16;

                    if (fire1 != null && fire2 != null)
                    {
                        fire1.sortingOrder = normalSpriteLayer - 1;
                        fire2.sortingOrder = normalSpriteLayer + 1;
                    }
                }
                if (transform.position.x >= aiBasic.damageablePos.x)
                {
                    gameObject.tag = "Enemy";
                    gameObject.layer = 16;
                }
            }
            else
            {
                if (transform.position.x < aiBasic.changeLayerPos.x)
                {
                    spriteRenderer.sortingOrder = normalSpriteLayer;
                    aiBasic.spawningInProgress = gameObject.layer != 16;

                    if (fire1 != null && fire2 != null)
                    {
                        fire1.sortingOrder = normalSpriteLayer - 1;
                        fire2.sortingOrder = normalSpriteLayer + 1;
                    }
                }
                if (transform.position.x <= aiBasic.damageablePos.x)
                {
                    gameObject.tag = "Enemy";
                    gameObject.layer = 16;
                }
            }
        }

        if (lerpIsActive)
        {
            // The flash fades as the runner moves from startXPos toward lerpExitPos, because
            // InverseLerp gives 1 at the start and 0 at the exit, where the flash ends.
            spriteRenderer.material.SetFloat("_FlashAmount", Mathf.InverseLerp(aiBasic.lerpExitPos.x, startXPos, transform.position.x));
            // InverseLerp is clamped, so any position at or beyond the exit gives 0 and ends the
            // fade.
            if (Mathf.InverseLerp(aiBasic.lerpExitPos.x, startXPos, transform.position.x) <= 0)
            {
                spriteRenderer.material.SetFloat("_FlashAmount", 0);
                lerpIsActive = false;
            }
        }
    }

    public void Jump(float _powerX, float _powerY, float _dirX, bool _force)
    {
        // Requests are ignored while airborne from a jump or when changeDirOnJump is set.
        if (jumping || changeDirOnJump)
        {
            return;
        }
        
        // A request against the current direction is dropped; a zero _dirX passes both checks.
        if (_dirX > 0 && dirX < 0)
        {
            return;
        }
        if (_dirX < 0 && dirX > 0)
        {
            return;
        }
        
        forceJump = _force;
        // canJump only arms the jump. Move launches it on the first step that finds no floor after
        // a grounded step, while _force launches it on the next step even on the floor.
        canJump = true;
        jumpXSpeed = _powerX;
        jumpVelocity = _powerY;
    }

    private void Move()
    {
        Vector3 pos = transform.position;

        // Inside FixedUpdate, Time.deltaTime is the fixed step, so X travel per step is constant.
        if (jumping)
            pos.x += jumpXSpeed * Time.deltaTime * dirX;
        else
            pos.x += speed * Time.deltaTime * dirX;
        transform.position = pos;

        RaycastHit2D hitInfo;
        Vector2 rayOrigin = transform.position;
        rayOrigin.y += floorDetectionStartPosY;
        hitInfo = Physics2D.Raycast(rayOrigin, new Vector2(0, -1), floorDetectionHeight, layerFloor);

        // stops if it hit floor
        if (hitInfo.collider != null && !forceJump)
        {
            if (lastFrameJumping)
                canJump = false;

            jumping = false;
            anim.SetBool("Jumping", false);
            TEMPvelocityY = 0;

            // The ray starts floorDetectionStartPosY above the body and reaches
            // floorDetectionHeight down. Snapping to the hit plus their difference puts the hit
            // exactly at the ray's tip. With 0.5 and 1, the ray spans y+0.5 to y-0.5, and the body
            // is placed 0.5 above the floor.
            pos.y = hitInfo.point.y + (floorDetectionHeight - floorDetectionStartPosY);
            transform.position = pos;
            lastFrameGrounded = true;
        }
        else
        {
            if (changeDirOnJump)
            {
                // With changeDirOnJump set, direction reverses on every step without floor, and no
                // jump is launched.
                dirX *= -1;
            }
            else
            {
                if ((lastFrameGrounded && canJump) || forceJump)
                {
                    // TEMPvelocityY is subtracted from Y, so positive values fall and a jump needs
                    // a negative jumpVelocity. With -0.3, speedY 1 and a 0.02 step, the first step
                    // rises 0.28, and the rise stops after 15 steps.
                    TEMPvelocityY = jumpVelocity;
                    transform.position = pos;
                    jumping = true;
                }
            }

            anim.SetBool("Jumping", true);

            TEMPvelocityY += speedY * Time.deltaTime;
            RaycastHit2D fallHitInfo;

            Vector2 fallRayOrigin = transform.position;
            fallRayOrigin.y += floorDetectionStartPosY;
            fallHitInfo = Physics2D.Raycast(fallRayOrigin, new Vector2(0, -1), TEMPvelocityY, layerFloor);

            // A forced launch moves the body at once and returns before the floor check, so it is
            // not snapped back onto the floor it starts from.
            if (forceJump)
            {
                jumping = true;
                forceJump = false;
                pos.y -= TEMPvelocityY;
                transform.position = pos;
                lastFrameGrounded = false;
                lastFrameJumping = jumping;
                return;
            }

            if (fallHitInfo.collider != null)
            {
                pos.y = fallHitInfo.point.y + (floorDetectionHeight - floorDetectionStartPosY);
                transform.position = pos;
                lastFrameGrounded = true;
            }
            else
            {
                pos.y -= TEMPvelocityY;
                transform.position = pos;
                lastFrameGrounded = false;
            }
        }

        lastFrameJumping = jumping;
    }

    private void Update()
    {
        if (Manager.GetPauseState()) return;

        Spawning();

        // Facing is refreshed each frame from dirX, so direction flips from Move or
        // ChangeMovingDirection show here.
        transform.localScale = new Vector3(dirX * localScaleModX, 1f, 1f);

        if (IsObstacleInWay())
        {
            dirX *= -1;
        }
    }

    private void FixedUpdate()
    {
        Move();
    }
}
