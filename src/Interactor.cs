/*
 * Passes the interacting object to whatever handler myDelegate holds, and does nothing if none is
 * assigned.
 */
using UnityEngine;

public class Interactor : MonoBehaviour
{

   public delegate void Del(GameObject _go);
   
 public Del myDelegate;
 public string description;
   public void Interact(GameObject _go)
   {   
       if(myDelegate!=null)
       myDelegate(_go);
      
   }
}
