/*
 * Names six weapon kinds; as the enum's values they are numbered 0 to 5 in declaration order.
 */
using UnityEngine;

public enum WeaponType
{
    N_Weapon,
    M_Weapon,
    H_Weapon,
    P_Weapon,
    S_Weapon_0,
    S_Weapon_1
}
