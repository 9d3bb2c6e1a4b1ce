/*
 * Gives a rocket sprite the look of rotation. Each frame it reads the z angle of a tracked
 * transform, snaps it to one of eight 45-degree sectors and shows the matching pre-drawn sprite.
 * Only when the sector changes does it swap the sprite, disable all eight particle anchors, enable
 * the matching one and copy that anchor's position and rotation onto particlesPos. The previous
 * frame's sector is kept to detect the change.
 */
using UnityEngine;


public class BillboardRocketRotator : MonoBehaviour
    {
        SpriteRenderer spRenderer;
        public Sprite sprite0;
        public Sprite sprite45;
        public Sprite sprite90;
        public Sprite sprite135;
        public Sprite sprite180;
        public Sprite sprite225;
        public Sprite sprite270;
        public Sprite sprite315;

        public Transform trackedTransform;
        public Transform particlesPos;

        public Transform particles0;
        public Transform particles45;
        public Transform particles90;
        public Transform particles135;
        public Transform particles180;
        public Transform particles225;
        public Transform particles270;
        public Transform particles315;

        /// <summary>
        /// Public so the raw z angle can be watched in the inspector; it is overwritten every
        /// frame.
        /// </summary>
        public float angle;
        /// <summary>
        /// Starting at -1, a value no sector uses, forces the first Update to apply a sprite and
        /// particle anchor.
        /// </summary>
        int currentAngle = -1;
        int lastAngle;
        

        void Start()
        {
            // Expects a SpriteRenderer on this same object.
            spRenderer = GetComponent<SpriteRenderer>();
        }
        
        /// <summary>
        /// Turns off the particle anchors so that only one is active.
        /// </summary>
        void SetParticlesInactive ()
        {
            particles0.gameObject.SetActive(false);
            particles45.gameObject.SetActive(false);
            particles90.gameObject.SetActive(false);
            particles135.gameObject.SetActive(false);
            particles180.gameObject.SetActive(false);
            particles225.gameObject.SetActive(false);
            particles270.gameObject.SetActive(false);
            particles315.gameObject.SetActive(false);
        }


        void Update ()
        {
            lastAngle = currentAngle;
            // eulerAngles.z lies in [0, 360), so the sector tests below cover every value.
            angle = trackedTransform.transform.rotation.eulerAngles.z;
            // Sector 0 wraps around 360, so 350 and 10 both land here. An angle of exactly 22.5 is
            // still sector 0 because each upper bound is inclusive.
            if (angle <= 22.5f || angle > 337.5)
             {
                currentAngle = 0;
                 // Work is skipped while the sector stays the same, so particlesPos is only
                 // realigned when the sector changes.
                 if (currentAngle != lastAngle)
                 {
                    spRenderer.sprite = sprite0;
                    SetParticlesInactive();
                    particles0.gameObject.SetActive(true);
                    // particlesPos is moved onto the anchor by copying both position and rotation,
                    // not by parenting.
                    particlesPos.position = particles0.position;
                    particlesPos.rotation = particles0.rotation;
                 }
             }
            else if (angle > 22.5f && angle <= 67.5)
             {
                // For example, 50 degrees satisfies 22.5 < 50 <= 67.5 and selects sector 45.
                currentAngle = 45;
                 if (currentAngle != lastAngle)
                 {
                 spRenderer.sprite = sprite45;
                 SetParticlesInactive();
                particles45.gameObject.SetActive(true);
                particlesPos.position = particles45.position;
                particlesPos.rotation = particles45.rotation;
                 }
             }
            else if (angle > 67.5 && angle <= 112.5)
             {
                // An angle of 100 falls in (67.5, 112.5] and maps to 90.
                currentAngle = 90;
                 if (currentAngle != lastAngle)
                 {
                    spRenderer.sprite = sprite90;
                    SetParticlesInactive();
                    particles90.gameObject.SetActive(true);
                    particlesPos.position = particles90.position;
                    particlesPos.rotation = particles90.rotation;
                 }
             }
            else if (angle > 112.5 && angle <= 157.5)
             {
                currentAngle = 135;
                 if (currentAngle != lastAngle)
                 {
                    spRenderer.sprite = sprite135;
                    SetParticlesInactive();
                    particles135.gameObject.SetActive(true);
                    particlesPos.position = particles135.position;
                    particlesPos.rotation = particles135.rotation;
                 }
             }
            else if (angle > 157.5 && angle <= 202.5)
             {
                currentAngle = 180;
                 if (currentAngle != lastAngle)
                 {
                     spRenderer.sprite = sprite180;
                    SetParticlesInactive();
                    particles180.gameObject.SetActive(true);
                    particlesPos.position = particles180.position;
                    particlesPos.rotation = particles180.rotation;
                 }
                 
             }
            else if (angle > 202.5 && angle <= 247.5)
             {
                currentAngle = 225;
                 if (currentAngle != lastAngle)
                 {
                     spRenderer.sprite = sprite225;
                    SetParticlesInactive();
                    particles225.gameObject.SetActive(true);
                    particlesPos.position = particles225.position;
                    particlesPos.rotation = particles225.rotation;
                 }
             }
            else if (angle > 247.5 && angle <= 292.5)
             {
                currentAngle = 270;
                 if (currentAngle != lastAngle)
                 {
                    spRenderer.sprite = sprite270;
                    SetParticlesInactive();
                    particles270.gameObject.SetActive(true);
                    particlesPos.position = particles270.position;
                    particlesPos.rotation = particles270.rotation;
                 }
             }
            else if (angle > 292.5 && angle <= 337.5)
             {
                // The last sector is (292.5, 337.5]; anything above 337.5 was already caught by
                // the first branch.
                currentAngle = 315;
                 if (currentAngle != lastAngle)
                 {
                    spRenderer.sprite = sprite315;
                    SetParticlesInactive();
                    particles315.gameObject.SetActive(true);
                    particlesPos.position = particles315.position;
                    particlesPos.rotation = particles315.rotation;
                 }
             }
        }
    }
