/*
 * Sets this source to the custom glass break clip when present.
 */
using UnityEngine;

public class CustomGlassDestroy : MonoBehaviour 
{
	public AudioSource source;

	private void Awake () 
	{
		if (CustomMusicLoader.glassBreak != null)
		{
			source.clip = CustomMusicLoader.glassBreak;
		}
	}
}
