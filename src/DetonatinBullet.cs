using UnityEngine;

/// <summary>
/// Thrown shell that bursts after detonatingTimeMax seconds into one shrapnel bullet per angle.
/// </summary>
public class DetonatinBullet : MonoBehaviour
{
    public ParticleSystem particles;

    public GameObject bulletPrefab;

    public float speedOfShrapnel;
    public float detonatingTimeMax;
    private float detonatingTimeCurrent;

    // Absolute z-degrees, e.g. 270 fires straight down whatever the shell's own rotation.
    public float[] angles;

    void Detonate()
    {
        for (int i = 0; i < angles.Length; i++)
        {
            Shoot(angles[i]);
        }

        // The trail is detached and stopped so its particles finish instead of vanishing with the
        // shell.
        if (particles != null)
        {
            particles.gameObject.transform.parent = null;
            particles.Stop();
        }
        Destroy(gameObject);
    }

    void Shoot(float _angle)
    {
        GameObject newObject = Instantiate(bulletPrefab, transform.position, Quaternion.Euler(0, 0, _angle));

        // Requires EnemyBulletThick on the prefab; the pieces fly straight at speedOfShrapnel.
        newObject.GetComponent<EnemyBulletThick>().selfGuidedAtSpawn = false;
        newObject.GetComponent<EnemyBulletThick>().speed = speedOfShrapnel;
    }

    void Update()
    {
        detonatingTimeCurrent += Time.deltaTime;
        if (detonatingTimeCurrent >= detonatingTimeMax)
        {
            Detonate();
        }
    }
}
