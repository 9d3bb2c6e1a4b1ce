/*
 * Sets the random explosion's sound to the custom large explosion when present.
 */
using UnityEngine;

public class CustomExplosionSoundRandom : MonoBehaviour 
{
	public RandomExplosion rndExpl;

	private void Awake () 
	{
		if (CustomMusicLoader.largeExplosion != null)
		{
			rndExpl.sound = CustomMusicLoader.largeExplosion;
		}
	}
}
