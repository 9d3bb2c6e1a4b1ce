/*
 * Sets the main camera's culling mask when the player enters this trigger, then destroys the
 * trigger so this happens once.
 */
using UnityEngine;

public class ChangeCameraMask : MonoBehaviour
{
    public LayerMask mask;

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.CompareTag("Player"))
        {
            Camera.main.cullingMask = mask;
            Destroy(this.gameObject);
        }
    }

}
