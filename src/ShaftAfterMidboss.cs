/*
 * When the player enters this trigger, it calls Change on the main camera's ChangeScreenSize,
 * activates block, and removes itself, so it fires at most once.
 */
using UnityEngine;

public class ShaftAfterMidboss : MonoBehaviour
{
    public float newScreenSizeX;
    public float newScreenSizeY;
    public GameObject block;
    // Start is called before the first frame update
    void Start()
    {

    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            Camera.main.GetComponent<ChangeScreenSize>().Change(true);
            block.SetActive(true);
            Destroy(gameObject);
        }
    }
}
