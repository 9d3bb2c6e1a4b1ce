/*
 * Exposes a single call that switches off the explosion's box collider so it stops registering
 * hits.
 */
using UnityEngine;


public class BigExplosionCollider : MonoBehaviour
    {
        public BoxCollider2D coll;


        public void NoMoreDamage ()
        {
            coll.enabled = false;
        }
    }
