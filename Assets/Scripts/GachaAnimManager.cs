/*
 * Plays the gacha drawing sequence for the result already held by the NwGachaAction command, then
 * hands over to GachaResultManager. Start waits for the game to be ready, and _init picks NORMAL,
 * SILVER or GOLD from the highest rarity drawn. _startAnimation then runs each stage's group in a
 * fixed order, switching cameras, fading and changing the background between stages.
 * _playGachaAnim starts all of a group's animations and particles as separate coroutines, waits,
 * and then stops them. From the door until the capsule stage ends, a tap raises Time.timeScale,
 * which is reset to 1 before the results appear.
 */
using UnityEngine;
using System.Collections;

public class GachaAnimManager : MonoBehaviour
{
	public enum	GachaAnimType
	{
		NORMAL,
		SILVER,
		GOLD
	};

	public Color		bg_ball_color;
	public Color		bg_result_color;
	public bool			debug_is_moneytize;
	public GachaAnimType	debug_gacha_type;

	public LHSpriteManager[]	change_objects;

	public GachaResultManager	result_manager;

	// カメラ
	public GameObject	first_camera;
	public GameObject	second_camera;
	public GameObject	cutin_camera;

	// 幕
	public LHSimpleSprite	black_board;
	public float			black_board_fade_time;

	// スキップの加速
	public float			skip_time_scale;

	// アニメ用オブジェクト
	public AnimObjects.Anims	wait_anim;
	/// <summary>
	/// Seconds to wait between the end of the door group and the start of the first group.
	/// </summary>
	public float				wait_for_first_anim;
	public AnimObjects.Anims	first_anim;
	public AnimObjects.Anims	loop_anim;
	public AnimObjects.Anims	normal_anim;
	public AnimObjects.Anims	silver_anim;
	public AnimObjects.Anims	gold_anim;
	public AnimObjects.Anims	ball_fall_anim;
	public AnimObjects.Anims	ball_rolling_anim;
	public AnimObjects.Anims	ball_lightning_anim;
	public AnimObjects.Anims	ball_result_appear_anim;

	/// <summary>
	/// The draw result, read once in _init; null means there is no result and the scene raises a
	/// timeout instead of animating.
	/// </summary>
	private NwDataGachaAction	_gacha_action;

	private GachaAnimType		_gacha_anim_type;

	/// <summary>
	/// True only from the end of the door group to the end of the capsule stage; Update ignores
	/// taps outside that span.
	/// </summary>
	private bool				_is_skip;


	IEnumerator Start()
	{
		// The cameras are set before waiting for readiness, so only the first camera renders at
		// the start.
		first_camera.gameObject.SetActive( true );
		second_camera.gameObject.SetActive( false );
		cutin_camera.gameObject.SetActive( false );

		while( !GameController.is_ready ) yield return 0;

		FooterManager.instance.hide();
		BackGroundManager.instance.change( BackGroundManager.BgType.GACHA, default(Color), false );

		_init();
	}

	void Update()
	{
		// Each tap in the skippable span sets the faster time scale again; it stays in effect
		// until _stopSkip.
		if( Input.GetMouseButtonDown( 0 ) && _is_skip )
		{
			_playSkip();
		}
	}


	private void _init()
	{
		_gacha_action = NetworkManager.instance.getNwGachaAction().getData();

		if( _gacha_action == null )
		{
			AssertManager.instance.setAssertType( AssertManager.AssertType.TIMEOUT );
			return;
		}

		// Thresholds are checked from highest to lowest. Example: a rarity equal to min_rank_rare
		// but below min_rank_super_rare gives SILVER.
		int rarity = _gacha_action.getHighRarity();

		if( rarity >= NwWeaponConfig.min_rank_super_rare )
		{
			_gacha_anim_type = GachaAnimType.GOLD;
		}
		else if( rarity >= NwWeaponConfig.min_rank_rare )
		{
			_gacha_anim_type = GachaAnimType.SILVER;
		}
		else
		{
			_gacha_anim_type = GachaAnimType.NORMAL;
		}
		_setGachaAnim( _gacha_action.gacha.premium_flag );	

		StartCoroutine( _startAnimation() );
	}

