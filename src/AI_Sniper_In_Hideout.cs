/*
 * Controls a sniper that pops out of a nest to shoot at the player and then ducks back in. The
 * nest component calls SetInvisible, SetVisible and SetCanShoot, and the hiding Animator steps
 * through hide and roll-out clips. SetInvisible tints the sprites, swaps sorting orders so the
 * hiding sprite sits just under the nest, and stops shooting. RollOut undoes this and restarts the
 * shot timer, leaving the layer swap to the next Update. Update acts only while AI_basic reports
 * aggro and the game is unpaused.
 */
using UnityEngine;

public class AI_Sniper_In_Hideout : MonoBehaviour
{
    /// <summary>
    /// Filled in from the nest's SpriteRenderer sorting order; the visible sprite, body or hiding,
    /// is drawn one below it.
    /// </summary>
    public int nestOrderInLayer;
    public GameObject goBullet;
	public AI_basic ai_basic;
	public Animator anim;
	public Animator hidingAnim;
	public Animator shootLightAnim;

	public float startShootingDelay;
	public float shootingDelayMaxHard;
    public float shootingDelayMaxNormal;
    public float shootingDelayEasy;

	public Transform shootingPos;
    private float AngleRad;
    private float AngleDeg;
	public float shootingDelayMax;
	public float shootingDelayCurrent;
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

    public SpriteRenderer spRenderer;
    public SpriteRenderer bodySpRenderer;
    public SpriteRenderer hidingSniperSpRenderer;

    private bool canShoot;
    private bool needChangeLayerToVisible;

    public Color colorVisible;
    public Color colorInvisible;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        // Starts the timer partway to a shot: max 3 and start 0.5 leave 1.5 s of shooting time
        // before the first shot.
        shootingDelayCurrent = shootingDelayMax * startShootingDelay;
    }

    private void SetDifficulty()
    {
        switch (Manager.difficulty)
        {
            case 0:
                shootingDelayMax = shootingDelayEasy;
                break;

            case 1:
                shootingDelayMax = shootingDelayMaxNormal;
                break;

            case 2:
                shootingDelayMax = shootingDelayMaxHard;
                break;
        }
    }

    public void SetCanShoot(bool _canShoot)
    {
        canShoot = _canShoot;
    }

    public void SetInvisible()
    {
        spRenderer.color = colorInvisible;
        // Fully opaque white shows the hiding sprite, and RollOut sets it to transparent black to
        // hide it again.
        hidingSniperSpRenderer.color = new Color(1, 1, 1, 1);
        this.hidingSniperSpRenderer.sortingOrder = nestOrderInLayer - 1;
        this.bodySpRenderer.sortingOrder = -1;
        canShoot = false;
		scaler.gameObject.SetActive(false);
		hidingAnim.SetBool("Hide", false);
		// Passes the last aim angle, already wrapped into 0..360 by Update, to the hiding
		// Animator.
		hidingAnim.SetFloat("Angle", AngleDeg);
		hidingAnim.SetTrigger("Hiding");
    }

    public void SetVisible()
    {
		hidingAnim.SetBool("Hide", false);
		hidingAnim.SetTrigger("RollingOut");
	}

    public void RollOut()
    {
        hidingSniperSpRenderer.color = new Color(0, 0, 0, 0);
        hidingAnim.SetBool("Hide", true);

        // The sorting swap and visible tint wait for the next Update that passes the aggro and
        // pause checks, not this call.
        needChangeLayerToVisible = true;

        anim.SetFloat("Angle", AngleDeg);
        canShoot = true;
        scaler.gameObject.SetActive(true);
        // Every roll-out restarts the countdown from the same partial value, so the first shot
        // after emerging comes after (1 - startShootingDelay) * shootingDelayMax seconds.
        shootingDelayCurrent = shootingDelayMax * startShootingDelay;
    }

    public void Hide()
    {
		hidingAnim.SetBool("Hide", true);
    }

    private float GetRotationToPlayer()
    {
        if (transform.position.x - Manager.player.transform.position.x > 0)
        {
            return -1;
        }
        else
        {
            return 1;
        }
    }

    private void Shoot()
    {
        Vector3 delta = Manager.player.transform.position - shootingPos.position;
        float angleToPlayer = Mathf.Atan2(delta.y, delta.x) * Mathf.Rad2Deg;
        anim.SetBool("Shooting", true);
        if(shootLightAnim != null)
        {
            shootLightAnim.SetTrigger("Shoot");
        }
        GameObject bullet = Instantiate(goBullet, shootingPos.position, Quaternion.AngleAxis(angleToPlayer, Vector3.forward));
    }

    public void EndShoot()
    {
        anim.SetBool("Shooting", false);
    }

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

        // Angles between 90 and 270 mean the player is to the left, giving body scale 1. Every
        // other angle, including exactly 90 and 270, mirrors the body to -1.
        if (_angle > 90 && _angle < 270)
        {
            bodySpRenderer.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            bodySpRenderer.transform.localScale = new Vector3(-1, 1, 1);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!ai_basic.aggred) { return; }
        if (Manager.GetPauseState()) { return; }
        if(needChangeLayerToVisible)
        {
            needChangeLayerToVisible = false;
            spRenderer.color = colorVisible;
            this.bodySpRenderer.sortingOrder = nestOrderInLayer - 1;
            this.hidingSniperSpRenderer.sortingOrder = -1;
        }

        AngleRad = Mathf.Atan2(Manager.player.transform.position.y - transform.position.y, Manager.player.transform.position.x - transform.position.x);
        AngleDeg = 180 / Mathf.PI * AngleRad;
        // Wrapped here as well, so RotateToPlayer receives 0..360 and its own wrap has no effect
        // on this path. For example, -90 (player straight below) becomes 270.
        if (AngleDeg < 0)
        {
            AngleDeg = 360 + AngleDeg;
        }

        this.RotateToPlayer(AngleDeg);

        // Only the growth is gated: the comparison still runs, but with canShoot false the counter
        // stays put and cannot newly cross the limit.
        if (canShoot) { shootingDelayCurrent += Time.deltaTime; }
        if (shootingDelayCurrent >shootingDelayMax)
        {
            Shoot();
            shootingDelayCurrent = 0;
        }
    }
}
