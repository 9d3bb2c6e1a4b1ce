/*
 * Spawns roof crawlers at this position in packs while it is off screen, and destroys itself as
 * soon as a camera sees it. A random delay between spawnDelayMin and spawnDelayMax, chosen by
 * difficulty, separates spawns; after packSize spawns it rests for pauseTimeMax before going on.
 */
using UnityEngine;

public class InvisibleSpawner : MonoBehaviour
{
    
    [Header("------------------Spawn---------------")]
    public GameObject go;
    public float spawnDelayMin,spawnDelayMax;
    public float dirX;
    public float pauseTimeMax;

    float delayCurrent;
    float delayMaxCurrent;

    float pauseTimeCurrent;

    public int packSize;
    int currentPackSize;

    bool pause;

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
    
    /// <summary>
    /// Difficulty 0 uses the easy range and 1 the normal one; any other value keeps the inspector's
    /// spawnDelayMin and spawnDelayMax.
    /// </summary>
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
        if(pause){
            pauseTimeCurrent +=Time.deltaTime;
            if(pauseTimeCurrent>=pauseTimeMax){
                pause=false;
                pauseTimeCurrent = 0;
            }
        }else{
         delayCurrent +=Time.deltaTime;
        if(delayCurrent>=delayMaxCurrent){
          
          currentPackSize++;
          // The counter is raised before spawning, so with packSize 3 the third crawler still
          // spawns and then the pause begins; after the pause the next spawn waits the freshly
          // rolled delay.
          if(currentPackSize>=packSize){
              currentPackSize = 0;
              pause = true;
          }
         
             delayMaxCurrent = Random.Range(spawnDelayMin,spawnDelayMax);
        delayCurrent =0;
       GameObject crawler = Instantiate(go,transform.position,transform.rotation);
       crawler.GetComponent<RoofCrawler>().dirX = dirX;   
        }  
        }
       
    }

    
}
