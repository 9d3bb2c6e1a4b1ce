/*
 * Animates the main camera's orthographic size between 6.75 and 10.125. Change picks the
 * direction, and Update steps the size until it reaches the limit. The playerKiller object is
 * hidden as growing starts and shown again once shrinking ends.
 */
using UnityEngine;

public class ChangeScreenSize : MonoBehaviour {

    public GameObject playerKiller;
    public SpriteRenderer spRenderer;

    public float maxTime;
    private float currentTime;
    private float currentSize;

    private float speed;

    public bool changing;
    public bool bigSizeIsActive;

    private bool smaller;
    private bool bigger;

    public PixelCamera pixelCamera;

    // Use this for initialization
    void Start () {

    }

    public void Change(bool _smaller)
    {
        changing = true;

        if (_smaller)
        {
            bigSizeIsActive = false;

            // 3.375 is the gap between the two sizes, 10.125 - 6.75.
            speed = (-3.375f / maxTime);
            smaller = true;
            bigger = false;
        }
        else
        {
            bigSizeIsActive = true;

            playerKiller.SetActive(false);

            speed = (3.375f / maxTime);
            smaller = false;
            bigger = true;
        }
    }
	
	// Update is called once per frame
	void Update () {

        if(changing)
        {
            // currentTime accumulates speed * deltaTime and the size adds currentTime * speed, so
            // the size moves by speed² per second. A change therefore takes maxTime² / 3.375
            // seconds, about 0.3 s for maxTime 1.
            currentTime += speed * Time.deltaTime;

            if (bigger)
            {
                currentSize = 6.75f + currentTime * speed;

                if (currentSize >= 10.125f)
                {
                    currentSize = 10.125f;
                    // Reset at the limit so the next change starts from zero.
                    currentTime = 0;
                    changing = false;
                }

                
                Camera.main.orthographicSize = currentSize;
            }

            if (smaller)
            {
                currentSize = 10.125f - currentTime * speed;

               

                if (currentSize <= 6.75f)
                {
                    currentSize = 6.75f;
                    playerKiller.SetActive(true);
                    currentTime = 0;
                    changing = false;
                }

                Camera.main.orthographicSize = currentSize;
            }
        }
	}
}
