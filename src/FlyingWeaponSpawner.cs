/*
 * Spawns a new weapon carrier from weaponPrefab when this object stops being rendered by every
 * camera. The carrier is placed one weapon height below or one weapon width left of this object
 * and given this spawner's direction and speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlyingWeaponSpawner : MonoBehaviour
{

    public float widthOfWeapon;
    public float heightOfWeapon;

    public float screenHeight;
    public float speed;
    public GameObject weaponPrefab;

    public bool vertical;

    private IEnumerator OnBecameInvisible()
    {
        //Wait until all other objects had their turn at evaluating the isVisible state

        yield return new WaitForEndOfFrame();

        if (this.vertical)
        {
            // Offset along the chosen axis, e.g. heightOfWeapon 2 at y 10 spawns the carrier at y
            // 8.
            GameObject spawned = Instantiate(weaponPrefab, new Vector2(transform.position.x, transform.position.y - heightOfWeapon), transform.rotation);

            // Set right after Instantiate, before the carrier's Start and first Update, so it
            // moves with these values from its first frame.
            spawned.GetComponent<FlyingWeaponHolder>().vertical = vertical;
            spawned.GetComponent<FlyingWeaponHolder>().speed = speed;

        }
        else
        {
            // Same offset horizontally, e.g. widthOfWeapon 3 at x 5 spawns at x 2.
            GameObject spawned = Instantiate(weaponPrefab, new Vector2(transform.position.x - widthOfWeapon, transform.position.y), transform.rotation);
            spawned.GetComponent<FlyingWeaponHolder>().vertical = vertical;
            spawned.GetComponent<FlyingWeaponHolder>().speed = speed;
        }

       
    }
}
