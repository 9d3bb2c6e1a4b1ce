/*
 * Sets the object's world rotation back to identity every frame, so it stays upright whatever its
 * parent's rotation.
 */
using UnityEngine;


public class Billboard : MonoBehaviour
    {
        Quaternion zeroRot;
        
        void Start () {
            zeroRot = Quaternion.Euler(0, 0, 0);
            transform.rotation = zeroRot;
        }
        
        void Update () {
            transform.rotation = zeroRot;

        }
    }
