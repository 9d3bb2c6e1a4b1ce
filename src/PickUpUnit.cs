using UnityEngine;

/// <summary>
/// The weapon a pickup gives: a slot of PlayerWeapon.weapons.
/// </summary>
public class PickUpUnit : MonoBehaviour
{
    public int weaponNumber;
}
