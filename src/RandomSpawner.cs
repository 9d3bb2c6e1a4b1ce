/*
 * Drops enemies in packs from a left and a right spawn point. Update runs a separate timer for
 * each side. When a timer passes its randomized limit, a coroutine makes numberOfTriesToSpawn
 * attempts, spaced by delayBetweenSpawnInOnePack. Each attempt raycasts upward from that side's
 * point to find surfaces, rolls against chanceToSpawn, and instantiates a weighted pick from
 * percentageList at one of the hit points. SetDifficulty has to run before Start adjusts the
 * delays, because it overwrites the tries count and the base delays.
 */
using UnityEngine;
using System.Collections;

public class RandomSpawner : MonoBehaviour 
{
    //number of tries to spawn enemy
    public int numberOfTriesToSpawn;
    public int numberOfTriesToSpawnNormal;
    public int numberOfTriesToSpawnEasy;

    //Propability to spawn creatures per one try
    public float chanceToSpawn;

    //With a little Y offset creature will not spawn in the ground!
    public float borningOffsetY;

    /// <summary>
    /// Only colliders on these layers are found by the upward raycast, both as spawn surfaces and
    /// as BlockSpawn blockers.
    /// </summary>
    public LayerMask layerMaskRandomSpawner;

    //Enemies we cat for spawning
    public GameObject[] goEnemyList;

    //Propability from 0 to 100 (do manualy - must be in list order)
    public int[] percentageList;

    //While delay goes huge spawn number************************************************************
    public float spawnDelayMinLeft;
    public float spawnDelayMinRight;
    public float randomAdditionalDelayRangeLeft;
    public float randomAdditionalDelayRangeRight;

    public float delayBetweenSpawnInOnePack;
    public int numberOfEnemiesToSpawnMinLeft;
    public int randomAdditionalEnemiesLeft;
    public int numberOfEnemiesToSpawnMinRight;
    public int randomAdditionalEnemiesRight;
    //*********************************************************************************************

    //Delay between active spawning
    float spawnDelayCurrentLeft;
    /// <summary>
    /// The elapsed time for each side is compared against the matching randomized
    /// spawnDelayCurrentMax limit.
    /// </summary>
    float spawnDelayCurrentRight;
    float spawnDelayCurrentMaxLeft;
    float spawnDelayCurrentMaxRight;

    //Delay start 
    public float spawnDelayMinLeftEasy;
    public float spawnDelayMinLeftNormal;
    public float spawnDelayMinRightEasy;
    public float spawnDelayMinRightNormal;

    public Transform leftPos;
    public Transform rightPos;

	void Start () 
    {
        //Choose attributes
        SetDifficulty();
	
        //which spawner spawn more creatures?
		spawnDelayMinLeft = delayBetweenSpawnInOnePack * numberOfTriesToSpawn + spawnDelayMinLeft;
		// Both base delays are lengthened by the time one pack spends spawning; 5 tries at 0.2 s
		// apart add 1 s.
		spawnDelayMinRight = delayBetweenSpawnInOnePack * numberOfTriesToSpawn + spawnDelayMinRight;



        //Set up delay
        spawnDelayCurrentRight = 0f;
        spawnDelayCurrentLeft = 0f; 

        // The first wait is jittered in both directions, from -range to +range, while later waits
        // set in Update only add between 0 and range.
        spawnDelayCurrentMaxLeft = spawnDelayMinLeft + Random.Range(-randomAdditionalDelayRangeLeft, randomAdditionalDelayRangeLeft);
        spawnDelayCurrentMaxRight = spawnDelayMinRight + Random.Range(-randomAdditionalDelayRangeRight, randomAdditionalDelayRangeRight);
	}


