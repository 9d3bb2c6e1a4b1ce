/*
 * Runs a sweep shared through static fields. After a random pause between minDelay and maxDelay,
 * currentPos is set to the world x of the screen's right edge and moves left at speed until it
 * passes the left edge, when activeNow turns false again. Every active instance moves the same
 * static currentPos, so two instances move it twice as fast.
 */
using UnityEngine;

public class SparkeSpawner : MonoBehaviour
{
	public float minDelay, maxDelay;
	private float maxDelayCurrent;
	private float delayCurrent;
	public static bool activeNow;

	public float speed;

	public static float currentPos;
	private Vector2 tempPos;

	void Start()
	{
		maxDelayCurrent = Random.Range(minDelay, maxDelay);
	}

	private void GetRightScreenPos()
	{
		// Screen point (pixelWidth, 0) is the bottom-right corner; only its x is kept.
		tempPos = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth,0,0));
		currentPos = tempPos.x;
    }

	private void Move()
	{
		currentPos -= speed * Time.deltaTime;
		tempPos = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
		if (currentPos < tempPos.x)
		{
			activeNow = false;
		}
	}

	void Update()
	{
		if (activeNow)
		{
			Move();
		}
        else
        {
			delayCurrent += Time.deltaTime;
			if (delayCurrent >= maxDelayCurrent)
			{
				activeNow = true;
				delayCurrent = 0;
				maxDelayCurrent = Random.Range(minDelay, maxDelay);
				activeNow = true;
				GetRightScreenPos();
			}

		}
	}

}
