/*
 * A 2D trigger zone that acts on any collider carrying AI_Runner. It either reverses that runner's
 * moving direction or makes it jump with the configured X and Y power, direction and force flag.
 */
using UnityEngine;

public class Jumper : MonoBehaviour{
    public float jumpPowerX;
    public float jumpPowerY;
    public float dirX;
    
    public bool changeMovingDirection;  
    public bool forceJump;              //use it for just close enimies like Crawler

    void OnTriggerEnter2D(Collider2D collision){

        if (changeMovingDirection){
            if (collision.GetComponent<AI_Runner>() != null){
                collision.GetComponent<AI_Runner>().ChangeMovingDirection();
            }            
        }else{                
            if (collision.GetComponent<AI_Runner>() != null){
                collision.GetComponent<AI_Runner>().Jump(jumpPowerX, jumpPowerY, dirX, forceJump);
            }
        }        
    }
}