    /// <summary>
    /// Difficulty 0 copies the easy values and 1 copies the normal values; any other value leaves
    /// the inspector values unchanged.
    /// </summary>
    void SetDifficulty()
    {
        switch (Manager.difficulty)
        {
            case 0:
                numberOfTriesToSpawn = numberOfTriesToSpawnEasy;
                spawnDelayMinLeft = spawnDelayMinLeftEasy;
                spawnDelayMinRight = spawnDelayMinRightEasy;
                break;

            case 1:
                numberOfTriesToSpawn = numberOfTriesToSpawnNormal;
                spawnDelayMinLeft = spawnDelayMinLeftNormal;
                spawnDelayMinRight = spawnDelayMinRightNormal;
                break;
        }
    }




    // Function to walk through array lists of probability and
    int Choose(int[] probs) 
    {

        float total = 0;

        foreach (int elem in probs) 
        {
            total += elem;
        }

        // The weights act as consecutive bands over 0 to 99: with {50, 30, 20}, a roll of 65 is
        // not below 50, drops to 15, is below 30, and returns index 1.
        int randomVal = Random.Range(0, 100);
        for (int i = 0; i < probs.Length; ++i) 
        {
            if (randomVal < probs[i]) 
            {
                return i;
            }
            else
            {
                randomVal -= probs[i];
            }
        }

        // This is reached when the weights sum to less than 100 and the roll lands past them, so
        // the last enemy takes the remainder.
        return probs.Length - 1;
    }

    //Random choice of one of the mobs
    GameObject GetRandomEnemy()
    {
        return goEnemyList[Choose(percentageList)];
    }



