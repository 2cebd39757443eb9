using UnityEngine;

/// <summary>
/// RAIDバトル: アニメの間に鳴らすSE再生.
/// </summary>
public class RaidBattleAnimSound : MonoBehaviour {
	#region カード選択時のSE.
	public void playSeCardFirst() {
		SoundManager.instance.playSe(SoundManager.SeType.BossCardFirst);
	}
	public void playSeCardSecond() {
		SoundManager.instance.playSe(SoundManager.SeType.BossCardSecond);
	}
	public void playSeCardThird() {
		SoundManager.instance.playSe(SoundManager.SeType.BossCardThird);
	}
	#endregion


	#region ダメージ判定時のSE.
	public void playSeSkill() {
		SoundManager.instance.playSe(SoundManager.SeType.BATTLE_DAMAGE_ALLY);
	}
	public void playSeParamUp() {
		SoundManager.instance.playSe(SoundManager.SeType.BATTLE_PARAM_UP);
	}
	public void playSeDamage() {
		SoundManager.instance.playSe(SoundManager.SeType.BATTLE_DAMAGE_ENEMY);
	}
	public void playSeMember() {
		SoundManager.instance.playSe(SoundManager.SeType.BATTLE_DAMAGE_MEMBER);
	}
	#endregion


	#region 勝敗時のジングル.
	public void playJingleWin() {
		SoundManager.instance.playJingle(SoundManager.SeType.JNG_QUEST_WIN);
	}

	public void playJingleLose() {
		SoundManager.instance.playJingle(SoundManager.SeType.JNG_QUEST_GAMEOVER);
	}
	#endregion


	#region RAID ボスカード演出のSE.
	/// <summary>カード出現時に再生.</summary>
	public void playSeBossCardIn() {
		SoundManager.instance.playSe(SoundManager.SeType.BossCardFirst);
	}
	/// <summary>カードスライド時に再生.</summary>
	public void playSeBossCardSlide() {
		SoundManager.instance.playSe(SoundManager.SeType.BATTLE_CARD_BOSS_SLIDE);
	}
	#endregion


	/// <summary>キャラカード選択時に呼ぶ.</summary>
	public void playSeFirstSelect() {
		SoundManager.instance.playSe(SoundManager.SeType.BATTLE_CHARA_SELECT);
	}
	

	/// <summary>クリティカル時にバイブを鳴らす.</summary>
	public void playSeCritical() {
#if UNITY_IPHONE
		Handheld.Vibrate();
#endif
	}
}
