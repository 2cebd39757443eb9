/*
 * Shows and records status effects for both sides of a raid battle. Each entry coroutine looks up
 * the kind's BuffData and plays a character motion and a sound. It then spawns an effect prefab,
 * waits for it to finish, destroys it, and updates one of the two BadStatusInfo holders. In
 * addStatus and playEffectAnim, isPlayer names the acting side, so the opposite side is affected.
 * In the protect and recovery methods, isPlayer names the affected side.
 */
using System.Collections;
using static NwSkillConfig;
using UnityEngine;

public class RaidBtlBadStatusManager : MonoBehaviour
{

	public Camera camara3d;
	public RaidBattleManager raid_battle_manager;

	public BadStatusInfo player_bad_status;  //!< プレイヤーのバッドステータスの管理
	public BadStatusInfo enemy_bad_status;   //!< エネミーのバッドステータスの管理

	/// <summary>
	/// Indexed by the numeric value of BufStatusKind in getBuffData, so a kind whose value reaches
	/// past the array's length throws.
	/// </summary>
	public BuffData[] buffDatas;

	/// <summary>
	/// Read by GetEffectPosition: indices 0 and 1 are the Under points, 2 and 3 the Center points,
	/// each pair ordered player then enemy.
	/// </summary>
	public Vector2[] effect_target_pos;
	
	public GameObject cure_effect;
	
	public enum EffectPos{
		Center,	// 中央
		Under	// 下
	}

	[System.Serializable]
	public class BuffData
	{
		public GameObject addBuffAnim;
		public EffectPos addBuffPosition;
		public ParticleSystem enchantCardAnim;

		public GameObject playerShieldAnim;
		public GameObject enemyShieldAnim;
		public GameObject effectAnim;
		public EffectPos effectPosition;
		public SoundManager.SeType seType;
		public AnimationClip charaAnimation;
	}

	public void init()
	{
		player_bad_status.init();
		enemy_bad_status.init();
	}

	/// <summary>
	/// After a 0.2s delay, plays the blocked-shield path if buffKind is in protectKinds, otherwise
	/// applies the status. Both are started, not awaited, so this coroutine ends before the
	/// animation does.
	/// </summary>
	public IEnumerator addStatus(BufStatusKind buffKind, BufStatusKind[] protectKinds, bool isPlayer)
	{
		yield return new WaitForSeconds(0.2f);
		var buffData = getBuffData(buffKind);

		if(!bufRegistChk(buffKind, protectKinds))
		{
			StartCoroutine(playAddAnimation(buffKind, isPlayer));
		}
		else
		{
			StartCoroutine(playRegistBuf(buffData, isPlayer));
		}
	}

