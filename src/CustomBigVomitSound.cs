/*
 * Sets this source to the custom big vomit clip when present.
 */
using UnityEngine;

public class CustomBigVomitSound : MonoBehaviour 
{
	public AudioSource source;

	private void Start () 
	{
		if (CustomMusicLoader.bigVomit != null)
		{
			source.clip = CustomMusicLoader.bigVomit;
		}
	}
}
