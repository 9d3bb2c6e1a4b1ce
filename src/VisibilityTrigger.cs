using UnityEngine;

/// <summary>
/// One area of a BlackFog room: it tells the fog when the player enters or leaves and switches the
/// room's enemies on and off.
/// </summary>
public class VisibilityTrigger : MonoBehaviour
{
    public bool isPlayerInRoom;

    public GameObject[] enemies;

    private BlackFog blackFog;

    void Start()
    {
        blackFog = transform.parent.GetComponent<BlackFog>();
    }

    public void SetAllEnemiesActive(bool _status)
    {
        foreach (GameObject enemy in enemies)
        {
            // Enemies killed meanwhile are destroyed and compare equal to null.
            if (enemy != null)
            {
                enemy.SetActive(_status);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.CompareTag("Player"))
        {
            isPlayerInRoom = true;
            blackFog.PlayerEnterArea();
        }
    }

    void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.CompareTag("Player"))
        {
            isPlayerInRoom = false;

            // Areas of one room may overlap; the fog only comes back once the player is in none
            // of them.
            foreach (VisibilityTrigger area in blackFog.GetComponentsInChildren<VisibilityTrigger>())
            {
                if (area.isPlayerInRoom)
                {
                    return;
                }
            }
            blackFog.PlayerLeaveArea();
        }
    }
}
