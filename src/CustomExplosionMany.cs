/*
 * Sets this source to the custom large explosion clip when one is present.
 */
using UnityEngine;

public class CustomExplosionMany : MonoBehaviour 
{
	public AudioSource source;
	public SoundOfManyExplosions tttt;
	private void Start () 
	{
		if (CustomMusicLoader.largeExplosion != null)
		{
			source.clip = CustomMusicLoader.largeExplosion;
		}
	}
}
