/*
 * Gives the complex explosion the custom small or large explosion sound, picked by smallExplosion,
 * and only when that clip is set.
 */
using UnityEngine;

public class CustomExplosionSound : MonoBehaviour 
{
	public ComplexExplosion complexExplosion;
	public bool smallExplosion;

	private void Start () 
	{
		if (smallExplosion)
		{
			if (CustomMusicLoader.smallExplosion != null)
			{
				complexExplosion.sound = CustomMusicLoader.smallExplosion;
			}
		}
		else
		{
			if (CustomMusicLoader.largeExplosion != null)
			{
				complexExplosion.sound = CustomMusicLoader.largeExplosion;
			}
		}
	}
}
