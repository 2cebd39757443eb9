/*
 * Plays a quest battle cut-scene and calls back when it ends. Both public entry points store the
 * callback and quest values, pick the card slot layout for the weapon count and start loading
 * enemy and weapon textures; the friend variant also loads the helper's avatar and weapon into the
 * extra slot numbered _card_num. The coroutine then chains enemy and card entrances, a pause, the
 * attack and the damage and result display, and invokes the delegate only after all of them.
 */
using System.Collections;
using UnityEngine;

public class QuestMonsterBattle : MonoBehaviour
{
	public delegate void QuestBattleDelegate();
	/// <summary>
	/// Callback run once the chosen sequence has finished.
	/// </summary>
	private QuestBattleDelegate _delegate;
	public Animation camera_anim;
	public Animation enemy_anim;
	public Animation[] card_move_anims;
	public Animation[] card_sprite_anims;
	public Animation friend_cutin_anim;
	public LHSimpleSprite enemy_sprite;
	public LHSimpleSprite[] card_sprites;
	public LHSimpleSprite friend_sprite;
	public Texture2D monster_default_tex;
	public Texture2D friend_default_tex;
	public Animation white_board_anim;
	public LHNumber damage_num;
	public Animation damage_anim;
	public LHSimpleSprite[] result_labels;
	public Texture2D[] result_textures;
	public Animation result_anim;
	public GameObject dot_particle;
	public GameObject tex_particle;
	public GameObject star_particle;
	public RaidBattleEffectManager.DamageParticleModule[] particle_types;
	/// <summary>
	/// Position slots for the player's cards, taken from index_1, index_2 or index_3 by card count.
	/// </summary>
	private int[] _cur_indexes;
	public int[] index_1;
	public int[] index_2;
	public int[] index_3;
	/// <summary>
	/// Position slot for the friend's card.
	/// </summary>
	public int friend_index;
	public float wait_for_attack_time;
	public float wait_for_label_time;
	private NwSDataQuestValue _values;
	private int _card_num;
	
	/// <summary>
	/// Slots are zero-based but clip names start at 1: slot 0 plays QuestCardPositionIn_1.
	/// </summary>
	private string _getInAnim(int index) { return string.Format("QuestCardPositionIn_{0}", index+1); }
	private string _getPrepareAnim(int index) { return string.Format("QuestCardPositionPrepare_{0}", index+1); }
	private string _getAttackAnim(int index) { return string.Format("QuestCardPositionAttack_{0}", index+1); }

	public void playBattleAnim(NwSDataQuestValue values, QuestBattleDelegate del)
	{
		_delegate = del;
		_values = values;
		_card_num = _values.weapons.Length;
		_setMainData();
		StartCoroutine(_playBattleAnim());
	}

	private IEnumerator _playBattleAnim()
	{
		// The enemy entrance runs alongside the cards' entrance; only the latter is waited for.
		StartCoroutine(_playEnemyAppearAnim());
		yield return StartCoroutine(_playInAnim());
		yield return new WaitForSeconds(wait_for_attack_time);
		yield return StartCoroutine(_playAttackAnim());
		yield return StartCoroutine(_playBattleAfterAnim());

		_delegate();
	}

	public void playFriendBattleAnim(NwSDataQuestValue values, QuestBattleDelegate del)
	{
		_delegate = del;
		_values = values;
		_card_num = values.weapons.Length;
		_setMainData();
		_setFriendData();
		StartCoroutine(_playFriendBattleAnim());
	}

	private IEnumerator _playFriendBattleAnim()
	{
		StartCoroutine(_playEnemyAppearAnim());
		yield return StartCoroutine(_playInAnim());
		yield return new WaitForSeconds(wait_for_attack_time);
		// The cut-in and the player's attack run beside the friend card's entrance and attack,
		// which set the pace.
		StartCoroutine(_playFriendCutIn());
		yield return StartCoroutine(_playFriendInAnim());
		yield return new WaitForSeconds(wait_for_attack_time);
		SoundManager.instance.playSe(SoundManager.SeType.AV0029);
		StartCoroutine(_playAttackAnim());
		yield return StartCoroutine(_playFriendAttackeAnim());
		yield return StartCoroutine(_playBattleAfterAnim());

		// Resets the player's card sprites to the default weapon image; the friend slot is left as
		// it is.
		_releaseTexture();
		_delegate();
	}

