/*
 * Sets aggro from visibility according to the Inspector flags, and on leaving view removes the
 * object, or goToDestroyThenIvisible when that is assigned.
 */
using UnityEngine;

public class AI_basic : MonoBehaviour
{
    public bool aggred;
    public bool loseAggroWhenInvisible;
    public bool getAggroWhenVisible;
    public bool alreadyBecameVisible;
    public bool spawningInProgress;
    public Vector2 damageablePos;
    public Vector2 changeLayerPos;
    public Vector2 lerpExitPos;
    public GameObject goToDestroyThenIvisible;

    private void OnBecameInvisible()
    {
        if (loseAggroWhenInvisible == true)
        {
            aggred = false;
        }
        // Removal happens only after the object has been seen once, so objects spawned off screen
        // survive until they appear.
        if (alreadyBecameVisible == true)
        {
            if (goToDestroyThenIvisible == null)
            {
                Destroy(gameObject);
            }
            else
            {
                Destroy(goToDestroyThenIvisible);
            }
        }
    }

    private void OnBecameVisible()
    {
        if (getAggroWhenVisible == true)
        {
            aggred = true;
        }
        alreadyBecameVisible = true;
    }
}
