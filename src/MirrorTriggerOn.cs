/*
 * On the player's first entry, the target is switched on when mirrorCamera is set and off
 * otherwise, then this trigger destroys itself.
 */
using UnityEngine;

public class MirrorTriggerOn : MonoBehaviour
{
    public GameObject go;
    public bool mirrorCamera;
    private void OnTriggerEnter2D(Collider2D coll)
    {
		if (coll.CompareTag("Player"))
		{
			if (mirrorCamera)
			{
                go.SetActive(true);
                // Make cam work 
            }
			else if (!mirrorCamera)
			{
                go.SetActive(false);
                // Stop cam 
            }

            Destroy(gameObject);
        }
    }
}
