/*
 * Sets this source to the custom large explosion clip when present.
 */
using UnityEngine;

public class CustomExplosionSoundBoss : MonoBehaviour 
{
	public AudioSource source;

	private void Start () 
	{
		if (CustomMusicLoader.largeExplosion != null)
		{
			source.clip = CustomMusicLoader.largeExplosion;
		}
	}
}
