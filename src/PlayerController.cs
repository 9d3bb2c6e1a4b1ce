using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs, jumps, crouches and turns the player from the ControlManager keys, hands touched
/// Interactors and pickups their due, takes touchDamage from touching an enemy or what is tagged
/// "DamageToPlayer", and ends the level in "GameOver" when Health reaches 0.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public float speed;
    public float jumpVelocity;
    public float gameOverDelay;
    public int touchDamage;

    public GroundDetector groundDetector;
    public PlayerShooter playerShooter;
    public GameObject deadPlayer;

    public bool isSitting;

    Rigidbody2D rgBody;
    Health health;
    bool isDead;
    float deadTimeCurrent;

    void Awake()
    {
        Manager.player = gameObject;

        rgBody = GetComponent<Rigidbody2D>();
        health = GetComponent<Health>();
    }

    void Update()
    {
        if (Manager.GetPauseState())
        {
            return;
        }

        if (isDead)
        {
            deadTimeCurrent += Time.deltaTime;
            if (deadTimeCurrent >= gameOverDelay)
            {
                SceneManager.LoadScene("GameOver");
                enabled = false;
            }
            return;
        }

        if (health.health <= 0)
        {
            Die();
            return;
        }

        if (Manager.isPlayerLocked)
        {
            // Ends a run the lock came in the middle of.
            rgBody.velocity = new Vector2(0, rgBody.velocity.y);
            return;
        }

        float direction = 0;
        if (ControlManager.controlManager.GetKeyRight())
        {
            direction = 1;
        }
        else if (ControlManager.controlManager.GetKeyLeft())
        {
            direction = -1;
        }

        // The facing turns even while stopped, so the player can aim behind.
        if (direction != 0)
        {
            transform.localScale = new Vector3(direction, 1, 1);
        }

        isSitting = groundDetector.isGrounded && ControlManager.controlManager.GetKeyDown() && direction == 0;

        if (isSitting)
        {
            playerShooter.transform.localPosition = playerShooter.sitPos;
        }
        else
        {
            playerShooter.transform.localPosition = playerShooter.normalPos;
        }

        if (ControlManager.controlManager.GetKeyStop())
        {
            direction = 0;
        }

        Vector2 velocity = rgBody.velocity;
        velocity.x = direction * speed;

        if (ControlManager.controlManager.GetKeyJump() && groundDetector.isGrounded)
        {
            velocity.y = jumpVelocity;
        }

        rgBody.velocity = velocity;
    }

    /// <summary>
    /// The corpse takes the player's place. The player stays, frozen and hidden, until
    /// gameOverDelay has passed.
    /// </summary>
    void Die()
    {
        isDead = true;

        Instantiate(deadPlayer, transform.position, transform.rotation);
        Camera.main.GetComponent<ChasePlayerCamera>().playerIsDead = true;
        Statisctic.livesLost++;

        rgBody.simulated = false;
        playerShooter.gameObject.SetActive(false);
        foreach (Renderer bodyRenderer in GetComponentsInChildren<Renderer>())
        {
            bodyRenderer.enabled = false;
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        Touch(collision.collider);
    }

    void Touch(Collider2D other)
    {
        if ((other.CompareTag("Enemy") || other.CompareTag("DamageToPlayer")) && !isDead)
        {
            health.Damage(touchDamage);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        Touch(other);

        Interactor interactor = other.GetComponent<Interactor>();
        if (interactor != null)
        {
            interactor.Interact(gameObject);
        }

        // Each of the player's colliders reports the touch, so alreadyEaten keeps it to one.
        PickUp pickUp = other.GetComponent<PickUp>();
        if (pickUp != null && !pickUp.alreadyEaten)
        {
            pickUp.alreadyEaten = true;
            playerShooter.ChangeWeapon(pickUp.pickUp.weaponNumber);
            Destroy(pickUp.transform.parent.gameObject);
        }
    }
}
