/*
 * Destroys go when this renderer leaves view, but only after it has been visible at least once.
 */
using UnityEngine;

public class InvisGrenadeThrowerDestroyer : MonoBehaviour
{
    public GameObject go;
    bool canBeDestroyed;
    void OnBecameInvisible(){
       if(canBeDestroyed)
       Destroy(go);
    }
    void OnBecameVisible(){
        canBeDestroyed = true;
    }
}
