using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// While the game is not paused, Update checks the Health each frame. At zero or below, it spawns
/// one randomly picked weapon, the corpses object if one is set, an explosion and its sound, then
/// destroys itself; leaving the view also destroys it.
/// </summary>
public class WeaponBox : MonoBehaviour
{
    public Health health;

    public GameObject explosion, corpses, soundOfExplosion;

    public List<GameObject> randomWeaponList;

    private GameObject GetRandomWeapon()
    {
        // The integer Random.Range excludes its upper bound, so the result is always an index from
        // 0 to Count-1.
        return randomWeaponList[Random.Range(0, randomWeaponList.Count)];
    }

    void OnBecameInvisible()
    {
        Destroy(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        if (Manager.GetPauseState())
        {
            return;
        }

        if (health.health <= 0)
        {
            Instantiate(GetRandomWeapon(), transform.position, transform.rotation);

            if (corpses != null)
            {
                Instantiate(corpses, transform.position, transform.rotation);
            }

            Instantiate(explosion, transform.position, transform.rotation);
            Instantiate(soundOfExplosion, transform.position, transform.rotation);

            Destroy(gameObject);
        }
    }
}
