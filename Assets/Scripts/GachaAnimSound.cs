/*
 * Offers three parameterless methods, each playing one gacha animation sound effect through
 * SoundManager.
 */
using UnityEngine;

public class GachaAnimSound : MonoBehaviour
{
	public void playSeOpen()
	{
		SoundManager.instance.playSe( SoundManager.SeType.ANIME_GACHA_OPEN );
	}

	public void playSeFall()
	{
		SoundManager.instance.playSe( SoundManager.SeType.ANIME_GACHA_BALL_FALL );
	}

	public void playSeFlash()
	{
		SoundManager.instance.playSe( SoundManager.SeType.ANIME_GACHA_FLASH );
	}
}
