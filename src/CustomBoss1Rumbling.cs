/*
 * Sets this source to the custom first boss rumbling clip when present.
 */
using UnityEngine;

public class CustomBoss1Rumbling : MonoBehaviour 
{
	public AudioSource source;

	private void Start () 
	{
		if (CustomMusicLoader.boss1Rumbling != null)
		{
			source.clip = CustomMusicLoader.boss1Rumbling;
		}
	}
}
