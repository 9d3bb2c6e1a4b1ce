/*
 * Sets the boxes explosion's clip to the custom large explosion when present.
 */
using UnityEngine;

public class CustomBoxesExplosion : MonoBehaviour 
{
	public BoxesExplosion rndExpl;

	private void Awake () 
	{
		if (CustomMusicLoader.largeExplosion != null)
		{
			rndExpl.audioClip = CustomMusicLoader.largeExplosion;
		}
	}
}
