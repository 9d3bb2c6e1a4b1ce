/*
 * Sets this source to the custom heavy step clip when present.
 */
using UnityEngine;

public class CustomHeavyStep : MonoBehaviour 
{
	public AudioSource source;

	private void Start () 
	{
		if (CustomMusicLoader.heavyStep != null)
		{
			source.clip = CustomMusicLoader.heavyStep;
		}
	}
}
