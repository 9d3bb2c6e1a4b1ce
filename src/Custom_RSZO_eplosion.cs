/*
 * Sets the vertical rocket's explosion clip to the custom large explosion when present.
 */
using UnityEngine;

public class Custom_RSZO_eplosion : MonoBehaviour 
{
	public RSZO_Rocket_vertical rszo;

	private void Start () 
	{
		if (CustomMusicLoader.largeExplosion != null)
		{
			rszo.explosionClip = CustomMusicLoader.largeExplosion;
		}
	}
}
