using UnityEngine;

/// <summary>
/// Destroys the target once the last particle can have died: e.g. duration 1 s plus max start
/// lifetime 2 s gives 3 s.
/// </summary>
public class ExplsionDestroyAfterEmitEnds : MonoBehaviour
{

    public GameObject objectToDestroy;
    ParticleSystem parts;

    float totalDuration;

    // Start is called before the first frame update
    void Start()
    {

        parts = GetComponent<ParticleSystem>();
        totalDuration = parts.main.duration + parts.main.startLifetime.constantMax;
        Destroy(objectToDestroy, totalDuration);

    }


}
