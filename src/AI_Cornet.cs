/*
 * Enemy that, while its AI_basic reports aggro, fires rounds of detonating bullets from pointer
 * and rests between rounds. Update controls everything. The global pause freezes all timers, and
 * death is handled once through cameraSetFree. Otherwise Update alternates between counting the
 * rest timer and calling Phase3. Phase3 counts volleys in phaseCount3. After the third volley it
 * sets pause and replaces delayPhasesMax with delayAfterPhase3, and Update waits that long before
 * volleys resume.
 */
using UnityEngine;

public class AI_Cornet : MonoBehaviour
{
    /// <summary>
    /// Cornet
    /// </summary>

    [SerializeField]public Transform parentTransform;
    AI_basic ai_basic;
    public Health health;
    public GameObject detonatingBulletPrefab;
    public float delayMax, delayPhasesMax,
        speedOfShrapnel,
        shootingDelayPhase3, delayAfterPhase3;
    /// <summary>
    /// delayCurrent times the gap between volleys inside Phase3; delayPhasesCurrent times the rest
    /// that follows each third volley.
    /// </summary>
    private float delayCurrent, delayPhasesCurrent;
    public Transform pointer;
    /// <summary>
    /// Counts volleys 0 to 2 within one round; the third volley resets it to 0.
    /// </summary>
    public int phaseCount3 = 0;

    private bool pause = false, cameraSetFree = false;

    // Start is called before the first frame update
    void Start()
    {
        ai_basic = GetComponent<AI_basic>();
    }

    public void DisableColliders()
    {
        // Each Collider2D under parentTransform, including one on parentTransform itself, is
        // switched off; GetComponentsInChildren skips inactive objects by default.
        foreach (var item in parentTransform.GetComponentsInChildren<Collider2D>())
            item.enabled = false;
    }

    private void SetNewRules()
    {
        // After death the camera follows on X again and holds Y.
        Camera.main.GetComponent<ChasePlayerCamera>().ChangeXFreeze(false);
        Camera.main.GetComponent<ChasePlayerCamera>().ChangeYFreeze(true);
    }

    private void Phase3()
    {
        delayCurrent += Time.deltaTime;

        if (delayCurrent > shootingDelayPhase3)
        {
            switch (phaseCount3)
            {
                case 0:
                    // Four shells leave at once, all pushed along (-1, 1) with power 6, 11, 16 and
                    // 21, so each travels farther than the last; power 6 gives an impulse of (-6,
                    // 6).
                    ShootDetonator(6, 6f, Vector2.up + Vector2.left, 1f, 1f, 1f);
                    ShootDetonator(7, 11f, Vector2.up + Vector2.left, 1f, 1f, 1f);
                    ShootDetonator(8, 16f, Vector2.up + Vector2.left, 1f, 1f, 1f);
                    ShootDetonator(9, 21f, Vector2.up + Vector2.left, 1f, 1f, 1f);

                    delayCurrent = 0f;
                    phaseCount3++;
                    break;
                case 1:
                    ShootDetonator(6, 6f, Vector2.up + Vector2.left, 1f, 1f, 1f);
                    ShootDetonator(7, 11f, Vector2.up + Vector2.left, 1f, 1f, 1f);
                    ShootDetonator(8, 16f, Vector2.up + Vector2.left, 1f, 1f, 1f);
                    ShootDetonator(9, 21f, Vector2.up + Vector2.left, 1f, 1f, 1f);

                    delayCurrent = 0f;
                    phaseCount3++;
                    break;
                case 2:
                    ShootDetonator(6, 6f, Vector2.up + Vector2.left, 1f, 1f, 1f);
                    ShootDetonator(7, 11f, Vector2.up + Vector2.left, 1f, 1f, 1f);
                    ShootDetonator(8, 16f, Vector2.up + Vector2.left, 1f, 1f, 1f);
                    ShootDetonator(9, 21f, Vector2.up + Vector2.left, 1f, 1f, 1f);

                    delayCurrent = 0f;
                    phaseCount3 = 0;
                    pause = true;
                    // From here on the rest length is delayAfterPhase3, and the inspector value of
                    // delayPhasesMax is not restored.
                    delayPhasesMax = delayAfterPhase3;
                    break;
                default:
                    break;
            }
        }
    }


    private void ShootDetonator(int _number, float _power, Vector2 _angle, float _mass, float _gravityScale, float _detonationTime)
    {
        GameObject bullet;

        bullet = Instantiate(detonatingBulletPrefab, pointer.position, pointer.rotation);
        bullet.GetComponent<Rigidbody2D>().mass = _mass;
        bullet.GetComponent<Rigidbody2D>().gravityScale = _gravityScale;
        // The direction is not normalized, so Vector2.up + Vector2.left has length about 1.41 and
        // the impulse is that much larger than _power.
        bullet.GetComponent<Rigidbody2D>().AddForce(_angle * _power, ForceMode2D.Impulse);
        bullet.GetComponent<DetonatinBullet>().detonatingTimeMax = _detonationTime;
        bullet.GetComponent<DetonatinBullet>().speedOfShrapnel = speedOfShrapnel;
        bullet.GetComponent<DetonatinBullet>().angles = new float[] { 225f, 247.5f, 270f, 292.5f, 315f };
    }

    void Update()
    {
        if (Manager.GetPauseState()) return;

        // The death branch returns every frame, so no more volleys fire; cameraSetFree limits the
        // camera change and collider shutdown to the first dead frame.
        if (health.health <= 0)
        {
            if (!cameraSetFree)
            {
                SetNewRules();
                cameraSetFree = true;
                DisableColliders();
            }

            return;
        }

        if (ai_basic.aggred)
        {
            if (pause)
            {
                delayPhasesCurrent += Time.deltaTime;

                if (delayPhasesCurrent > delayPhasesMax)
                {
                    delayPhasesCurrent = 0f;
                    pause = false;
                }
            }
            else
            {
                Phase3();
            }
        }
    }
}
