/*
 * Sets this source to the custom boss track when it is set.
 */
using UnityEngine;

public class CustomBossTrack : MonoBehaviour 
{
	public AudioSource source;

	private void Start () 
	{
		if (CustomMusicLoader.boss1Track != null)
		{
			source.clip = CustomMusicLoader.boss1Track;
		}
	}
}
