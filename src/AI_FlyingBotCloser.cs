/*
 * Flying enemy that stays disabled until seen, then flies to a spawn exit point if SetUpFlyer
 * asked it to, then chases Manager.player. While it heads for the exit, coming within
 * distToExitPos switches its sprites' mask interaction to None and hands control to the chase. It
 * is destroyed once off screen, and its velocity is zeroed on every physics step while its Health
 * is zero or below.
 */
using System.Collections.Generic;
using UnityEngine;

public class AI_FlyingBotCloser : MonoBehaviour
{
    Health health;
    Rigidbody2D rgBody2D;

    public Vector2 velocity;
    public List<SpriteRenderer> listOfSpRend;
    public Vector3 spawnExitPoint;
    public int damage;
    public float velocityMax;
    private float speed;
    public float speedRandomizer,
        velocityMaxRandomizer;
    public float distToExitPos;
    public float speedEasy, speedNormal, speedHard;

    public bool rotateScaleToPlayer;

    public bool goToExitPos = false;

    // Start is called before the first frame update
    void Start()
    {
        // Difficulty sets the base speed before the random offset is added; for a difficulty
        // outside 0 to 2, speed stays at its default of 0 plus that offset.
        SetDifficulty();

        health = GetComponent<Health>();

        speed += Random.Range(-speedRandomizer, speedRandomizer);
        velocityMax += Random.Range(-velocityMaxRandomizer, velocityMaxRandomizer);

        rgBody2D = GetComponent<Rigidbody2D>();
        // The component stays off until OnBecameVisible, so FixedUpdate does not run before the
        // flyer has been seen.
        this.enabled = false;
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

    private void OnBecameVisible()
    {
        this.enabled = true;
    }

    private void OnBecameInvisible()
    {
        Destroy(gameObject);
    }

    Vector2 DirectionToTarget(Vector2 _target)
    {
        Vector2 ret = _target - (Vector2)transform.position;
        ret.Normalize();
        return ret;
    }

    public void SetUpFlyer(Vector3 _exitPos, bool _goToExitPos)
    {
        spawnExitPoint = _exitPos;
        goToExitPos = _goToExitPos;
    }

    public void SwitchVisibilityMask(SpriteMaskInteraction _spMaskInt)
    {
        foreach (var item in listOfSpRend)
        {
            item.maskInteraction = _spMaskInt;
        }
    }

    private void FixedUpdate()
    {
        if (health.health <= 0)
        {
            rgBody2D.velocity = Vector2.zero;
            return;
        }

        if (goToExitPos)
        {
            // The switch is checked before this step's force, so the step that arrives still
            // pushes toward the exit point.
            if (Mathf.Abs(Vector2.Distance(transform.position, spawnExitPoint)) <= distToExitPos)
            {
                SwitchVisibilityMask(SpriteMaskInteraction.None);
                goToExitPos = false;
            }

            rgBody2D.AddForce(DirectionToTarget(spawnExitPoint) * speed, ForceMode2D.Force);
            velocity = rgBody2D.velocity;
        }
        else
        {
            rgBody2D.AddForce(DirectionToTarget(Manager.player.transform.position) * speed, ForceMode2D.Force);
            velocity = rgBody2D.velocity;
        }

        velocity.x = Mathf.Clamp(velocity.x, -velocityMax, velocityMax);
        velocity.y = Mathf.Clamp(velocity.y, -velocityMax, velocityMax);

        if (rotateScaleToPlayer)
        {
            // Facing mirrors AI_FlyingBot: moving left gives X scale 1, and moving right gives -1.
            if (velocity.x < 0)
            {
                this.transform.localScale = new Vector3(1, 1, 1);
            }
            else
            {
                this.transform.localScale = new Vector3(-1, 1, 1);
            }
        }

        rgBody2D.velocity = velocity;
    }
}