	private void _setMainData()
	{
		// Counts other than 1 to 3 leave _cur_indexes as it was.
		switch(_card_num)
		{
			case 1:
				_cur_indexes = index_1;
				break;
			case 2:
				_cur_indexes = index_2;
				break;
			case 3:
				_cur_indexes = index_3;
				break;
		}
		// enemy
		enemy_sprite.SetTexture(monster_default_tex, enemy_sprite.width, enemy_sprite.height);
		enemy_sprite.renderer.enabled = false;
		AssetBundleManager.instance.loadTexture(AssetType.BATTLE_ENEMY,
												_values.enemy.id, _values.enemy.image_version,
												this.gameObject,
		(tex)=>{
			enemy_sprite.SetTexture((Texture2D)tex, enemy_sprite.width, enemy_sprite.height);
			enemy_sprite.renderer.enabled = true;
		});
		// cards
		for(int index = 0; index < _card_num; index++)
		{
			_setCardSprite(_values.weapons[index], card_sprites[index]);
		}
		// damage
		damage_num.setNumber(_values.damage);
		foreach(LHSimpleSprite label in result_labels)
		{
			// Every result label shows the texture at the result's value, so result_textures must
			// follow ResultKind's order.
			label.SetTexture(result_textures[(int)_values.result], 0, 0);
		}
	}

	private void _setCardSprite(NwSDataQuestWeapon weaponData, LHSimpleSprite sprite)
	{
		// Hidden until its texture arrives, so the previous image is not shown meanwhile.
		sprite.renderer.enabled = false;
		AssetBundleManager.instance.loadTexture(AssetType.WEAPON,
												weaponData.weapon_id, weaponData.image_version,
												this.gameObject,
		(tex)=>{
			sprite.SetTexture((Texture2D)tex, sprite.width, sprite.height);
			sprite.renderer.enabled = true;
		});
	}

	private void _setFriendData()
	{
		NwSDataAvatar avatar = _values.helper.user.job.avatar;
		friend_sprite.SetTexture(friend_default_tex, 270, 96);
		AssetBundleManager.instance.loadTexture(AssetType.CHARA_1_1,
												avatar.id, avatar.job_avatar_image_version,
												this.gameObject,
		(tex)=>{
			friend_sprite.SetTexture((Texture2D)tex, ((Texture2D)tex).width, friend_sprite.height);
			// Picks a band of the texture one sprite high around center_y: height minus center_y
			// minus half the sprite height, clamped to stay inside. With height 512, center_y 200
			// and sprite height 96 this is 264, so the UV rect starts at 0.516 with height 0.1875.
			float offsetY = ((Texture2D)tex).height - _values.helper.user_animation.center_y - friend_sprite.height * 0.5F;
			if(offsetY < 0){ offsetY = 0;}
			if(offsetY > ((Texture2D)tex).height - friend_sprite.height){ offsetY = ((Texture2D)tex).height - friend_sprite.height;}
			Rect rect = new Rect(0, offsetY/((Texture2D)tex).height, 1, friend_sprite.height/((Texture2D)tex).height);
			friend_sprite.SetUVs(rect);
		});
		AssetBundleManager.instance.loadTexture(AssetType.WEAPON,
												_values.helper.weapon.weapon_id, _values.helper.weapon.image_version,
												this.gameObject,
		(tex)=>{
			// The friend's weapon goes in the slot after the player's cards, so card_sprites needs
			// one more entry than the largest card count.
			card_sprites[_card_num].SetTexture((Texture2D)tex, card_sprites[_card_num].width, card_sprites[_card_num].height);
		});
	}

	private IEnumerator _playEnemyAppearAnim()
	{
		enemy_anim.Play("EnemyAppear");
		while(enemy_anim.isPlaying)
		{
			yield return 0;
		}
	}

	private IEnumerator _playFriendCutIn()
	{
		friend_cutin_anim.Play();
		while(friend_cutin_anim.isPlaying)
		{
			yield return 0;
		}
	}

	private IEnumerator _playBattleAfterAnim()
	{
		// Board, damage number, particles and enemy hit start together; the result label follows
		// after wait_for_label_time and is waited for.
		white_board_anim.Play();
		damage_anim.Play();
		_setParticles();
		enemy_anim.Play("EnemyDamage");
		SoundManager.instance.playSe(SoundManager.SeType.AV0026);
		yield return new WaitForSeconds(wait_for_label_time);
		result_anim.Play();
		while(result_anim.isPlaying)
		{
			yield return 0;
		}
	}

