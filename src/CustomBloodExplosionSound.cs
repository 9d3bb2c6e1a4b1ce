/*
 * Replaces the first three random blood explosion sounds with custom clips, each only when its own
 * clip is set.
 */
using UnityEngine;

public class CustomBloodExplosionSound : MonoBehaviour 
{
	public PlayRandomSound playRandomSound;

	/// <summary>
	/// soundsToPlay must hold at least three entries, or these index writes throw.
	/// </summary>
	private void Awake () 
	{
		if (CustomMusicLoader.bloodExplosion1 != null)
		{
			playRandomSound.soundsToPlay [0] = CustomMusicLoader.bloodExplosion1;
		}

		if (CustomMusicLoader.bloodExplosion2 != null)
		{
			playRandomSound.soundsToPlay [1] = CustomMusicLoader.bloodExplosion2;
		}

		if (CustomMusicLoader.bloodExplosion3 != null)
		{
			playRandomSound.soundsToPlay [2] = CustomMusicLoader.bloodExplosion3;
		}
	}
}
