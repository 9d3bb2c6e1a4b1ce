/*
 * Sets this source to the custom base boss tail strike clip when present.
 */
using UnityEngine;

public class CustomBaseBossTailStrike : MonoBehaviour 
{
	public AudioSource source;

	private void Start () 
	{
		if (CustomMusicLoader.baseBossTailStrike != null)
		{
			source.clip = CustomMusicLoader.baseBossTailStrike;
		}
	}
}
