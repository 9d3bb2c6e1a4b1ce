/*
 * Stops the linked tiger from shooting once this object's renderer is no longer seen by any
 * camera.
 */
using UnityEngine;

public class ForestTigerCrusherGunStopper : MonoBehaviour
{
    public AI_Tiger_Crusher tiger;

    private void OnBecameInvisible()
    {
        tiger.canSoot = false;
    }
}
