/*
 * Offers three methods that each play one quest sound effect, without looping: enemy appearance,
 * cut-in and result label.
 */
using UnityEngine;

public class QuestAnimSound : MonoBehaviour 
{
	public void playSeEnemy()
	{
		SoundManager.instance.playSe( SoundManager.SeType.GS_SE_QST_ENEMY_ADVENT, false );
	}
	
	public void playSeCutIn()
	{
		SoundManager.instance.playSe( SoundManager.SeType.QuestCutIn, false );
	}
	
	public void playSeResultLabel()
	{
		SoundManager.instance.playSe( SoundManager.SeType.RESULT_LABEL, false );
	}
}
