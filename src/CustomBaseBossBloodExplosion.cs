/*
 * Sets this source to the custom fourth blood explosion clip when present.
 */
using UnityEngine;

public class CustomBaseBossBloodExplosion : MonoBehaviour 
{
	public AudioSource source;

	private void Start () 
	{
		if (CustomMusicLoader.bloodExplosion4 != null)
		{
			source.clip = CustomMusicLoader.bloodExplosion4;
		}
	}
}
