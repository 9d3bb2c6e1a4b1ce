/*
 * Declares one parameterless method, SetNormalSortingOrder, for any implementing type to define.
 */
using UnityEngine;

public interface IBasicEnemy
{
    void SetNormalSortingOrder();
}
