/*
 * Holds static run data that is shared through the class itself. When a Statisctic component
 * starts, it resets the current weapon to DefaultStick, value 4, at level 1.
 */
using UnityEngine;

public class Statisctic : MonoBehaviour {
    public enum Weapon
    {
        DefaultStick = 4
    }

    public static int livesLost;
    public static int timeT;
    public static string nextLevelName;

    //---------------------------------

    public static int weapon;
    public static int weaponLevel;

    // Use this for initialization
    void Start () {
        weapon = (int)Weapon.DefaultStick;
        weaponLevel = 1;
    }
}
