/*
 * Spawns a sound object, a random explosion prefab and an optional corpse prefab, then destroys
 * this object or a linked one once lifeTimeMax passes. Start spawns the effects immediately unless
 * startOnCommand or startAfterTime is set. With startAfterTime, Update spawns them when the timer
 * expires. With startOnCommand, only an outside CommandToDestroy call spawns them. SetUpExplosion
 * links the object to remove and copies its scale, so it must run before expiry for that object to
 * be destroyed.
 */
using UnityEngine;

public class RandomExplosion : MonoBehaviour, IDeathExplosion
{
    public GameObject soundObject;
    public AudioClip sound;

    public GameObject[] goExplosions;
    public GameObject corpses;
    public Transform explosionPos;
    GameObject objectToDestroy;
    public int  sortingLayer;

    public float lifeTimeMax;
    float lifeTimeCurrent;

    /// <summary>
    /// This is a sentinel value; while corpsesPos still equals it, CommandToDestroy places corpses
    /// at explosionPos or at this object instead.
    /// </summary>
    public Vector3 corpsesPos = new Vector3(-9999f, -9999f, -9999f);

    public bool startOnCommand;
    public bool startAfterTime;

    public bool invertScale;
    public bool globalSound;

    private void Start()
    {
        if(!startOnCommand && !startAfterTime)
        {
            CommandToDestroy();
        }
        
    }

    public void SetUpExplosion(GameObject _go)
    {
        objectToDestroy = _go;
        Vector3 localScaleTemp = _go.transform.localScale;

        if(invertScale)
        {
            // With invertScale set, a source x scale of 2 becomes -2, which mirrors the explosion.
            localScaleTemp.x = localScaleTemp.x * -1;
        }

        transform.localScale = localScaleTemp;
    }

    GameObject GetRandomExplosion()
    {
        // The int overload of Random.Range excludes its upper bound, so any index from 0 to
        // Length-1 can be chosen; an empty array throws.
        return goExplosions[Random.Range(0, goExplosions.Length)];
    }

    public void CommandToDestroy()
    {
        GameObject sound = Instantiate(soundObject, transform.position, transform.rotation);
        sound.GetComponent<SelfDestroySound>().SetUpSound(this.sound, globalSound);

        // Effects appear at explosionPos when it is set, otherwise at this object, and both
        // branches copy sortingLayer into whichever particle or sprite renderer the prefab has.
        if(explosionPos != null)
        {
            GameObject go = Instantiate(GetRandomExplosion(), explosionPos.position, transform.rotation);

            if(go.GetComponent<ParticleSystemRenderer>() != null)
            {
                go.GetComponent<ParticleSystemRenderer>().sortingOrder = sortingLayer;
            }

            if(go.GetComponent<SpriteRenderer>() != null)
            {
                go.GetComponent<SpriteRenderer>().sortingOrder = sortingLayer;
            }
        } 
        else
        {
            GameObject go = Instantiate(GetRandomExplosion(), transform.position, transform.rotation);

            if(go.GetComponent<ParticleSystemRenderer>() != null)
            {
                go.GetComponent<ParticleSystemRenderer>().sortingOrder = sortingLayer;
            }

            if(go.GetComponent<SpriteRenderer>() != null)
            {
                go.GetComponent<SpriteRenderer>().sortingOrder = sortingLayer;
            }
        }

        // Corpses go to an explicit corpsesPos first, then to explosionPos, then to this object.
        if(corpses != null)
        {
            if(corpsesPos != new Vector3(-9999f, -9999f, -9999f))
            {  
                Instantiate(corpses, corpsesPos, transform.rotation);
            }
            else
            {
                if(explosionPos != null)
                {
                    Instantiate(corpses, explosionPos.position, transform.rotation);
                }
                else
                {
                    Instantiate(corpses, transform.position, transform.rotation);
                }
            }
        }
    }

    void Update () 
    {
        if(startOnCommand)
        {
            lifeTimeCurrent += Time.deltaTime;

            if(lifeTimeCurrent > lifeTimeMax)
            {
                // Under startOnCommand, expiry destroys both the linked object and this one.
                if (objectToDestroy != null)
                {
                    Destroy(objectToDestroy.gameObject);
                    Destroy(gameObject);
                }
                else
                {
                    Destroy(gameObject);
                }
            }
        }
        else
        {
            lifeTimeCurrent += Time.deltaTime;

            if(lifeTimeCurrent > lifeTimeMax)
            {
                // startAfterTime is cleared after the first spawn, so later frames past the
                // lifetime do not spawn effects again.
                if(startAfterTime)
                {
                    CommandToDestroy();
                    startAfterTime = false;
                }

                // On this path, only the linked object is destroyed when one is set.
                if (objectToDestroy != null)
                {
                    Destroy(objectToDestroy.gameObject);
                } 
                else
                {
                    Destroy(gameObject);
                }
            }
        }
    }
}
