/*
 * Holds the weapon table indexed by number and registers itself in Manager.playerWeapon during
 * Awake. At Start it swaps in custom shot sounds from CustomMusicLoader for fixed table entries.
 * In DEBUG_MODE the number keys 1 to 9 switch weapons through PlayerShooter.ChangeWeapon, which
 * applies the same upgrade rules as pickups.
 */
using UnityEngine;

public class PlayerWeapon : MonoBehaviour
{
    public bool DEBUG_MODE;

    public Weapon[] weapons;
    int currenWeaponNumber;

    public PlayerShooter playerShooter;


    void Awake()
    {
        // Registering in Awake makes the reference available before other scripts run their Start
        // methods.
        Manager.playerWeapon = this;
    }

    void Start()
    {

        // When h_weapon is set, index 18 is written, so the table needs at least 19 entries in
        // that case.
        LoadCustomWeaponSounds();

        playerShooter = transform.GetComponent<PlayerShooter>();
    }

    void LoadCustomWeaponSounds()
    {
        // Each loaded clip replaces the shootSound of the entries listed under it; a null field
        // leaves the inspector sound in place.
        if (CustomMusicLoader.n_weapon != null)
        {
            weapons[4].shootSound = CustomMusicLoader.n_weapon;
        }

        if (CustomMusicLoader.h_weapon != null)
        {
            weapons[17].shootSound = CustomMusicLoader.h_weapon;
            weapons[18].shootSound = CustomMusicLoader.h_weapon;
        }

        if (CustomMusicLoader.s_weapon != null)
        {
            weapons[2].shootSound = CustomMusicLoader.s_weapon;
            weapons[8].shootSound = CustomMusicLoader.s_weapon;
        }

        if (CustomMusicLoader.m_weapon != null)
        {
            weapons[1].shootSound = CustomMusicLoader.m_weapon;
            weapons[3].shootSound = CustomMusicLoader.m_weapon;
        }

        if (CustomMusicLoader.p_weapon != null)
        {
            weapons[14].shootSound = CustomMusicLoader.p_weapon;
            weapons[15].shootSound = CustomMusicLoader.p_weapon;
        }

        if (CustomMusicLoader.l_weapon != null)
        {
            weapons[0].shootSound = CustomMusicLoader.l_weapon;
            weapons[5].shootSound = CustomMusicLoader.l_weapon;
        }

        if (CustomMusicLoader.b_weapon != null)
        {
            weapons[9].shootSound = CustomMusicLoader.b_weapon;
            weapons[12].shootSound = CustomMusicLoader.b_weapon;
        }

        if (CustomMusicLoader.u_weapon != null)
        {
            weapons[6].shootSound = CustomMusicLoader.u_weapon;
            weapons[7].shootSound = CustomMusicLoader.u_weapon;
        }

        if (CustomMusicLoader.e_weapon != null)
        {
            weapons[10].shootSound = CustomMusicLoader.e_weapon;
            weapons[11].shootSound = CustomMusicLoader.e_weapon;
        }
    }

    void Select(int _number)
    {
        playerShooter.ChangeWeapon(_number);
    }

    void Update()
    {
        if (Manager.GetPauseState())
        {
            return;
        }

        // The keys map to table indices out of order: 4 selects 14, 5 selects 4, 6 selects 9, 7
        // selects 6, 8 selects 17 and 9 selects 10. Selecting the weapon already in hands counts
        // as a pickup and upgrades it.
        if (DEBUG_MODE == true)
        {
            if (Input.GetKeyDown("1"))
            {
                Select(0);
            }
            if (Input.GetKeyDown("2"))
            {
                Select(1);
            }
            if (Input.GetKeyDown("3"))
            {
                Select(2);
            }
            if (Input.GetKeyDown("4"))
            {
                Select(14);
            }
            if (Input.GetKeyDown("5"))
            {
                Select(4);
            }
            if (Input.GetKeyDown("6"))
            {
                Select(9);
            }
            if (Input.GetKeyDown("7"))
            {
                Select(6);
            }
            if (Input.GetKeyDown("8"))
            {
                Select(17);
            }
            if (Input.GetKeyDown("9"))
            {
                Select(10);
            }

        }
    }
}
