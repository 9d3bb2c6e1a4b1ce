/*
 * Overrides the tank boss's alert, blaster, grenade, sky laser and rocket sounds, each replaced
 * only when its own custom clip is set, so any missing clip keeps the tank's assigned default.
 */
using UnityEngine;

public class CustomBoss1Sounds: MonoBehaviour 
{
	public AI_BOSS_TANK tank;

	private void Start () 
	{
		if (CustomMusicLoader.boss1Alert != null)
		{
			tank.soundSkyLaserAlert = CustomMusicLoader.boss1Alert;
		}

		if (CustomMusicLoader.boss1Blaster != null)
		{
			tank.soundBlaster = CustomMusicLoader.boss1Blaster;
		}

		if (CustomMusicLoader.boss1Grenade!= null)
		{
			tank.soundGrenade = CustomMusicLoader.boss1Grenade;
		}

		if (CustomMusicLoader.boss1LaserSky != null)
		{
			tank.soundSkyLaser = CustomMusicLoader.boss1LaserSky;
		}

		if (CustomMusicLoader.boss1Rocket != null)
		{
			tank.soundRocket = CustomMusicLoader.boss1Rocket;
		}
	}
}