	private void _releaseTexture()
	{
		for(int index = 0; index < _card_num; index++)
		{
			// Copied per iteration so each callback targets its own slot rather than the loop
			// variable's final value.
			int card_index = index;
			AssetBundleManager.instance.loadTexture(AssetType.WEAPON,
													AssetBundleManager.DEFAULT_IMAGE_ID, AssetBundleManager.DEFAULT_IMAGE_VERSION,
													this.gameObject,
			(tex)=>{
				card_sprites[card_index].SetTexture((Texture2D)tex, card_sprites[card_index].width, card_sprites[card_index].height);
			});
		}
	}

	private void _setParticles()
	{
		System.Collections.Generic.List<GameObject> particles = new  System.Collections.Generic.List<GameObject>();
		// particle_types is indexed by result value; the star burst is left out for BAD.
		particles.Add(_getTexParticle(particle_types[(int)_values.result]));
		particles.Add(_getDotParticle(particle_types[(int)_values.result]));
		if(_values.result != NwQuestConfig.ResultKind.BAD)
		{
			particles.Add(_getStarParticle(particle_types[(int)_values.result]));
		}
		foreach(GameObject particle in particles)
		{
			particle.transform.parent = enemy_sprite.transform;
			// All particles sit at the same point under the enemy sprite.
			particle.transform.localPosition = new Vector3(0, 30f ,-10);
		}
	}

	private IEnumerator _playInAnim()
	{
		for(int index = 0; index < _card_num; index++)
		{
			card_move_anims[index].Play(_getInAnim(_cur_indexes[index]));
			card_sprite_anims[index].Play("QuestCardIn");
		}
		// All cards start in the same frame; only the last card's animation is waited on.
		while(card_move_anims[_card_num-1].isPlaying)
		{
			yield return 0;
		}
	}

	private IEnumerator _playFriendInAnim()
	{
		card_move_anims[_card_num].Play(_getInAnim(friend_index));
		card_sprite_anims[_card_num].Play("QuestCardFriendIn");
		while(card_move_anims[_card_num].isPlaying)
		{
			yield return 0;
		}
	}

	private IEnumerator _playAttackAnim()
	{
		camera_anim.Play();
		for(int index = 0; index < _card_num; index++)
		{
			card_move_anims[index].Play(_getAttackAnim(_cur_indexes[index]));
			card_sprite_anims[index].Play("QuestCardAttack");
		}
		while(card_move_anims[_card_num-1].isPlaying)
		{
			yield return 0;
		}
	}

	private IEnumerator _playFriendAttackeAnim()
	{
		card_move_anims[_card_num].Play(_getAttackAnim(friend_index));
		card_sprite_anims[_card_num].Play("QuestCardAttack");
		while(card_move_anims[_card_num].isPlaying)
		{
			yield return 0;
		}
	}

	private GameObject _getTexParticle(RaidBattleEffectManager.DamageParticleModule module)
	{
		GameObject particle = Instantiate(tex_particle) as GameObject;
		ParticleEmitter emitter = particle.GetComponent<ParticleEmitter>();
		// Both sizes take tex_size, gated separately by min_size and max_size; a value of zero or
		// less keeps the prefab's setting.
		if(module.min_size > 0){ emitter.minSize = module.tex_size;}
		if(module.max_size > 0){ emitter.maxSize = module.tex_size;}
		return particle;
	}

	private GameObject _getDotParticle(RaidBattleEffectManager.DamageParticleModule module)
	{
		GameObject particle = Instantiate(dot_particle) as GameObject;
		ParticleEmitter emitter = particle.GetComponent<ParticleEmitter>();
		// Each setting is overridden only when positive; otherwise the prefab emitter's value
		// stays.
		if(module.min_size > 0) { emitter.minSize = module.min_size;}
		if(module.max_size > 0) { emitter.maxSize = module.max_size;}
		if(module.min_energy > 0) { emitter.minEnergy = module.min_energy;}
		if(module.max_energy > 0) { emitter.maxEnergy = module.max_energy;}
		if(module.min_emission > 0) { emitter.minEmission = module.min_emission;}
		if(module.max_emission > 0) { emitter.maxEmission = module.max_emission;}
		return particle;
	}

	private GameObject _getStarParticle(RaidBattleEffectManager.DamageParticleModule module)
	{
		GameObject particle = Instantiate(star_particle) as GameObject;
		ParticleEmitter emitter = particle.GetComponent<ParticleEmitter>();
		if(module.min_energy > 0){ emitter.minEnergy = module.min_energy;}
		if(module.max_energy > 0){ emitter.maxEnergy = module.max_energy;}
		// Stars have their own size fields but share the energy settings used by the dot burst.
		if(module.star_min_size > 0){ emitter.minSize = module.star_min_size;}
		if(module.star_max_size > 0){ emitter.maxSize = module.star_max_size;}
		return particle;
	}
}
