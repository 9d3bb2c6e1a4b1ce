using UnityEngine;

/// <summary>
/// Enemy projectile that aims at the player when it spawns: an EnemyBulletThick whose cast is a
/// ray (sizeOfRaycastingShape left at zero). Shooters that set the angle themselves turn
/// selfGuidedAtSpawn off right after Instantiate, before Start runs.
/// </summary>
public class EnemyBulletSelfAngled : EnemyBulletThick
{
    public EnemyBulletSelfAngled()
    {
        selfGuidedAtSpawn = true;
    }

    public void SetSpeed(float _speed)
    {
        speed = _speed;
    }
}
