/*
 * Spawns a spread of bullet prefabs on its first frame, one per entry in angles added to its own z
 * rotation, then destroys itself. The middle entry, at index floor(count / 2), fires exactly, and
 * every other entry gets up to plus or minus additionalRandomAngle of jitter.
 */
using UnityEngine;

public class PlayerShotgunBullet : MonoBehaviour
{
    public float[] angles;
    public float speed;
    public float additionalRandomAngle;
    public GameObject bullet;
    void Start()
    {
        Detonate();
    }

    void Detonate()
    {
        float angleCount = angles.Length;
        int middle = Mathf.FloorToInt(angleCount / 2);

        for (int i = 0; i < angles.Length; i++)
        {
            if (i == middle)
            {
                Shoot(angles[i]);
            }
            else
            {
                Shoot(angles[i] + Random.Range(-additionalRandomAngle, additionalRandomAngle));
            }

        }
        Destroy(gameObject);
    }

    void Shoot(float _angle)
    {
        Quaternion newQuat = Quaternion.Euler(0, 0, _angle + transform.rotation.eulerAngles.z);
        Instantiate(bullet, this.transform.position, newQuat);

    }
}
