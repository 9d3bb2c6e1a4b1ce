/*
 * Drives a stationary sniper that, once on screen, aims at the player each frame and fires bullets
 * on a repeating timer set by difficulty. Start reads the difficulty values and disables the
 * component, so Update does nothing until OnBecameVisible enables it; leaving view destroys it.
 * Each frame the player's angle picks one of ten muzzle transforms and is fed to the Animator. The
 * timer then calls Shoot, which spawns a bullet rotated toward the player.
 */
using UnityEngine;

public class AI_Sniper : MonoBehaviour
{
    public GameObject goBullet;
    public Animator anim;

    private float shootingDelayCurrent;

    private float shootingDelayMax;
    public float shootingDelayMaxHard;
    public float shootingDelayMaxNormal;
    public float shootingDelayEasy;

    public float startShootingDelayEasy;
    public float startShootingDelayNormal;
    public float startShootingDelayHard;

    public Transform shootingPos;
    private float AngleRad;
    private float AngleDeg;
    private float startShootingDelay;

    public Transform pointer_345_15;
    public Transform pointer_15_75;
    public Transform pointer_75_90;
    public Transform pointer_90_105;
    public Transform pointer_105_165;
    public Transform pointer_165_195;
    public Transform pointer_195_255;
    public Transform pointer_255_270;
    public Transform pointer_270_285;
    public Transform pointer_285_345;

    public Transform scaler;

    // Start is called before the first frame update
    void Start()
    {
        SetDifficulty();
        this.enabled = false;
        // Pre-fills the timer so the first shot comes early: with max 2 and start 0.25 the counter
        // begins at 0.5, and the first shot follows 1.5 s of enabled frames. SetDifficulty must
        // run first, or both values are still 0.
        shootingDelayCurrent = shootingDelayMax * startShootingDelay;
    }

	private void SetDifficulty()
	{
        // A difficulty other than 0, 1 or 2 leaves both private values at 0, so the counter passes
        // the limit on every unpaused frame.
        switch (Manager.difficulty)
        {
			case 0:
				startShootingDelay = startShootingDelayEasy;
				shootingDelayMax = shootingDelayEasy;
				break;

			case 1:
				startShootingDelay = startShootingDelayNormal;
				shootingDelayMax = shootingDelayMaxNormal;
				break;

			case 2:
				startShootingDelay = startShootingDelayHard;
				shootingDelayMax = shootingDelayMaxHard;
				break;
        }
	}

    void OnBecameVisible()
    {
		this.enabled = true;
    }

    private void OnBecameInvisible()
    {
		Destroy(gameObject);
	}


    /// <summary>
    /// Returns -1 when the sniper stands to the right of the player and 1 otherwise, and the result
    /// is used as the x scale.
    /// </summary>
    private float GetRotationToPlayer()
    {
        if(transform.position.x- Manager.player.transform.position.x > 0)
        {
            return -1;
        }
        else
        {
            return 1;
        }
    }
    
    private void RotateTowardsPlayer()
    {
            anim.SetBool("Turning", true);
    }

    // Вызывать по окончании анимации поворота
    public void EndRotateTowardsPlayer()
    {
        anim.SetBool("Turning", false);
        transform.localScale = new Vector3(GetRotationToPlayer(), 1, 1);
    }

    private void Shoot()
    {
        Vector3 delta = Manager.player.transform.position - shootingPos.position;
        float angleToPlayer = Mathf.Atan2(delta.y, delta.x) * Mathf.Rad2Deg;
        anim.SetBool("Shooting", true);
        // The bullet points along the line from the chosen muzzle to the player, not from the
        // sniper's centre.
        GameObject bullet = Instantiate(goBullet, shootingPos.position, Quaternion.AngleAxis(angleToPlayer, Vector3.forward));
    }

    public void EndShoot()
    {
        anim.SetBool("Shooting", false);
    }

    /// <summary>
    /// Negative atan2 results are wrapped into 0..360, so -30 becomes 330, which picks
    /// pointer_285_345. Each range is open at both ends, so an angle of exactly 15, 75, 90 and so
    /// on matches no branch and the previous muzzle stays.
    /// </summary>
    private void RotateToPlayer(float _angle)
    {
        if (_angle < 0)
        {
            _angle = 360 + _angle;
        }
        anim.SetFloat("Angle", _angle);
        if (_angle < 15) { shootingPos = pointer_345_15; }
        if (_angle > 15 && _angle < 75) { shootingPos = pointer_15_75; }
        if (_angle > 75 && _angle < 90) { shootingPos = pointer_75_90; }
        if (_angle > 90 && _angle < 105) { shootingPos = pointer_90_105; }
        if (_angle > 105 && _angle < 165) { shootingPos = pointer_105_165; }
        if (_angle > 165 && _angle < 195) { shootingPos = pointer_165_195; }
        if (_angle > 195 && _angle < 255) { shootingPos = pointer_195_255; }
        if (_angle > 255 && _angle < 270) { shootingPos = pointer_255_270; }
        if (_angle > 270 && _angle < 285) { shootingPos = pointer_270_285; }
        if (_angle > 285 && _angle < 345) { shootingPos = pointer_285_345; }
        if (_angle > 345) { shootingPos = pointer_345_15; }
    }

    // Update is called once per frame
    void Update()
    {
        if (Manager.GetPauseState()) { return; }

        AngleRad = Mathf.Atan2(Manager.player.transform.position.y - transform.position.y, Manager.player.transform.position.x - transform.position.x);
        AngleDeg = 180 / Mathf.PI * AngleRad;

        this.RotateToPlayer(AngleDeg);

        shootingDelayCurrent += Time.deltaTime;
        // The test is strictly greater, and the counter returns to 0 rather than being reduced, so
        // time left over past the limit is dropped.
        if (shootingDelayCurrent >shootingDelayMax)
        {
            Shoot();
            shootingDelayCurrent = 0;
        }
    }
}
