/*
 * Runs a hell hound enemy as a per-frame state machine in Update. While spawning, it runs to the
 * AI_basic layer-change point. After a jump it runs forward for a while. When aggroed and the
 * player is reachable, it chases and then jumps. Otherwise it wanders between two X limits, idling
 * and playing breathing and sniffing sounds. The attack spans several steps: Update starts it,
 * AttackJump moves it, and animation events open and close the damage window. Damage is applied in
 * OnTriggerEnter2D only while that window is open.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class HellHoundAI : MonoBehaviour, IBasicEnemy
{

    //sound
    public float soundRandomDelayMin;
    public float soundRandomDelayMax;
    public float breatheDelayMax;

    public AudioClip[] breatheSounds;
    public AudioClip[] sniffingSounds;
    public AudioClip attackSound;

    public AudioSource source;

    //attacking or waiting to attack
    public AI_basic aiBasic;
    /// <summary>
    /// True from the start of an attack until StopAttack. While it is true, Update only moves the
    /// jump and advances the attack timer.
    /// </summary>
    bool attacking;

    //waiting to end attack animation to start dealing damage
    bool tryingToDealDamage;

    //bool delay after standing animation
    bool breatheDelay;

    /// <summary>
    /// After each attack the hound keeps running forward for afterJumpRunTimeMax seconds before
    /// making any other decision.
    /// </summary>
    public bool afterJumpRun;

    GameObject targetGO;

    /// <summary>
    /// Added to the hound's Y before comparing it with the player's Y for the 4-unit reach limit.
    /// </summary>
    public float heightAdj;

    public float attackDistance;
    public float jumpDistance;

    public float runSpeed;
    public float walkSpeed;

    //movement
    public float walkingRandomTimeMin;
    public float walkingRandomTimeMax;
    public float idleTimeMax;
    public float afterJumpRunTimeMax;
    //walking np direction
    public float direction;

    float walkingTime;
    float walkingTimeMax;
    float idleTime;
    float afterJumpRunTime;

    float soundRandomDelay;
    float soundRandomDelayTime;
    float breatheDelayTime;

    public LayerMask layerObstacles;
    public LayerMask layerPlayerObstacles;

    Vector2 pos;

    /// <summary>
    /// Vertical capsule 0.5 wide and 2 tall, used by every capsule cast and cast from 1 unit above
    /// the pivot.
    /// </summary>
    Vector2 sizeOfRaycastingShape = new Vector2(0.5f, 2f);

    Animator anim;

    public Transform leftPos;
    public Transform rightPos;
    Vector2 leftPosVect;
    Vector2 rightPosVect;

    SpriteRenderer spriteRenderer;

    float healthLastFrame;

    /// <summary>
    /// Length of the "Hell_Hound_Jump" clip. If no clip has that name it stays 0, and the attack
    /// timer ends an attack on its first frame.
    /// </summary>
    float attackAnimationLengthMax;
    float attackAnimationLengthCurrent;

    Health health;

    // Start is called before the first frame update
    void Start()
    {
        //references to components
        anim = GetComponent<Animator>();
        health = transform.GetComponent<Health>();
        healthLastFrame = health.health;
        spriteRenderer = GetComponent<SpriteRenderer>();
        aiBasic = transform.GetComponent<AI_basic>();
        UpdateAnimClipTimes();

        // A spawning hound starts in the running pose with sorting order 6. Update raises the
        // order to 12 when spawning ends.
        if (aiBasic.spawningInProgress)
        {
            anim.SetFloat("Speed", 2f);
            spriteRenderer.sortingOrder = 6;
        }

        walkingTimeMax = Random.Range(walkingRandomTimeMin, walkingRandomTimeMax);

        // Without both markers, the patrol limits default to 5 units either side of the start.
        // Example: start X 10 gives limits 5 and 15.
        if(leftPos == null || rightPos == null)
        {
            //set left and right pos on start based on current pos

            leftPosVect = transform.position;
            leftPosVect.x -= 5f;

            rightPosVect = transform.position;
            rightPosVect.x += 5f;
        } else
        {
            leftPosVect = leftPos.position;
            rightPosVect = rightPos.position;
        }

        // Replaces any assigned source with the one on this object and turns looping off, so the
        // isPlaying checks in Idle can become false.
        source = transform.GetComponent<AudioSource>();
        source.loop = false;

        direction = 1f;

        targetGO = Manager.player;

        // Each hound gets its own run speed. Example: 4 becomes a value from 3.5 to 4.5.
        runSpeed = runSpeed + Random.Range(-0.5f, 0.5f);
    }

    public void SetNormalSortingOrder()
    {
    }

    /// <summary>
    /// Reads the jump clip's length from the animator controller so the attack timer matches the
    /// animation.
    /// </summary>
    public void UpdateAnimClipTimes()
    {
        AnimationClip[] clips = anim.runtimeAnimatorController.animationClips;
        foreach (AnimationClip clip in clips)
        {
            switch (clip.name)
            {
                case "Hell_Hound_Jump":
                    attackAnimationLengthMax = clip.length;
                    break;
            }
        }
    }

    //called on animation event
    public void StartAttack()
    {
        // Opens the damage window. OnTriggerEnter2D only hurts the player while this is set.
        tryingToDealDamage = true;
    }

    //called on animation event
    public void StopAttack()
    {
        // Closes the attack and starts the after-jump run. Update also calls this when the attack
        // timer reaches the clip length.
        tryingToDealDamage = false;
        attacking = false;
        anim.SetBool("Attacking", false);
        afterJumpRun = true;
        afterJumpRunTime = 0f;
        attackAnimationLengthCurrent = 0f;
    }

    //checks if there is an obstacle in the way
    bool IsObstacleInTheWay(Vector2 _destination)
    {
        Vector2 sourcePosition = new Vector2(transform.position.x, transform.position.y + 1f);

        float distance = _destination.x - transform.position.x;
        float direction;
        if (distance > 0)
        {
            direction = 1f;
        } else
        {
            direction = -1f;
        }
        Vector2 castDirection = new Vector2(direction, 0);
        

        return Physics2D.CapsuleCast(sourcePosition, sizeOfRaycastingShape, CapsuleDirection2D.Vertical, 0, castDirection, Mathf.Abs(distance), layerObstacles);
    }

    //check if can reach the player based on distance
    bool CanHitPlayer(float _distanceToStartAction)
    {
        float distanceToPlayer = Mathf.Abs(transform.position.x - Manager.player.transform.position.x);
        if (distanceToPlayer <= _distanceToStartAction)
        {
            return true;
        }
        else
        {
            return false;
        }

    }

    //gets direction of target game object
    float DirectionToTarget(Vector2 _target)
    {
        // Returns -1 when the target is directly above or below, because the difference is not
        // greater than 0.
        if (_target.x - transform.position.x > 0f)
        {
            return 1;
        }
        else
        {
            return -1;
        }
    }

    void ChasePlayer()
    {
        pos = transform.position;
        pos.x += runSpeed * DirectionToTarget(Manager.player.transform.position) * Time.deltaTime;
        transform.position = pos;


        // Scale X is the negative of the facing direction throughout, so -localScale.x is used
        // elsewhere as "forward".
        transform.localScale = new Vector3(-DirectionToTarget(Manager.player.transform.position), 1f, 1f);

        anim.SetFloat("Speed", 2f);
    }

    void AttackJump()
    {
        // Moves forward at twice the run speed, but only if the sweep 1.7 units ahead finds no
        // obstacle.
        if (!IsObstacleInTheWay(new Vector2(transform.position.x + 1.7f * -transform.localScale.x, transform.position.y)))
        {
            pos = transform.position;
            pos.x += runSpeed * 2f * -transform.localScale.x * Time.deltaTime;
            transform.position = pos;
        }
    }

    /// <summary>
    /// Casts 10 units right, then left. It aggroes only when the first thing hit is named "Player",
    /// so a nearer collider on layerPlayerObstacles hides the player.
    /// </summary>
    void CheckPlayerPresence()
    {
        RaycastHit2D hitR;
        RaycastHit2D hitL;
        Vector2 sourcePosition = new Vector2(transform.position.x, transform.position.y + 1f);
        
        hitR = Physics2D.CapsuleCast(sourcePosition, sizeOfRaycastingShape, CapsuleDirection2D.Vertical, 0, Vector2.right, 10, layerPlayerObstacles);
        if (hitR.collider != null)
        {
            if (hitR.transform.name == "Player")
            {
                //hit player with right raycast
                aiBasic.aggred = true;
                return;
            }
        }
        
        hitL = Physics2D.CapsuleCast(sourcePosition, sizeOfRaycastingShape, CapsuleDirection2D.Vertical, 0, Vector2.left, 10, layerPlayerObstacles);
        if (hitL.collider != null)
        {
            if (hitL.transform.name == "Player")
            {
                //hit player with left raycast
                aiBasic.aggred = true;
                return;
            }
        }
    }

    //check if can reach the player based on distance and blocking objects
    bool CheckIfCanReachPlayer()
    {
        // Example: hound Y 0, heightAdj 1, player Y 5.5 gives a gap of 4.5, which is over 4, so
        // the player counts as unreachable.
        if (Mathf.Abs(Manager.player.transform.position.y - (transform.position.y + heightAdj)) > 4f)
        {
            //mathf over this point means that the player is to high to be reachable
            return false;
        } else if (IsObstacleInTheWay(Manager.player.transform.position))
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    void Attack()
    {

        Quaternion spawnEffectRotat;
        if (transform.localScale.x == 1)
        {
            spawnEffectRotat = Quaternion.Euler(0f, 180f, 0f);
        }
        else
        {
            spawnEffectRotat = transform.rotation;
        }

        // Plays the attack sound and deals 10 through the player's HealthChild, so that part's
        // multiplier applies. Clearing the window limits each jump to one hit.
        source.Stop();
        source.PlayOneShot(attackSound);

        targetGO.GetComponent<HealthChild>().Damage(10, targetGO.transform.position);
        tryingToDealDamage = false;
    }

    //doing nothing
    void DoNothing()
    {
        // Walks for walkingTimeMax seconds, then idles for idleTimeMax seconds, then rolls a new
        // walking time. walkingTime keeps growing during the idle phase, but the check only needs
        // it to exceed the limit.
        walkingTime += Time.deltaTime;

        if (walkingTime > walkingTimeMax)
        {
            idleTime += Time.deltaTime;
            if (idleTime > idleTimeMax)
            {
                walkingTimeMax = Random.Range(walkingRandomTimeMin, walkingRandomTimeMax);
                walkingTime = 0f;
                idleTime = 0f;
            }
            else
            {
                Idle();
            }

        }
        else
        {
            Walk();
        }
    }

    /// <summary>
    /// Movement always uses runSpeed. The speed argument only sets the animator's Speed value.
    /// </summary>
    void MoveForward(float _direction, float speed)
    {
        pos = transform.position;
        pos.x += runSpeed * _direction * Time.deltaTime;

        anim.SetFloat("Speed", speed);
        
        // The sweep checks 1.7 units past the new position. If blocked, the hound neither moves
        // nor turns, but the animator already shows the run.
        if (!IsObstacleInTheWay(new Vector2(pos.x + 1.7f * _direction, pos.y)))
        {
            transform.position = pos;
            transform.localScale = new Vector3(-_direction, 1f, 1f);
        }
    }

    //left or right
    private void Walk()
    {
        anim.SetFloat("Speed", 1f);

        // Limits are checked before moving, so the hound can step slightly past a limit before
        // turning back.
        if (transform.position.x < leftPosVect.x)
        {
            direction = 1;
        }

        if (transform.position.x > rightPosVect.x)
        {
            direction = -1;
        }

        pos = transform.position;
        pos.x += walkSpeed * direction * Time.deltaTime;
        if (!IsObstacleInTheWay(new Vector2(pos.x + 1.7f * direction, pos.y)))
        {
            transform.position = pos;
            transform.localScale = new Vector3(-direction, 1f, 1f);
        }
        else
        {
            // An obstacle reverses the patrol and stands the hound idle for that frame. It moves
            // the other way on the next walking frame.
            direction *= -1;
            Idle();
        }
    }

    void Idle()
    {

        // After a sniff, further sniffs wait breatheDelayMax seconds. The timer only advances
        // while idling.
        if (breatheDelay)
        {
            breatheDelayTime += Time.deltaTime;
            if (breatheDelayTime >= breatheDelayMax)
            {
                breatheDelayTime = 0f;
                breatheDelay = false;
            }
        }


        // Sniffs never interrupt a sound that is already playing.
        if (!source.isPlaying)
        {
            //play sniffing sound if not playing anything right now
            if (!breatheDelay)
            {
                source.Stop();
                source.PlayOneShot(sniffingSounds[Random.Range(0, sniffingSounds.Length)]);
                breatheDelay = true;
            }
        }

        anim.SetFloat("Speed", 0f);
    }

    void BreatheSound()
    {
        // soundRandomDelay starts at 0, so the first call plays a breath at once. Later breaths
        // come at random intervals and cut off any sound still playing.
        soundRandomDelayTime += Time.deltaTime;
        if (soundRandomDelayTime >= soundRandomDelay)
        {
            if (source.isPlaying)
            {
                source.Stop();
            }
            soundRandomDelayTime = 0f;
            soundRandomDelay = Random.Range(soundRandomDelayMin, soundRandomDelayMax);
            source.PlayOneShot(breatheSounds[Random.Range(0, breatheSounds.Length)]);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Only contact with a Player-tagged collider during the damage window calls Attack.
        if (other.gameObject.CompareTag("Player"))
        {
            if (tryingToDealDamage)
            {
                Attack();
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

        if (Manager.GetPauseState())
        {
            // Pausing forces the idle animation and freezes all timers and movement.
            anim.SetFloat("Speed", 0f);
            return;
        }

        // Any health change since last frame aggroes the hound.
        if (healthLastFrame != health.health)
        {
            //if changed health set aggred
            GetComponent<AI_basic>().aggred = true;
        }

        if (aiBasic.spawningInProgress)
        {

            // While spawning, the hound runs at run speed toward changeLayerPos. Within 0.1 units
            // it switches to sorting order 12 and ends spawning.
            pos = transform.position;
            pos.x += runSpeed * DirectionToTarget(aiBasic.changeLayerPos) * Time.deltaTime;
            transform.position = pos;

            transform.localScale = new Vector3(-DirectionToTarget(aiBasic.changeLayerPos), 1f, 1f);

            anim.SetFloat("Speed", 2f);

            if (Mathf.Abs(pos.x - aiBasic.changeLayerPos.x) <= 0.1f)
            {
                spriteRenderer.sortingOrder = 12;
                aiBasic.spawningInProgress = false;
            }

        }
        else
        {
            //check if the enemy is not in the process of attacking
            if (!attacking)
            {
                //afterjump run
                if (afterJumpRun)
                {
                    afterJumpRunTime += Time.deltaTime;
                    if (afterJumpRunTime > afterJumpRunTimeMax)
                    {
                        afterJumpRun = false;
                        afterJumpRunTime = 0f;
                    } else
                    {
                        MoveForward(-transform.localScale.x, runSpeed);
                    }
                    return;
                }

                //check if aggred
                if (aiBasic.aggred)
                {
                    //check if can reach the player
                    if (CheckIfCanReachPlayer())
                    {
                        //check if can attack
                        if (CanHitPlayer(jumpDistance))
                        {
                            //start attack
                            attacking = true;
                            // Starts the jump facing the player. Movement then comes from
                            // AttackJump, and the damage window from animation events.
                            anim.SetBool("Attacking", true);
                            anim.SetFloat("Speed", 0f);
                            transform.localScale = new Vector3(-DirectionToTarget(Manager.player.transform.position), 1f, 1f);
                        }
                        else
                        {
                            //get closer
                            ChasePlayer();
                        }
                    }
                    else
                    {
                        // While aggroed but unable to reach the player, the hound falls back to
                        // wandering with breathing sounds.
                        BreatheSound();
                        DoNothing();
                    }
                }
                else
                {
                    //do nothing
                    BreatheSound();
                    CheckPlayerPresence();
                    DoNothing();
                }

            }
            else
            {
                // Attack frames move the jump and count up to the clip length. StopAttack may
                // already have run from the animation event.
                AttackJump();

                attackAnimationLengthCurrent += Time.deltaTime;
                if (attackAnimationLengthCurrent >= attackAnimationLengthMax)
                {
                    StopAttack();
                    attackAnimationLengthCurrent = 0;
                }
            }

            // Stored every frame not spent spawning, paused or in the after-jump run, for the next
            // frame's health comparison.
            healthLastFrame = health.health;
        }
    }
}
