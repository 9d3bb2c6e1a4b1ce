/*
 * Passes damage and healing from one hit area to a shared Health. Damage is scaled by a per-part
 * multiplier or, for two shotgun weapon types, by their own multipliers.
 */
using UnityEngine;

public class HealthChild : MonoBehaviour
{
    public Health health;

    public float multiplier;
    public float shotgunMultipier1;
    public float shotgunMultipier2;

    void Start()
    {
        // A zero, unset multiplier becomes 1, so an unconfigured part passes damage through
        // unchanged.
        if (multiplier == 0)
        {
            multiplier = 1;
        }
        if (shotgunMultipier1 == 0)
        {
            shotgunMultipier1 = 1;
        }
        if (shotgunMultipier2 == 0)
        {
            shotgunMultipier2 = 1;
        }
    }

    /// <summary>
    /// Shotgun multipliers replace the general one instead of stacking: 10 damage with
    /// shotgunMultipier1 1.5 deals 15 whatever multiplier is. Results truncate toward zero.
    /// </summary>
    public void Damage(int _amount, WeaponType _weaponType)
    {
        int damage = (int)(multiplier * _amount);

        if (_weaponType == WeaponType.S_Weapon_0)
        {
            damage = (int)(_amount * shotgunMultipier1);
        }
        if (_weaponType == WeaponType.S_Weapon_1)
        {
            damage = (int)(_amount * shotgunMultipier2);
        }

        health.Damage(damage);
    }

    public void Damage(int _amount)
    {
        _amount = (int)(multiplier * _amount);

        health.Damage(_amount);
    }

    /// <summary>
    /// The position is accepted but not used, so this overload matches the single-argument one.
    /// </summary>
    public void Damage(int _amount, Vector3 _pos)
    {
        _amount = (int)(multiplier * _amount);

        health.Damage(_amount);

    }

    public void Heal(int _amount)
    {
        health.Heal(_amount);
    }
}
