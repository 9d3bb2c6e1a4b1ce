/*
 * Sets this source to the custom fanfares clip when present.
 */
using UnityEngine;

public class CustomFanfares : MonoBehaviour 
{
	public AudioSource source;

	private void Start () 
	{
		if (CustomMusicLoader.fanfares != null)
		{
			source.clip = CustomMusicLoader.fanfares;
		}
	}
}
