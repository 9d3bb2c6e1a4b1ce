/*
 * Fades a sprite out by lowering its material alpha at speed per second, starting from the
 * material's colour at Start.
 */
using UnityEngine;


public class BloodMistBlend : MonoBehaviour
    {
        public SpriteRenderer spRenderer;
        public float speed;
        Color color;


        void Start ()
        {
            color = spRenderer.material.color;
        }



        void Update ()
        {
            // From alpha 1 with speed 0.5, the mist is fully transparent after 2 s.
            color.a -= speed * Time.deltaTime;
            spRenderer.material.color = color;
        }
    }
