/*
 * Flies a missile that first climbs toward maxHeight above the player's current x, then, once
 * within one unit of that x, homes on the player. Each physics step turns it toward its aim point
 * and drives it forward along its up axis at constant speed.
 */
using UnityEngine;

public class HomingMissle : MonoBehaviour
{
   public GameObject bullet;
   private Transform target;
   public float speed = 5f;
   public float rotateSpeed = 200f;
    public Transform partSystem;
    public float maxHeight;
    bool firstStage;
    Rigidbody2D rb;
    void Start()
    {
        firstStage = true;
        target = Manager.player.transform;
        rb = GetComponent<Rigidbody2D>();
    }
    void OnDestroy(){
       // The trail is stopped but kept alive for five seconds, so its existing particles can fade
       // after the missile is gone.
       partSystem.GetComponent<ParticleSystem>().Stop();
        Destroy(partSystem.gameObject,5); 
    }
    void FixedUpdate()
    {
        if(firstStage == true){
            Vector2 climbTarget = new Vector2(target.position.x,maxHeight);
            Vector2 direction = climbTarget - rb.position;
 
            direction.Normalize();
 
 
            // The cross product's z sets the turn: aiming right (1,0) while facing up (0,1) gives
            // 1, so the angular velocity is -rotateSpeed, a clockwise turn toward the aim.
            float rotateAmount = Vector3.Cross(direction, transform.up).z;
           
            rb.angularVelocity = -rotateAmount * rotateSpeed;
            rb.velocity= transform.up * speed;
                float distanceByX = climbTarget.x - rb.position.x;
 
            if(Mathf.Abs(distanceByX)<=1){
                
                firstStage = false;
            } 
        }else{
           Vector2 direction = (Vector2)target.position - rb.position;
 
            direction.Normalize();
 
 
            float rotateAmount = Vector3.Cross(direction, transform.up).z;
           
            rb.angularVelocity = -rotateAmount * rotateSpeed;
            rb.velocity= transform.up * speed;  
        }
    }
    private void OnTriggerEnter2D(Collider2D other) {
        if(other.CompareTag("Player")){
          
            other.GetComponent<HealthChild>().Damage(1000,transform.position);
            Destroy(gameObject,.01f);
        }
    }

    
}