	private void _setGachaAnim( bool isMoneytize )
	{
		foreach( LHSpriteManager obj in change_objects )
		{
			// Every object in change_objects gets 1 as the second argument for a premium draw and
			// 0 otherwise.
			obj.setAnim( 0, ( isMoneytize )? 1 : 0 );
		}

		// レア度に応じてループ演出の時間を延ばす
		switch( _gacha_anim_type )
		{
		case GachaAnimType.SILVER:
			// Adds extra random seconds to the loop group's wait. Example: with random_time 1 set
			// in the inspector, a GOLD draw gets 3, so the loop lasts wait_time plus up to 3
			// seconds.
			loop_anim.random_time += 1;
			break;
		case GachaAnimType.GOLD:
			loop_anim.random_time += 2;
			break;
		}

		LoadEffectManager.instance.release();
	}

	private IEnumerator _startAnimation()
	{
		// ガチャ扉

		yield return StartCoroutine( _playGachaAnim( wait_anim ) );
		_is_skip = true;	//扉出現後は必ずスキップ可能

		yield return new WaitForSeconds( wait_for_first_anim );
		SoundManager.instance.playSe( SoundManager.SeType.ANIME_GACHA_PRE_HIT );

		yield return StartCoroutine( _playGachaAnim( first_anim ) );
		SoundManager.instance.playSe( SoundManager.SeType.ANIME_GACHA_IN );


		// ループ空間・出現

		yield return StartCoroutine( _playGachaAnim( loop_anim ) );


		// カットイン

		if( _gacha_anim_type != GachaAnimType.NORMAL )
		{
			// The cut-in camera is on only for SILVER and GOLD, and only around their cut-in
			// group.
			cutin_camera.gameObject.SetActive( true );
		}

		switch( _gacha_anim_type )
		{
		case GachaAnimType.NORMAL:
			yield return StartCoroutine( _playGachaAnim( normal_anim ) );
			break;

		case GachaAnimType.SILVER:
			yield return StartCoroutine( _playGachaAnim( silver_anim ) );
			break;

		case GachaAnimType.GOLD:
			yield return StartCoroutine( _playGachaAnim( gold_anim ) );
			break;
		}

		if( _gacha_anim_type != GachaAnimType.NORMAL )
		{
			cutin_camera.gameObject.SetActive( false );
		}


		// ガチャボール・画面切り替え

		yield return StartCoroutine( _playGachaAnim( ball_fall_anim ) );

		// Fading to black hides the camera swap and the background UV change; the board fades out
		// once the second camera is on.
		yield return StartCoroutine( AnimeManager.instance.FadeIn( black_board, black_board_fade_time, Color.black, false ) );
		first_camera.gameObject.SetActive( false );

		// 座標を変更
		BackGroundManager.instance.setUVs( new Rect(0, 0, 0.5f, 0.5f) );
		second_camera.gameObject.SetActive( true );

		yield return StartCoroutine( AnimeManager.instance.FadeOut( black_board, black_board_fade_time, Color.black, false ) );


		// ガチャ・カプセル

		yield return StartCoroutine( _playGachaAnim( ball_rolling_anim ) );
		yield return StartCoroutine( _playGachaAnim( ball_lightning_anim ) );

		_is_skip = false;
		_stopSkip();	//結果画面に移るためタイムスケールを戻す

		BackGroundManager.instance.change( BackGroundManager.BgType.PLAIN, bg_result_color );
		// The second camera is turned off before the results; setDatas then shows the result
		// object and the appear group plays over it.
		second_camera.gameObject.SetActive( false );

		// ガチャ結果

		result_manager.setDatas();

		yield return StartCoroutine( _playGachaAnim( ball_result_appear_anim ) );
	}

