/*
 * Picks one prefab at random from the list, spawns it at this object's position and rotation on
 * Start, then destroys the spawner object.
 */
using System.Collections.Generic;
using UnityEngine;


public class SpawnRandomWeapon : MonoBehaviour {

    public List<GameObject> randomWeaponList = new List<GameObject>();

	GameObject GetRandomWeapon()
    {
        // Integer Random.Range excludes its upper bound, so with three prefabs the index is 0, 1
        // or 2; an empty list makes this indexing throw.
        return randomWeaponList[Random.Range(0, randomWeaponList.Count)];
    }

    void Start()
    {
        Instantiate(GetRandomWeapon(), transform.position, transform.rotation);
        Destroy(this.gameObject);
    }
}
