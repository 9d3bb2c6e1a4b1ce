/*
 * Moves a bullet to startPos at startSpeed, then makes it bounce leftward. x drifts by speed per
 * second, and y is startY plus the absolute sine of the distance travelled, scaled by height. Each
 * time the sine changes sign, it plays particles and spawns a sound object. It explodes when
 * health reaches zero, is destroyed once it leaves the view, and shrinks its bounce height after
 * touching LeftWall.
 */
using UnityEngine;

public class BossShaftJumpingBullet : MonoBehaviour
{
    public Health health;
    public ParticleSystem particles;
    bool started;
    bool needToDestroy;
    public bool different;

    public Vector2 startPos;
    public float speed;
    public float startSpeed;
    public float despawnSpeed;
    public float height;
    public float deltaX;
    public float minDeltaToStartPos;
    public float HUY;

    Vector2 pos;

    float xCounter;
    float controlX;
    float controlY;

    float startX;
    float startY;
    float deltaXSaved;
    float lastControlY;

    public GameObject sound;
    public AudioClip audioClip;
    
    public GameObject explosion;

    // Start is called before the first frame update
    void Start()
    {
        startX = startPos.x;
        startY = startPos.y;
    }

    /// <summary>
    /// Doubles startSpeed and sets different. On arrival, different switches deltaX to 1 until the
    /// first upward half-wave calls ResetMe.
    /// </summary>
    public void CustomSetup() {
        different = true;
        startSpeed *= 2;
    }


    public void CustomSetup1() {
        startPos.x += HUY;
    }

    /// <summary>
    /// Restarts the sine from the current x with the saved deltaX and clears different, so this
    /// happens only once.
    /// </summary>
    void ResetMe() {
        controlX = 0;
        startX = transform.position.x;
        startY = startPos.y;
        different = false;
        deltaX = deltaXSaved;
    }

    void OnBecameInvisible()
    {
        Destroy(gameObject);
    }

    void OnTriggerEnter2D(Collider2D collision) {
        if (collision.name == "LeftWall") {
            needToDestroy = true;
        }
    }

    void MoveToStartPos() {
        transform.position = Vector2.MoveTowards(transform.position, startPos, startSpeed * Time.deltaTime);
        if (Mathf.Abs(Vector2.Distance(transform.position, startPos)) < minDeltaToStartPos) {
            if (different) {
                deltaXSaved = deltaX;
                deltaX = 1;
            }
            started = true;
            transform.position = startPos;
            particles.Play();
            GameObject soundGO = Instantiate(sound, transform.position, transform.rotation);
            soundGO.GetComponent<SelfDestroySound>().SetUpSound(audioClip);
        }
    }

    void Move() {
        pos.x = startX + controlX;

        controlX -= speed * Time.deltaTime;

        // deltaX sets the hop length: with deltaX 1 one hop covers about 3.14 units of x, and with
        // 2 about 6.28.
        controlY = Mathf.Sin(controlX / deltaX);

        if (needToDestroy) {
            height -= despawnSpeed * Time.deltaTime;
        }

        // Both branches give startY plus height times the absolute sine, so while height is
        // positive the bullet stays at or above startY.
        if (controlY <= 0)
        {
            pos.y = startY - controlY * height;
        }
        else
        {
            pos.y = startY + controlY * height;
            if (different) {
                ResetMe();
            }
        }

        transform.position = pos;

        // A sign change between frames means the bullet has just touched startY, which triggers
        // one particle burst and one sound.
        if (lastControlY > 0 && controlY <= 0 || lastControlY <= 0 && controlY > 0)
        {
            particles.Play();
            GameObject soundGO = Instantiate(sound, transform.position, transform.rotation);
            soundGO.GetComponent<SelfDestroySound>().SetUpSound(audioClip);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (health.health <= 0) {
            Instantiate(explosion, transform.position, transform.rotation);
            // No return follows, so movement still runs this frame before the object is removed.
            Destroy(gameObject);
        }
        if (started)
        {
            Move();
        }
        else
        {
            MoveToStartPos();
        }
        
        lastControlY = controlY;
    }
}
