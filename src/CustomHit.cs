/*
 * Sets this source to the custom hit clip when present.
 */
using UnityEngine;

public class CustomHit : MonoBehaviour 
{
	public AudioSource source;

	private void Start () 
	{
		if (CustomMusicLoader.hit != null)
		{
			source.clip = CustomMusicLoader.hit;
		}
	}
}
