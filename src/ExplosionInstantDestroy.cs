/*
 * As an IDeathExplosion, destroys the dying object it is handed and spawns the corpses prefab at
 * this object's position and rotation.
 */
using UnityEngine;

public class ExplosionInstantDestroy : MonoBehaviour, IDeathExplosion
{
    public GameObject corpses;

    public void SetUpExplosion(GameObject _go)
    {
        Destroy(_go);

        Instantiate(corpses, transform.position, transform.rotation);
    }

}
