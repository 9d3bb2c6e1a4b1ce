using UnityEngine;

public class SelfDestroyRandom : MonoBehaviour
{
    public float lifeTimeMin;
    public float lifeTimeMax;
    float currentLifeTime;
    float lifeTime;

    public GameObject childGO;

    // Start is called before the first frame update
    void Start()
    {
        // Float Random.Range includes both ends.
        lifeTime = Random.Range(lifeTimeMin, lifeTimeMax);
    }

    // Update is called once per frame
    void Update()
    {
        currentLifeTime += Time.deltaTime;
        if(currentLifeTime > lifeTime)
        {
            // Stops emitting and detaches the particles so existing ones finish fading after this
            // object is destroyed.
            childGO.GetComponent<ParticleSystem>().Stop();
            childGO.transform.parent = null;
            Destroy(gameObject);
        }
    }
}
