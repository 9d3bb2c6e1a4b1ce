/*
 * Sets the whistle clip and the grenade contact's explosion sound from custom clips, each only
 * when set.
 */
using UnityEngine;

public class CustomGrenadeWhistle : MonoBehaviour 
{
	public AudioSource source;
	public GrenadeContact grenadeContact;

	private void Start () 
	{
		if (CustomMusicLoader.grenadeWhistle != null)
		{
			source.clip = CustomMusicLoader.grenadeWhistle;
		}
		if (CustomMusicLoader.largeExplosion != null)
		{
			grenadeContact.sound = CustomMusicLoader.largeExplosion;
		}
	}
}
