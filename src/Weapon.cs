using UnityEngine;

/// <summary>
/// One slot of PlayerWeapon's weapon table.
/// </summary>
[System.Serializable]
public class Weapon
{
    public string weaponName;
    public GameObject bullet;
    public float shootingSpeed;
    public int nextLevelOfWeapon;
    public Sprite image;
    public bool burst;
    public float birstDelay;
    public int numberOfShotsInBurst;
    public AudioClip shootSound;
}
