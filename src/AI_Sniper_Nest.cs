/*
 * Alternates a hideout sniper between active phases, when it is out and shooting, and passive
 * phases, when it is hidden. Two timers drive the phases and run only while aggro and unpaused.
 * Start passes difficulty-based shooting values and the nest's own sorting order into the sniper
 * before the first phase begins.
 */
using UnityEngine;
public class AI_Sniper_Nest : MonoBehaviour
{
	public float shootingDelayMaxHard;
	public float shootingDelayMaxNormal;
	public float shootingDelayEasy;

	public float startShootingDelayEasy;
	public float startShootingDelayNormal;
	public float startShootingDelayHard;

	public float activeTimeMax;
	public float passiveTimeMax;
	private float activeTimeCurrent;
	private float passiveTimeCurrent;
	private float shootingDelayMax;
	private float startShootingDelay;

	public bool active;
	public AI_Sniper_In_Hideout sniper;
	public AI_basic ai_basic;

	// Start is called before the first frame update
	void Start() {
		SetDifficulty();

		sniper.nestOrderInLayer = GetComponent<SpriteRenderer>().sortingOrder;
		sniper.shootingDelayMax = this.shootingDelayMax;
		// Overwrites the sniper's own timer setup with this nest's difficulty values.
		sniper.shootingDelayCurrent = shootingDelayMax * startShootingDelay;
		if (!active)
		{
			sniper.SetInvisible();
			// Pre-fills the passive timer: passiveTimeMax 4 and start 0.5 make the first roll-out
			// come after 2 s.
			passiveTimeCurrent = passiveTimeMax * startShootingDelay;

		}
		else {
			sniper.SetCanShoot(true);
		}
	}

	private void SetDifficulty()
	{
		switch (Manager.difficulty)
		{
			case 0:
				startShootingDelay = startShootingDelayEasy;
				shootingDelayMax = shootingDelayEasy;
				// Each difficulty adds one to activeTimeMax, so an inspector value of 3 gives an
				// active phase of just over 4 s.
				this.activeTimeMax++;
				break;

			case 1:
				startShootingDelay = startShootingDelayNormal;
				shootingDelayMax = shootingDelayMaxNormal;
				this.activeTimeMax++;
				break;

			case 2:
				startShootingDelay = startShootingDelayHard;
				shootingDelayMax = shootingDelayMaxHard;
				this.activeTimeMax++;
				break;
		}
	}

	// Update is called once per frame
	void Update() {
		if (Manager.GetPauseState()) { return; }
		if (!ai_basic.aggred) { return; }
		if (active)
		{
			activeTimeCurrent += Time.deltaTime;
			if (activeTimeCurrent > activeTimeMax)
			{
				activeTimeCurrent = 0;
				active = false;
				sniper.SetInvisible();
			}
		}
		else
		{
			passiveTimeCurrent += Time.deltaTime;
			if (passiveTimeCurrent > passiveTimeMax)
			{
				passiveTimeCurrent = 0;
				active = true;
				sniper.SetVisible();
			}
		}
	}
}
