/*
 * Uses the same two-stage steering as a homing missile, but the first stage heads for firstPos,
 * set through SetMeUp, and ends within 0.1 units of its x; after that the missile homes on the
 * player. It destroys itself when no camera renders it, and when it touches the player it deals
 * damage and is removed.
 */
using UnityEngine;

public class HomingMissleSimple : MonoBehaviour
{
    
  
    private Transform target;
    public Vector2 firstPos;
    public float speed = 5f;
    public float rotateSpeed = 200f;

    bool firstStage;
    Rigidbody2D rb;
    void Start()
    {
        firstStage = true;
        target = Manager.player.transform;
        rb = GetComponent<Rigidbody2D>();
    }

 void OnBecameInvisible(){
       Destroy(this.gameObject); 
    }
    /// <summary>
    /// A _scale of -1 starts it facing left (z 90 turns its up axis toward -x); any other value
    /// starts it facing right (270).
    /// </summary>
    public void SetMeUp(Vector2 _firstPos,int _scale){
        firstPos = _firstPos;
        if(_scale==-1){
         transform.rotation = Quaternion.Euler(0f, 0f, 90f);  
        }else{
           transform.rotation = Quaternion.Euler(0f, 0f, 270f);   
        }
    }
    void FixedUpdate()
    {
        if(firstStage == true){
           
            Vector2 direction = firstPos - rb.position;
 
            direction.Normalize();
 
 
            float rotateAmount = Vector3.Cross(direction, transform.up).z;
           
            rb.angularVelocity = -rotateAmount * rotateSpeed;
            rb.velocity= transform.up * speed;
            float distanceByX = firstPos.x  - rb.position.x;
 
            // With this small threshold the missile must nearly reach firstPos's x before it turns
            // on the player.
            if(Mathf.Abs(distanceByX)<=0.1){
                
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
