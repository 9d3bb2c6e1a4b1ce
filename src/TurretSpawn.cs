using UnityEngine;

/// <summary>
/// Unarmed turret left by a pseudo box; after delayMax seconds it is replaced by the armed turret.
/// </summary>
public class TurretSpawn : MonoBehaviour
{
    public GameObject turretArmed;

    public float delayMax;
    private float delayCurrent;

    public bool backward;

    void Update()
    {
        delayCurrent += Time.deltaTime;
        if (delayCurrent >= delayMax)
        {
            GameObject go = Instantiate(turretArmed, transform.position, transform.rotation);
            if (backward)
            {
                Vector3 scale = go.transform.localScale;
                scale.x = -scale.x;
                go.transform.localScale = scale;
            }

            Destroy(gameObject);
        }
    }
}
