/*
 * Plays the custom wall explosion clip immediately when set, else leaves the source unchanged.
 */
using UnityEngine;

public class CustomExplosionOne : MonoBehaviour 
{
	public AudioSource source;

	private void Start () 
	{
		if (CustomMusicLoader.weaponOnWallExplosion != null)
		{
			source.clip = CustomMusicLoader.weaponOnWallExplosion;
			source.Play ();
		}
	}
}
