/*
 * Each public method takes no arguments and plays one fixed SoundManager sound effect, one for
 * each moment of the composition animation named in its comment.
 */
using UnityEngine;

public class CompositionAnimSound : MonoBehaviour {
	
	//アニメ合成 挿す
	public void playSeInsert() {
		SoundManager.instance.playSe( SoundManager.SeType.SE0030 );
	}
	
	//アニメ合成 混ぜる
	public void playSeShake() {
		SoundManager.instance.playSe( SoundManager.SeType.SE0031 );
	}
	
	//アニメ合成 メダルが開く
	public void playSeSteam() {
		SoundManager.instance.playSe( SoundManager.SeType.SE0032 );
	}
	
	//アニメ合成 光る 強化終了
	public void playSeFlush() {
		SoundManager.instance.playSe( SoundManager.SeType.SE0033 );
	}
	
	//アニメ合成 吹き出す
	public void playSeBlow() {
		SoundManager.instance.playSe( SoundManager.SeType.SE0034 );
	}
	
	//アニメ合成 終わる
	public void playSeFinish() {
		SoundManager.instance.playSe( SoundManager.SeType.SE0007 );
	}
	
	//アニメ合成 カード
	public void playSeCard() {
		SoundManager.instance.playSe( SoundManager.SeType.SE0038 );
	}
}
