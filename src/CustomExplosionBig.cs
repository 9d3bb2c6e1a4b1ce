/*
 * Sets this source to the custom large explosion clip when present.
 */
using UnityEngine;

public class CustomExplosionBig : MonoBehaviour 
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
