/*
 * Sets the barrel's hit clip to the custom one when it is set.
 */
using UnityEngine;

public class CustomBarrel : MonoBehaviour 
{
	public AudioSource source;

	private void Awake () 
	{
		if (CustomMusicLoader.barrelHit != null)
		{
			source.clip = CustomMusicLoader.barrelHit;
		}
	}
}
