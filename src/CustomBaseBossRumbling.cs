/*
 * Sets this source to the custom base boss rumbling clip when present.
 */
using UnityEngine;

public class CustomBaseBossRumbling : MonoBehaviour 
{
	public AudioSource source;

	private void Start () 
	{
		if (CustomMusicLoader.baseBossRumbling != null)
		{
			source.clip = CustomMusicLoader.baseBossRumbling;
		}
	}
}
