/*
 * Enemy that faces the player and fires a rocket every shootingDelayMax seconds. It disables
 * itself in Start, so Update runs only after it first becomes visible, and it destroys itself once
 * it leaves view.
 */
using UnityEngine;

public class AI_Bazooker : MonoBehaviour
{
    public Transform shootPos;
    public Transform firstTargetPos;

    public GameObject rocket;
    public float shootingDelayMax;
    float shootingDelayCurrent;

    Animator anim;

    public bool shittingrocket;

    // Start is called before the first frame update
    void Start()
    { 
        RotateToTarget();
        enabled = false;
        anim = GetComponent<Animator>();
    }

    private void OnBecameVisible()
    {
        enabled = true; 
    }

    private void OnBecameInvisible()
    {
        Destroy(gameObject);
    }
    void Shoot()
    {
        float lookDir = 0;

        // The rocket heads at 0 degrees when facing right and 180 when facing left. The same sign,
        // as 1 or -1, goes to the missile's SetMeUp.
        if(transform.localScale.x > 0)
        {
            lookDir = 0;
        }
        else
        {
            lookDir = 180;
        }
        GameObject newGo = null;
        newGo = Instantiate(rocket, shootPos.position, Quaternion.Euler(0,0,lookDir));

        if (shittingrocket == true)
        {
            newGo.GetComponent<ShittingMissle>().SetMeUp((int)transform.localScale.x);
        }
        else
        {
            newGo.GetComponent<HomingMissleSimple>().SetMeUp(firstTargetPos.position, (int)transform.localScale.x);
        }
    }

    void RotateToTarget()
    {
       
        // Mathf.Sign returns 1 for zero, so a player at the same x makes the enemy face right.
        float sign = Mathf.Sign(Manager.player.transform.position.x - transform.position.x);
        transform.localScale = new Vector3(sign, 1, 1);
    }

    // Update is called once per frame
    void Update()
    {
        shootingDelayCurrent = shootingDelayCurrent + Time.deltaTime;
        if (shootingDelayCurrent >= shootingDelayMax)
        {
            RotateToTarget();
            Shoot();
            shootingDelayCurrent = 0;
            anim.SetTrigger("Shoot");
        }
        
    }
}
