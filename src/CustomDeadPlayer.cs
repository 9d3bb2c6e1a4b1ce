/*
 * Plays the custom player death clip immediately when set; otherwise starts nothing.
 */
using UnityEngine;

public class CustomDeadPlayer : MonoBehaviour 
{
	public AudioSource source;

	private void Start () 
	{
		if (CustomMusicLoader.playerDeath != null)
		{
			source.clip = CustomMusicLoader.playerDeath;
			source.Play ();
		}
	}
}
