/*
 * Gives the jumping bullet the custom clip when one is set; otherwise its assigned clip stays.
 */
using UnityEngine;

public class CustomBoss2JumpingBullet : MonoBehaviour 
{
	public BossShaftJumpingBullet jumping;

	private void Start()
	{
		if (CustomMusicLoader.bossShaftJumpingBullet != null)
		{
			jumping.audioClip = CustomMusicLoader.bossShaftJumpingBullet;
		}
	}
}