	/// <summary>
	/// Linear search; a null or empty protectKinds blocks nothing.
	/// </summary>
	private bool bufRegistChk(BufStatusKind buffKind, BufStatusKind[] protectKinds)
	{
		if(protectKinds != null)
		{
			for(int i=0; i<protectKinds.Length; ++i)
			{
				if(protectKinds[i] == buffKind)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// The status is recorded on the receiving side before its effect plays. The position uses
	/// !isPlayer so the effect appears on the receiver.
	/// </summary>
	private IEnumerator playAddAnimation(BufStatusKind buffKind, bool isPlayer)
	{
		var buffData = getBuffData(buffKind);

		if(isPlayer)
		{
			// エネミーの種族無し攻撃モーション
			StartCoroutine(raid_battle_manager.playEnemyAnim(buffData.charaAnimation));

			// バッドステータスの追加
			enemy_bad_status.addBadStatus(buffKind);
		}
		else
		{
			// プレイヤーの種族無し攻撃モーション
			raid_battle_manager.playPlayerAnim(buffData.charaAnimation);

			// バッドステータスの追加
			player_bad_status.addBadStatus(buffKind);
		}

		// SEの設定
		SoundManager.instance.playSe(buffData.seType, false);
		var pos = (Vector3)GetEffectPosition(buffData.addBuffPosition, !isPlayer);
		var ps = buffData.addBuffAnim.GetComponent<ParticleSystem>();
		var logic = buffData.addBuffAnim.GetComponent<AnimSceneLogic>();
		// A prefab with neither component plays nothing, and the coroutine ends at once.
		if(ps != null)
		{
			yield return StartCoroutine(playParticleAnimation(ps, pos));
		}
		else if(logic != null)
		{
			yield return StartCoroutine(playLogicAnimation(logic, pos));
		}
	}

	/// <summary>
	/// Plays a fresh copy and polls once per frame until the particle system stops, then destroys
	/// the copy.
	/// </summary>
	private IEnumerator playParticleAnimation(ParticleSystem baseEffect, Vector3 pos)
	{
		var buffAnim = Instantiate(baseEffect) as ParticleSystem;
		buffAnim.transform.position = pos;

		// アニメーションの表示
		buffAnim.Play();
		while (buffAnim.isPlaying)
		{
			yield return 0;
		}
		Destroy(buffAnim.gameObject);
	}

	private IEnumerator playLogicAnimation(AnimSceneLogic baseLogic, Vector3 pos)
	{
		var logic = Instantiate(baseLogic) as AnimSceneLogic;
		logic.transform.position = pos;

		// アニメーションの表示
		var isFinished = false;
		// Completion comes from the AnimSceneLogic callback setting the captured flag, which the
		// loop below polls.
		logic.setCallback(new AnimCallBack(() => isFinished = true));
		logic.startAnimations();

		while (!isFinished)
		{
			yield return 0;
		}
		Destroy(logic.gameObject);
	}

	/// <summary>
	/// Only FIRE, WATER and AIR map to an effect; any other kind shows nothing.
	/// </summary>
	public void playElementEffectAnim(ElementDmgKind kind, bool isPlayer)
	{
		switch(kind)
		{
			case ElementDmgKind.FIRE:
			{
				StartCoroutine(playEffectAnim(BufStatusKind.FIRE_ELEMENT, isPlayer));
				break;
			}
			case ElementDmgKind.WATER:
			{
				StartCoroutine(playEffectAnim(BufStatusKind.WATER_ELEMENT, isPlayer));
				break;
			}
			case ElementDmgKind.AIR:
			{
				StartCoroutine(playEffectAnim(BufStatusKind.WIND_ELEMENT, isPlayer));
				break;
			}
		}
	}

	/// <summary>
	/// Same flow as playAddAnimation but uses effectAnim and effectPosition and records no status.
	/// </summary>
	public IEnumerator playEffectAnim(BufStatusKind buffKind, bool isPlayer)
	{
		yield return new WaitForSeconds(0.2f);
		var buffData = getBuffData(buffKind);

		if(isPlayer)
		{
			// エネミーの種族無し攻撃モーション
			StartCoroutine(raid_battle_manager.playEnemyAnim(buffData.charaAnimation));
		}
		else
		{
			// プレイヤーの種族無し攻撃モーション
			raid_battle_manager.playPlayerAnim(buffData.charaAnimation);
		}

		// SEの設定
		SoundManager.instance.playSe(buffData.seType, false);
		var pos = (Vector3)GetEffectPosition(buffData.effectPosition, !isPlayer);
		var ps = buffData.effectAnim.GetComponent<ParticleSystem>();
		var logic = buffData.effectAnim.GetComponent<AnimSceneLogic>();
		if(ps != null)
		{
			yield return StartCoroutine(playParticleAnimation(ps, pos));
		}
		else if(logic != null)
		{
			yield return StartCoroutine(playLogicAnimation(logic, pos));
		}
	}

	private IEnumerator playRegistBuf(BuffData buffData, bool isPlayer)
	{
		// The shield belongs to the side that blocked: isPlayer true means the enemy was targeted,
		// so enemyShieldAnim is used.
		var baseShield = isPlayer ? buffData.enemyShieldAnim : buffData.playerShieldAnim;
		var shield = Instantiate(baseShield) as GameObject;
		SoundManager.instance.playSe(SoundManager.SeType.BATTLE_STATUS_BLOCKED, false);
		while(shield.animation.isPlaying)
		{
			yield return 0;
		}
		Destroy(shield);
	}
	
	/// <summary>
	/// The side gaining protection is isPlayer itself. enemyShieldAnim is used for both sides, and
	/// the status is recorded only after the shield animation ends.
	/// </summary>
	public IEnumerator addProtectStatus(BufStatusKind buffKind, bool isPlayer)
	{
		var buffData = getBuffData(buffKind);
		var shield = Instantiate(buffData.enemyShieldAnim) as GameObject;
		shield.transform.position = (Vector3)GetEffectPosition(EffectPos.Center, isPlayer);
		SoundManager.instance.playSe(SoundManager.SeType.BATTLE_STATUS_BLOCKED, false);
		while(shield.animation.isPlaying)
		{
			yield return 0;
		}
		Destroy(shield);

		if(isPlayer)
		{
			// 防御ステータスの追加
			player_bad_status.addDefStatus(buffKind);
		}
		else
		{
			// 防御ステータスの追加
			enemy_bad_status.addDefStatus(buffKind);
		}
	}
	
	/// <summary>
	/// Removes the protection immediately, with no effect.
	/// </summary>
	public void delProtectStatus( BufStatusKind buf ,bool isPlayer )
	{
		if(isPlayer)
		{
			player_bad_status.delDefStatus( buf );
		}
		else
		{
			enemy_bad_status.delDefStatus( buf );
		}
	}
	
	/// <summary>
	/// The cure effect is awaited before the bad status is removed, so the status stays active
	/// during the animation.
	/// </summary>
	public IEnumerator recoveryStatus( BufStatusKind buf ,bool isPlayer )
	{
		if(isPlayer)
		{
			raid_battle_manager.playPlayerAnim(raid_battle_manager.recovery_chara_anim);
			// A negative half height places the effect below the sprite's origin; for example,
			// height 200 gives local y −100.
			yield return StartCoroutine(_playRecoveryEffect(raid_battle_manager.player_sprite.transform, raid_battle_manager.player_sprite.height * (-0.5f)));

			player_bad_status.delBadStatus( buf );
		}
		else
		{
			
			StartCoroutine(raid_battle_manager.playEnemyAnim(raid_battle_manager.recovery_chara_anim));
			
			yield return StartCoroutine(_playRecoveryEffect(raid_battle_manager.enemy_sprite.transform, raid_battle_manager.enemy_sprite.height * (-0.5f)));

			enemy_bad_status.delBadStatus( buf );
		}
	}

	private IEnumerator _playRecoveryEffect(Transform parentTransform, float diffHeight)
	{
		GameObject obj = Instantiate(cure_effect) as GameObject;
		obj.transform.parent = parentTransform;

		Vector3 diffPos = camara3d.transform.position - parentTransform.position;

		// Shifts the effect a tenth of the way toward the camera in x and z; a camera 10 units
		// away in z gives a z offset of 1.
		obj.transform.localPosition = new Vector3(diffPos.x * 0.1f, diffHeight, diffPos.z * 0.1f);
		
		// 再生する
		var anim = obj.GetComponent<AnimSceneLogic>();
		var flg = false;
		anim.setCallback(new AnimCallBack(() => flg = true));
		anim.startAnimations();
		SoundManager.instance.playSe(SoundManager.SeType.BATTLE_HEAL, false);
		while(!flg)
		{
			yield return 0;
		}
		Destroy(obj);
	}
	
	/// <summary>
	/// Removes the status at once, without motion, effect or sound.
	/// </summary>
	public void autoRecoveryStatus( BufStatusKind buf ,bool isPlayer )
	{
		if(isPlayer)
		{
			player_bad_status.delBadStatus( buf );
		}
		else
		{
			enemy_bad_status.delBadStatus( buf );
		}
	}

	public BuffData getBuffData(BufStatusKind buffKind)
	{
		return buffDatas[(int)buffKind];
	}

	/// <summary>
	/// Here isPlayer names the side where the effect appears; the add and effect paths pass
	/// !isPlayer. An unmatched posIdx falls back to index 0.
	/// </summary>
	public Vector2 GetEffectPosition(EffectPos posIdx, bool isPlayer)
	{
		var arrayIdx = 0;
		switch(posIdx)
		{
			case EffectPos.Center:
				arrayIdx = isPlayer ? 2 : 3;
				break;
			case EffectPos.Under:
				arrayIdx = isPlayer ? 0 : 1;
				break;
		}
		return effect_target_pos[arrayIdx];
	}
}
