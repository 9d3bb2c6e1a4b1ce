/*
 * Spawns runners at this position at random intervals while it is off screen, giving each one the
 * dirX value, and destroys itself once a camera sees it. The interval bounds come from the easy
 * set for difficulty 0 and the normal set for 1; other values keep the inspector's spawnDelayMin
 * and spawnDelayMax.
 */
using UnityEngine;

public class InvisibleSpawnerCrowler : MonoBehaviour
{
    
    [Header("------------------Spawn---------------")]
    public GameObject go;
    public float spawnDelayMin,spawnDelayMax;

    public float dirX;
 

    float delayCurrent;
    float delayMaxCurrent;

    [Header("-----Difficultie - Spawn Delay-------")]
    public float spawnDelayMinNormal;
    public float spawnDelayMaxNormal;
    public float spawnDelayMinEasy;
    public float spawnDelayMaxEasy;
    void Start()
    {
        
        
        SetDifficulty();
        delayMaxCurrent = Random.Range(spawnDelayMin,spawnDelayMax);

    }
    
    void SetDifficulty(){

        switch(Manager.difficulty){
            case 0:
                
                spawnDelayMin = spawnDelayMinEasy;
                spawnDelayMax = spawnDelayMaxEasy;
                
                break;
            case 1: 
          
                
                spawnDelayMin = spawnDelayMinNormal;
                spawnDelayMax = spawnDelayMaxNormal;
                
                break;
        }
    }
    void OnBecameVisible(){
       Destroy(gameObject); 
    }
    // Update is called once per frame
    void Update()
    {
      
         delayCurrent +=Time.deltaTime;
        if(delayCurrent>=delayMaxCurrent){
  
         
             // The next interval is rolled before the timer resets, so each gap is drawn on its
             // own; for example, bounds of 1 and 3 give any gap from 1 to 3 seconds.
             delayMaxCurrent = Random.Range(spawnDelayMin,spawnDelayMax);
        delayCurrent =0;
       GameObject runner = Instantiate(go,transform.position,transform.rotation);
      runner.GetComponent<AI_Runner>().dirX = dirX;


        }  
       
    }

    
}
