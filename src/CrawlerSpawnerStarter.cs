/*
 * Enables the linked CrawlerUndergroundSpawner whenever this object's renderer becomes visible to
 * a camera.
 */
using UnityEngine;

public class CrawlerSpawnerStarter : MonoBehaviour
{
    public CrawlerUndergroundSpawner parentGO;
    // Use this for initialization
    void Start()
    {

    }

    private void OnBecameVisible()
    {
        parentGO.enabled = true;
    }
}
