using UnityEngine;

/// <summary>
/// Forwards SetImmortal and SetMortal calls to the referenced WeaponOnWall, which toggles its
/// collider.
/// </summary>
public class WeaponOnWallOperator : MonoBehaviour
{
    public WeaponOnWall weaponOnWall;

    public void SetImmortal()
    {
        weaponOnWall.SetImmortal();
    }

    public void SetMortal()
    {
        weaponOnWall.SetMortal();
    }
}
