using UnityEngine;

public class SelfDestroy : MonoBehaviour
{
    public float lifeTime;
    float currentLifeTime;
    /// <summary>
    /// When set, the object lives until ActivateSelfDestroy is called.
    /// </summary>
    public bool destroyByCommand;
    // Start is called before the first frame update
    void Start()
    {

    }
    public void ActivateSelfDestroy()
    {
        Destroy(gameObject);
    }
    // Update is called once per frame
    void Update()
    {
        if (!destroyByCommand)
        {
            currentLifeTime += Time.deltaTime;
            if (currentLifeTime > lifeTime)
            {
                Destroy(gameObject);
            }
        }
    }
}
