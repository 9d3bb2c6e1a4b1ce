/*
 * Fires rockets downward from height startPosY at the player's current x position, one every
 * shootDelayMax seconds, and destroys itself after numberOfRocketsMax shots. The delay is chosen
 * by difficulty at start. For any difficulty other than 0 or 1, the inspector value is kept.
 */
using UnityEngine;

public class RSZO_attack : MonoBehaviour
{
    public int numberOfRocketsMax;
    int numberOfRocketsCurrent;
    public float shootDelayMax;
    public float startPosY;
    public float shootingDelayMaxNormal;
    public float shootingDelayEasy;
    float shootDelayCurrent;
    public GameObject rocket;

    // Start is called before the first frame update
    void Start()
    {
        SetDifficulty();
    }

    void SetDifficulty()
    {
        switch (Manager.difficulty)
        {
            case 0:
                shootDelayMax = shootingDelayEasy;
                break;
            case 1:
                shootDelayMax = shootingDelayMaxNormal;
                break;
        }
    }

    void Shoot()
    {
        Instantiate(rocket, new Vector3(Manager.player.transform.position.x, startPosY, 0), Quaternion.identity);
    }

    // Update is called once per frame
    void Update()
    {
        shootDelayCurrent += Time.deltaTime;
        if(shootDelayCurrent >= shootDelayMax)
        {
            shootDelayCurrent = 0;
            Shoot();
            numberOfRocketsCurrent += 1;
            // With numberOfRocketsMax of 3, the third shot reaches the limit and removes the
            // launcher. A max of 0 or less still fires one rocket first.
            if (numberOfRocketsCurrent >= numberOfRocketsMax)
            {
                Destroy(gameObject);
            }
        }
    }
}
