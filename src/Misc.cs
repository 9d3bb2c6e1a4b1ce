/*
 * Destructible object whose weapon drop odds depend on difficulty. Each Damage call lowers health,
 * spawning a hit effect while health stays positive; at zero or below it destroys itself and
 * spawns an optional corpse, a death object and maybe a weapon.
 */
using UnityEngine;

public class Misc : MonoBehaviour
{
    public Transform pos;
    public GameObject go;
    public GameObject hit;
    public GameObject corpses;
    public GameObject weapon;

    public int health;

    public int chanceToDropWeaponEasy;
    public int chanceToDropWeaponNormal;
    public int chanceToDropWeaponHard;

    private int chanceToDropWeapon;

    public bool dropWeapon;

    // Start is called before the first frame update
    void Start()
    {
        // Any other difficulty value leaves chanceToDropWeapon at zero, which still drops on a
        // roll of 0.
        switch (Manager.difficulty)
        {
            case 0: chanceToDropWeapon = chanceToDropWeaponEasy; break;
            case 1: chanceToDropWeapon = chanceToDropWeaponNormal; break;
            case 2: chanceToDropWeapon = chanceToDropWeaponHard; break;
        }
        if(pos == null)
        {
            pos = transform;
        }
    }

    public void Damage(int _damage)
    {
        // Already destroyed this frame: a second hit spawns nothing more.
        if (health <= 0) { return; }
        health -= _damage;
        if (health <= 0)
        {
            Destroy(gameObject);
            if (corpses != null)
            {
                GameObject corpse = Instantiate(corpses, transform.position, transform.rotation);
                corpse.transform.localScale = transform.localScale;
            }
            Instantiate(go, pos.position, pos.rotation);
            if (dropWeapon)
            {
                // The roll is 0 to 99 and a drop needs chance >= roll, so a chance of 30 drops on
                // 31 of 100 rolls and 99 or more always drops.
                int chanceToGetWeapon = Random.Range(0, 100);
                if(chanceToDropWeapon >= chanceToGetWeapon)
                    Instantiate(weapon, pos.position, Quaternion.Euler(0, 0, 0));
            }
        }
        else
            Instantiate(hit, pos.position, pos.rotation);
    }
}
