/*
 * Cycles a laser between an idle wait and a firing phase, one step per frame. In the firing phase
 * both hole animators open, the laser object switches on after a warm-up, and the phase ends with
 * the laser off and the holes closed. If visibilityRuledByParent is false, the component sleeps
 * until first seen and destroys its object once it leaves the view; otherwise it runs from Start
 * and ignores visibility.
 */
using UnityEngine;

public class ShaftOrdinaryLaser : MonoBehaviour
{
	public GameObject laser;
	public Animator holeLeft;
	public Animator holeRight;

	public float timeActiveMax;
	public float timePassiveMax;
	public float timePassiveCurrent;
	public float warmingTimeMax;

	private float timeActiveCurrent;
	private float warmingTimeCurrent;
	private bool passivePhase;
	private bool fireAfterTime;

	public bool visibilityRuledByParent;
	public float timePassiveMaxNormal, timePassiveMaxEasy;

	void Start()
	{
		SetDifficulty();
		passivePhase = true;
		if (!visibilityRuledByParent)
		{
			enabled = false;
		}
	}

	/// <summary>
	/// Difficulty 0 or 1 takes the idle-wait length from the matching preset field; any other value
	/// keeps the Inspector value of timeActiveMax.
	/// </summary>
	private void SetDifficulty()
	{
		switch (Manager.difficulty)
		{
			case 0:
				timeActiveMax = timePassiveMaxEasy;
				break;
			case 1:
				timeActiveMax = timePassiveMaxNormal;
				break;
		}
	}

	private void OnBecameVisible()
	{
		if (!visibilityRuledByParent)
		{
			enabled = true;
		}
	}

	private void OnBecameInvisible()
	{
		if (!visibilityRuledByParent)
		{
			Destroy(gameObject);
		}
	}

	public void Fire()
	{
		holeLeft.SetTrigger("Fire");
		holeRight.SetTrigger("Fire");
		fireAfterTime = true;
	}

	public void FireLaser()
	{
		laser.SetActive(true);
	}

	private void StopFire()
	{
		laser.SetActive(false);
		holeLeft.SetTrigger("Close");
		holeRight.SetTrigger("Close");
		fireAfterTime = false;
		warmingTimeCurrent = 0;	
	}

	private void Update()
	{
		if (passivePhase)
		{
			timeActiveCurrent += Time.deltaTime;
			if (timeActiveCurrent >= timeActiveMax)
			{
				timeActiveCurrent = 0;
				Fire();
				passivePhase = false;
			}
		}
		else
		{
			if (fireAfterTime)
			{
				warmingTimeCurrent += Time.deltaTime;
				if (warmingTimeCurrent >= warmingTimeMax)
				{
					warmingTimeCurrent = 0;
					fireAfterTime = false;
					FireLaser();
				}
			}
			// This counts the whole firing phase, warm-up included, so the beam shows for
			// timePassiveMax minus warmingTimeMax; e.g. 3 and 1 give about 2 seconds. This check
			// runs after the warm-up check, so if both expire in the same frame the laser is
			// switched on and off together.
			timePassiveCurrent += Time.deltaTime;
			if (timePassiveCurrent >= timePassiveMax)
			{
				timePassiveCurrent = 0;
				StopFire();
				passivePhase = true;
			}
		}
	}
}
