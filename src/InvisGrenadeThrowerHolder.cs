/*
 * Activates holder whenever this object's renderer comes into a camera's view.
 */
using UnityEngine;

public class InvisGrenadeThrowerHolder : MonoBehaviour
{
    public GameObject holder;

  
    void OnBecameVisible(){
        holder.SetActive(true);
    }
}
