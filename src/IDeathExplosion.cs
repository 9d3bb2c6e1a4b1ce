/*
 * Declares one method, SetUpExplosion, that takes a GameObject, for implementers to define.
 */
using UnityEngine;

public interface IDeathExplosion
{
    void SetUpExplosion(GameObject go);
}
