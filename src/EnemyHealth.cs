/*
 * Watches a Health value each frame and, the first time it is zero or below, runs the enemy's
 * death. Listed children are detached so they survive, and an optional corpse prefab is spawned at
 * the enemy's scale. The corpse's IDeathExplosion and SpecialDeath components receive the dying
 * object, listed transforms are retagged, and the Health object is destroyed according to the two
 * destroy flags. isDead latches so all of this happens once.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyHealth : MonoBehaviour
{
    public GameObject corpses;

    /// <summary>
    /// Unparented on death so that destroying the enemy does not take them with it; null entries
    /// are skipped.
    /// </summary>
    public GameObject[] notDestroyingObject;

    public Health health;

    public Transform corpsesPos;

    public bool isDead;

    public bool destroyWithoutCorpses;

    /// <summary>
    /// Consulted only when no corpse prefab is set; with a corpse, destruction is left to the
    /// corpse's hooks or to destroyWithoutCorpses.
    /// </summary>
    public bool doNotDestroyAfterDeath;



    public List<Transform> listOfTagsToChangeAfterDeath;
    public string newTagName;

    // Start is called before the first frame update
    void Start()
    {
        // Falls back to a Health on the same object when none was assigned in the inspector.
        if (health == null)
        {
            health = transform.GetComponent<Health>();
        }
    }

    void ChangeTag()
    {
        foreach (Transform toBeChanged in listOfTagsToChangeAfterDeath)
        {
            toBeChanged.gameObject.tag = newTagName;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Once dead, Update does nothing, so the corpse and tag changes happen only once even if
        // health stays at or below zero.
        if (isDead == true)
        {

            return;
        }

        if (health.health <= 0)
        {
            foreach (GameObject go in notDestroyingObject)
            {
                if(go != null)
                {
                    go.transform.parent = null;
                }
            }
            

            
            if (corpses != null)
            {

                // With corpsesPos the corpse spawns at that point, otherwise at the enemy's own
                // position. Both branches copy localScale and hand this gameObject to the corpse's
                // hooks.
                if (corpsesPos != null)
                {
                    GameObject corpse = Instantiate(corpses, corpsesPos.position, transform.rotation);

                    IDeathExplosion explosionInterface = corpse.GetComponent<IDeathExplosion>();

                    corpse.transform.localScale = transform.localScale;

                    if (explosionInterface != null)
                    {
                        explosionInterface.SetUpExplosion(gameObject);

                    }

                    // The prefab is checked for SpecialDeath, but Initialize is called on the
                    // spawned copy's component.
                    if (corpses.GetComponent<SpecialDeath>() != null)
                    {

                        corpse.GetComponent<SpecialDeath>().Initialize(gameObject);
                    }
                }
                else
                {
                    GameObject corpse = Instantiate(corpses, transform.position, transform.rotation);

                    corpse.transform.localScale = transform.localScale;

                    IDeathExplosion explosionInterface = corpse.GetComponent<IDeathExplosion>();

                    if (explosionInterface != null)
                    {
                        explosionInterface.SetUpExplosion(gameObject);
                    }

                    if (corpses.GetComponent<SpecialDeath>() != null)
                    {

                        corpse.GetComponent<SpecialDeath>().Initialize(gameObject);
                    }
                }

            }
            else
            {
                if (doNotDestroyAfterDeath == false)
                {
                 
                    Destroy(health.gameObject);
                }

            }
            
            

            isDead = true;
            ChangeTag();


            // Runs after isDead and ChangeTag, and destroys health.gameObject even when a corpse
            // was spawned.
            if (destroyWithoutCorpses == true)
            {

                Destroy(health.gameObject);


            }

        }


    }

}
