/*
 * Turns a placeholder into a crawling enemy. Spawn creates the enemy prefab at spawnPos, copies
 * this object's current health value onto it, sets its horizontal direction, and then destroys the
 * spawner. The BecomeVisible methods switch which of four collider objects is active.
 */
using UnityEngine;

public class CrawlerSpawner : MonoBehaviour
{
    public Health health;
    public GameObject enemyGO;
    public GameObject colliderGO1;
    public GameObject colliderGO2;
    public GameObject colliderGO3;
    public GameObject colliderGO4;
    public Transform spawnPos;
    public bool left;
    public bool up;

    /// <summary>
    /// left gives dirX -1 and otherwise 1. up selects the RoofCrawler component and otherwise
    /// AI_Runner, so the prefab must carry the matching component as well as a Health.
    /// </summary>
    public void Spawn()
    {
        if (left)
        {
            GameObject enemy = Instantiate(enemyGO, spawnPos.position, spawnPos.rotation);
            enemy.GetComponent<Health>().health = health.health;
            if (up)
            {
                enemy.GetComponent<RoofCrawler>().dirX = -1;
                Destroy(gameObject);
            }
            else
            {
                enemy.GetComponent<AI_Runner>().dirX = -1;
                Destroy(gameObject);
            }
        }
        else
        {
            GameObject enemy = Instantiate(enemyGO, spawnPos.position, spawnPos.rotation);
            enemy.GetComponent<Health>().health = health.health;
            if (up)
            {
                enemy.GetComponent<RoofCrawler>().dirX = 1;
                Destroy(gameObject);
            }
            else
            {
                enemy.GetComponent<AI_Runner>().dirX = 1;
                Destroy(gameObject);
            }
            Destroy(gameObject);
        }
    }

    void SetAllCollidersOff()
    {
        colliderGO1.SetActive(false);
        colliderGO2.SetActive(false);
        colliderGO3.SetActive(false);
        colliderGO4.SetActive(false);
    }

    /// <summary>
    /// Unlike the other three, this enables the first collider without switching the rest off, so
    /// several may end up active.
    /// </summary>
    public void BecomeVisible1()
    {
        colliderGO1.SetActive(true);
    }

    public void BecomeVisible2()
    {
        SetAllCollidersOff();
        colliderGO2.SetActive(true);
    }

    public void BecomeVisible3()
    {
        SetAllCollidersOff();
        colliderGO3.SetActive(true);
    }

    public void BecomeVisible4()
    {
        SetAllCollidersOff();
        colliderGO4.SetActive(true);
    }
}
