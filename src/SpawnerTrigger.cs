/*
 * Activates the assigned object when a 2D collider enters this trigger, then destroys the trigger
 * object.
 */
using UnityEngine;


public class SpawnerTrigger : MonoBehaviour {

    public GameObject go;

    void OnTriggerEnter2D(Collider2D coll)
    {
        go.SetActive(true);
        Destroy(this.gameObject);
    }
}
