/*
 * Spins three wheel transforms about their z axis at spinningSpeed degrees per second while
 * isSpinning is set. Other calls stop the wheels or run them forward or backward at the original
 * speed.
 */
using UnityEngine;


public class Boss_1_box_Anim : MonoBehaviour
    {
        public Transform wheel1;
        public Transform wheel2;
        public Transform wheel3;
        public bool isSpinning;
        public float spinningSpeed;
        float spinningSpeedMax;
        
        void Start()
        {
            // Captures the inspector speed as the reference for SetSpinning; calls made before
            // Start scale a value of zero.
            spinningSpeedMax = spinningSpeed;
        }
        
        public void StopSpinning ()
        {
            // isSpinning stays true, so Update keeps rotating the wheels by zero.
            spinningSpeed = 0;
        }

        public void SetSpinning (float _sign)
        {
            // A sign of -1 reverses the wheels at full speed, and 1 restores the original
            // direction.
            spinningSpeed = spinningSpeedMax * _sign;
        }

    
        void Update () {

            if (isSpinning)
            {
                wheel1.Rotate (0,0,spinningSpeed * Time.deltaTime);
                wheel2.Rotate (0,0, spinningSpeed * Time.deltaTime);
                wheel3.Rotate (0,0, spinningSpeed * Time.deltaTime);
            }
        }
    }
