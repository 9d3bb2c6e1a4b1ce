/*
 * Drives one laser strip through four stages: it fades in, holds still for a warm-up, slides along
 * x until it reaches a cutoff, then fades out and destroys itself. Update runs the stages each
 * frame in order: the fade-in, then the warm-up timer, which returns early so nothing below it
 * runs, then either the fade-out or the movement. The collider is switched on only when the
 * fade-in completes. Leaving every camera's view also destroys the object.
 */
using UnityEngine;


public class BaseMidBossLaser : MonoBehaviour
    {
        public SpriteRenderer spRenderer;
        public float speed;
        public float startTimeMax;
        public float fadingTimeMax;
        public float destroyAfterX;
        float startTimeCurrent;
        float fadingTimeCurrent;
        Vector2 pos;
        bool fading;
        bool starting;
        bool ending;
        public Collider2D coll;

        public float speedNormal;
        public float speedEasy;
        /// <summary>
        /// When set, the inspector speed, or one assigned by a spawner before Start runs, is kept
        /// instead of being replaced by speedEasy or speedNormal.
        /// </summary>
        public bool doNotUseDifficultySettings;


        void Start ()
        {
            if (!doNotUseDifficultySettings)
                SetDifficulty();
            spRenderer.material.color = new Color(1,1,1,0);
            fading = true;
            starting = true;
        }

        void SetDifficulty ()
        {
            // Difficulty 0 picks speedEasy and 1 picks speedNormal; any other value keeps the
            // current speed.
            switch (Manager.difficulty){
                case 0:
                    speed = speedEasy;
                    break;
                case 1:
                    speed = speedNormal;
                    break;
            }
        }

        void OnBecameInvisible ()
        {
            Destroy (gameObject);
        }

         void Update () {

            // Crossing the cutoff pins x to destroyAfterX and restarts the shared fade timer, so
            // the fade-out below counts from zero.
            if (transform.position.x >= destroyAfterX && !ending)
            {
                fadingTimeCurrent = 0;
                ending = true;

                pos = transform.position;
                pos.x = destroyAfterX;
                transform.position = pos;
            }

            if (fading)
            {
                fadingTimeCurrent += Time.deltaTime;

                if (fadingTimeCurrent >= fadingTimeMax)
                {
                    fading = false;
                    spRenderer.material.color = new Color(1,1,1,1);
                    coll.enabled = true;
                }
                else
                {
                    // Alpha rises linearly; with fadingTimeMax 0.5, alpha is 0.5 after 0.25 s.
                    spRenderer.material.color = new Color(1,1,1, fadingTimeCurrent / fadingTimeMax);
                }
            }
            
            if (starting)
            {
                startTimeCurrent += Time.deltaTime;
                if (startTimeCurrent >= startTimeMax)
                {
                    starting = false;
                }
                else
                {
                    return;
                }
            }
            
            if (ending)
            {
                fadingTimeCurrent += Time.deltaTime;

                if (fadingTimeCurrent >= fadingTimeMax)
                {
                    spRenderer.material.color = new Color(1,1,1,0);
                    Destroy (gameObject);
                }
                else
                {
                    // Alpha falls linearly back to zero; with fadingTimeMax 0.5, alpha is 0.8 at
                    // 0.1 s into the fade-out.
                    spRenderer.material.color = new Color(1,1,1, (fadingTimeMax -fadingTimeCurrent) / fadingTimeMax);
                }
                
            }
            else
            {
                pos = transform.position;
                // Moves toward smaller x when speed is positive, scaled by frame time.
                pos.x -= speed * Time.deltaTime;
                transform.position = pos;
            }
            
        }
    }