    Vector2[] GetPosToSpawnLeft()
    {
        // The world-space height of the camera view is used as the ray length, so only surfaces
        // within one screen height above leftPos are found.
        float camHeight = Camera.main.ScreenToWorldPoint(new Vector3(0, Camera.main.pixelHeight, 0)).y
            - Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)).y;

        RaycastHit2D[] hits = Physics2D.RaycastAll(leftPos.position, Vector2.up,  camHeight, layerMaskRandomSpawner);
        int count = 0;

        foreach (RaycastHit2D h in hits)
        {
            //If ceiling or pit - return empty array
            if (h.collider.CompareTag("BlockSpawn"))
            {
                // A single BlockSpawn hit cancels the whole attempt, even if other surfaces were
                // also hit.
                return new Vector2[]{};
            }

            if (h.collider != null && !h.collider.CompareTag("NonSpawnable"))
            {
                count++;
            }
        }

        // The first pass only counts to size the array; this pass fills it in the same hit order,
        // using the same filter and raising each point by borningOffsetY.
        Vector2[] pos = new Vector2[count];
        count = 0;

        foreach (RaycastHit2D h in hits)
        {
            if (h.collider != null && !h.collider.CompareTag("NonSpawnable"))
            {
                Vector2 spawnPos = h.point;
                spawnPos.y += borningOffsetY;

                pos[count] = spawnPos;
                count++;
            }                 
        }

        return pos;
    }

	Vector2[] GetPosToSpawnRight()
    {
        float camHeight = Camera.main.ScreenToWorldPoint(new Vector3(0, Camera.main.pixelHeight, 0)).y
            - Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)).y;

        // Mirrors GetPosToSpawnLeft, casting up from rightPos instead.
        RaycastHit2D[] hits = Physics2D.RaycastAll(rightPos.position, Vector2.up,  camHeight, layerMaskRandomSpawner);
        int count = 0;

        foreach (RaycastHit2D h in hits)
        {
            //If ceiling or pit - return empty array
            if (h.collider.CompareTag("BlockSpawn"))
            {
                return new Vector2[]{};
            }

            if (h.collider != null && !h.collider.CompareTag("NonSpawnable"))
            {
                count++;
            }
        }

        Vector2[] pos = new Vector2[count];
        count = 0;

        foreach (RaycastHit2D h in hits)
        {
            if (h.collider != null && !h.collider.CompareTag("NonSpawnable"))
            {
                Vector2 spawnPos = h.point;
                spawnPos.y += borningOffsetY;

                pos[count] = spawnPos;
                count++;
            }                 
        }

        return pos;
    }

    
    /// <summary>
    /// Each try searches for surfaces again, so it uses the level as it stands at that moment
    /// rather than positions found at the start of the pack.
    /// </summary>
    IEnumerator SpawnLeft(int _numberOfEnemies)
    {
        Vector2[] pos;

        int current = 0;
        for(int num = 0; num < _numberOfEnemies; num++)
	    {
		    pos = GetPosToSpawnLeft();
            if(pos.Length > 0)
            {
				// The int overload gives a roll of 0 to 99 stored as a float, so a chanceToSpawn
				// of 30 passes on 30 of the 100 values.
				float rand = Random.Range(0, 100);

				if(rand < chanceToSpawn)
				{
					// current cycles through the hit points over successful tries and restarts at
					// the first once it reaches this try's hit count; with two hits the order is
					// 0, 1, 0, 1.
					if(current < pos.Length)
					{
						GameObject go = Instantiate(GetRandomEnemy(), pos[current], Quaternion.identity);
                        // Enemies from the left get dirX 1, and enemies from the right get -1.
                        go.GetComponent<AI_Runner>().dirX = 1;
                        go.GetComponent<AI_Runner>().SetNormalSortingOrder();
					}
					else
					{
						current = 0;
						GameObject go = Instantiate(GetRandomEnemy(), pos[0], Quaternion.identity);
                        go.GetComponent<AI_Runner>().dirX = 1;
                        go.GetComponent<AI_Runner>().SetNormalSortingOrder();
					}

					current++;
				}
            }
            // The wait runs even after a failed or blocked try, so a pack's duration depends only
            // on the tries count and this delay.
            yield return new WaitForSeconds(delayBetweenSpawnInOnePack);
	    }
    }


    /// <summary>
    /// Runs the same pack logic as SpawnLeft, from rightPos with dirX -1.
    /// </summary>
    IEnumerator SpawnRight(int _numberOfEnemies)
    {
        Vector2[] pos;

        int current = 0;
	    for(int num = 0; num < _numberOfEnemies; num++)
	    {
		    pos = GetPosToSpawnRight();
            if(pos.Length > 0)
            {
				float rand = Random.Range(0, 100);

				if(rand < chanceToSpawn)
				{
					if(current < pos.Length)
					{
						GameObject go = Instantiate(GetRandomEnemy(), pos[current], Quaternion.identity);
                        go.GetComponent<AI_Runner>().dirX = -1;
                        go.GetComponent<AI_Runner>().SetNormalSortingOrder();
					}
					else
					{
						current = 0;
						GameObject go = Instantiate(GetRandomEnemy(), pos[0], Quaternion.identity);
                        go.GetComponent<AI_Runner>().dirX = -1;
                        go.GetComponent<AI_Runner>().SetNormalSortingOrder();
					}

					current++;
				}
            }

			yield return new WaitForSeconds (delayBetweenSpawnInOnePack);
	    }
    }

	
	void Update () 
    {
        // While paused, neither timer advances; packs already running are coroutines and are not
        // stopped by this return.
        if(Manager.GetPauseState())
        {
            return;
        }
        //Create Spawn Left
        spawnDelayCurrentLeft += Time.deltaTime;
        if (spawnDelayCurrentLeft > spawnDelayCurrentMaxLeft)
        {
            StartCoroutine(SpawnLeft(numberOfTriesToSpawn));
            spawnDelayCurrentLeft = 0f;
            // After a side spawns, its timer resets and the next limit is the base delay plus 0 to
            // range; a base of 4 s with a range of 2 s gives 4 to 6 s.
            spawnDelayCurrentMaxLeft = spawnDelayMinLeft + Random.Range(0f,randomAdditionalDelayRangeLeft);
        }


        //Create Spawn Right
        spawnDelayCurrentRight += Time.deltaTime;
        if (spawnDelayCurrentRight > spawnDelayCurrentMaxRight)
        {
            StartCoroutine(SpawnRight(numberOfTriesToSpawn));
            spawnDelayCurrentRight = 0f;
            spawnDelayCurrentMaxRight = spawnDelayMinRight + Random.Range(0f,randomAdditionalDelayRangeRight);
        }
	}
}