	private IEnumerator _playGachaAnim( AnimObjects.Anims anims )
	{
		// アニメーションの実行
		foreach( AnimObjects.AnimObj anim in anims.anims )
		{
			// Not awaited: every item starts at once and applies its own delay_time.
			StartCoroutine( _playAnimation( anim ) );
		}

		// パーティクルの実行
		foreach( AnimObjects.ParticleObj particle in anims.particles )
		{
			StartCoroutine( _playParticle( particle ) );
		}

		// 最初に再生されたオブジェクトが終わるまでを待つ
		if( anims.wait_time > 0 )
		{
			// A random amount between 0 and random_time seconds is added only for groups with a
			// positive wait_time. Example: wait_time 2 and random_time 3 wait between 2 and 5
			// seconds.
			if( anims.random_time > 0 )
			{
				anims.wait_time += Random.value * anims.random_time;
			}

			yield return new WaitForSeconds( anims.wait_time );
		}
		else
		{
			// A wait_time of zero or less holds the group until a tap; while skipping is enabled,
			// that same tap also speeds up time.
			while( !Input.GetMouseButtonDown( 0 ) )
			{
				yield return 0;
			}
		}

		// 終了確認後は全てのオブジェクトを消す

		foreach( AnimObjects.AnimObj anim in anims.anims )
		{
			_stopAnimation( anim );
		}

		foreach( AnimObjects.ParticleObj particle in anims.particles )
		{
			_stopParticle( particle );
		}
	}

	private IEnumerator _playAnimation( AnimObjects.AnimObj anim )
	{
		yield return new WaitForSeconds( anim.delay_time );

		// The delay runs before the null check, so a missing object still uses its delay but plays
		// nothing.
		if( anim.obj == null )
		{
			yield break;
		}

		if( anim.se_type != SoundManager.SeType.None )
		{
			SoundManager.instance.playSe( anim.se_type );
		}

		anim.obj.Play( anim.name );

		// A positive life_time stops the object on its own schedule; otherwise it runs until
		// _playGachaAnim stops the whole group.
		if( anim.life_time > 0 )
		{
			yield return new WaitForSeconds( anim.life_time );
			_stopAnimation( anim );
		}
	}

	private IEnumerator _playParticle( AnimObjects.ParticleObj part )
	{
		yield return new WaitForSeconds( part.delay_time );

		if( part.obj == null )
		{
			yield break;
		}

		if( part.se_type != SoundManager.SeType.None )
		{
			SoundManager.instance.playSe( part.se_type );
		}

		// インスタンス生成
		part.newObj = Instantiate( part.obj ) as GameObject;
		// The spawned copy is parented to target and placed at pos in the target's local space.
		part.newObj.transform.parent = part.target;
		part.newObj.transform.localPosition = part.pos;

		if( part.life_time > 0 )
		{
			yield return new WaitForSeconds( part.life_time );
			_stopParticle( part );
		}
	}


	private void _stopAnimation( AnimObjects.AnimObj anim )
	{
		if( anim.obj == null ) return;

		// is_destroy removes the object entirely; otherwise it is stopped unless is_continue is
		// set, which leaves it playing after the group ends.
		if( anim.is_destroy )
		{
			Destroy( anim.obj.gameObject );
		}
		else if( !anim.is_continue )
		{
			anim.obj.Stop();
		}
	}

	private void _stopParticle( AnimObjects.ParticleObj part )
	{
		// newObj is set only once _playParticle has passed its delay, so a particle that has not
		// spawned yet is skipped here.
		if( part.newObj == null ) return;

		if( part.is_destroy )
		{
			Destroy( part.newObj.gameObject );
		}
		else
		{
			// Both particle component types are checked, so an object with either one or both is
			// stopped.
			ParticleSystem system	= part.newObj.GetComponent<ParticleSystem>();
			ParticleEmitter emitter = part.newObj.GetComponent<ParticleEmitter>();

			if( system != null )
			{
				system.Stop();
			}

			if( emitter != null )
			{
				// destroyの記述は後続に不具合を引き起こすため、ストップだけにした
				emitter.emit = false;
			}
		}
	}

	
	private void _playSkip()
	{
		// Scales every time-based wait, including WaitForSeconds, so the remaining stages run
		// faster.
		Time.timeScale = skip_time_scale;
	}

	private void _stopSkip()
	{
		Time.timeScale = 1.0f;
	}


	public void playSeOpen()
	{
		SoundManager.instance.playSe( SoundManager.SeType.ANIME_GACHA_OPEN );
	}

	public void playSeBallFall()
	{
		SoundManager.instance.playSe( SoundManager.SeType.ANIME_GACHA_BALL_FALL );
	}
}
