/*
 * Plays the raid enemy evolution sequence. It waits until the game is ready and both enemy
 * pictures have loaded, then runs five configured animation stages in order. Sound cues and
 * time-scale changes sit between the stages, and at the end it requests the evolved enemy's data
 * and loads the RaidTop scene. setSprites must be called to start both texture loads, because
 * Start waits on the two flags their callbacks set. Each stage goes through _playAnim, which
 * starts the stage's animations and particles as separate coroutines, waits a fixed time or for a
 * tap, then stops them.
 */
using UnityEngine;
using System.Collections;

public class RaidEvolveAnimManager : MonoBehaviour {
	public LHSimpleSprite before_sprite;
	public LHSimpleSprite after_sprite;

	public AnimObjects.Anims evolve_first_anim;
	public AnimObjects.Anims evolve_second_anim;
	public AnimObjects.Anims evolve_loop_anim;
	public AnimObjects.Anims evolve_stop_anim;
	public AnimObjects.Anims evolve_finish_anim;

	/// <summary>
	/// Set by the texture callbacks in setSprites; Start does not begin the sequence until both are
	/// true.
	/// </summary>
	private bool _is_before_prepare;
	private bool _is_after_prepare;
	/// <summary>
	/// The after enemy's id field, sent with the data request in _goRaidTop once the animation
	/// ends.
	/// </summary>
	private long _raid_enemy_id;

	public void setSprites( NwSDataRaidEnemy beforeEnemy , NwSDataRaidEnemy afterEnemy ) {
		AssetBundleManager.instance.loadTexture( AssetType.RAID_ENEMY_PICTURE ,  beforeEnemy.raid_enemy_id , beforeEnemy.image_version , this.gameObject , ( tex )=> {
			this.before_sprite.SetTexture( tex );
			this._is_before_prepare = true;
		});
		AssetBundleManager.instance.loadTexture( AssetType.RAID_ENEMY_PICTURE ,  afterEnemy.raid_enemy_id , afterEnemy.image_version , this.gameObject , ( tex )=> {
			this.after_sprite.SetTexture( tex );
			this._is_after_prepare = true;
		});

		this._raid_enemy_id = afterEnemy.id;
	}

	public IEnumerator Start() {
		while ( !GameController.is_ready ) {
			yield return 0;
		}

		FooterManager.instance.hide();
		BackGroundManager.instance.change( BackGroundManager.BgType.WHITE , default( Color ) , false );

		// Loops until both texture loads started in setSprites have completed, so the sequence
		// never starts if setSprites is not called.
		while ( !this._is_before_prepare || !this._is_after_prepare ) {
			yield return 0;
		}

		LoadEffectManager.instance.release();

		this.StartCoroutine( this._startAnim() );
	}

	private IEnumerator _startAnim() {
		yield return this.StartCoroutine( this._playAnim( this.evolve_first_anim ) );
		SoundManager.instance.playSe( SoundManager.SeType.RAID_EVOLVE_GAUGE );
		yield return this.StartCoroutine( this._playAnim( this.evolve_second_anim ) );
		// Started without waiting on it, so the time-scale ramp runs alongside the loop stage
		// instead of before it.
		this.StartCoroutine( this._changeTimeScale() );
		yield return this.StartCoroutine( this._playAnim( this.evolve_loop_anim ) );

		// Back to normal speed once the loop stage has ended.
		Time.timeScale = 1;
		yield return this.StartCoroutine( this._playAnim( this.evolve_stop_anim ) );

		// WaitForSeconds counts scaled time, so at scale 4 the finish stage's waits pass four
		// times faster in real time.
		Time.timeScale = 4;
		this.after_sprite.SetMulColor( Color.white , true );
		SoundManager.instance.playJingle( SoundManager.SeType.BOSS_SUCCESS );
		yield return this.StartCoroutine( this._playAnim( this.evolve_finish_anim ) );
		Time.timeScale = 1;

		this._goRaidTop();
	}

	private void _goRaidTop() {
		NwRaidEnemyData _cmd_raid_enemy_data = NetworkManager.instance.getNwRaidEnemyData();
		_cmd_raid_enemy_data.setCallBack( ()=> {
			LoadEffectManager.instance.create( ()=> {
				SceneManager.instance.load( "RaidTop" );
			});
		} , ( err )=> {
			this._goRaidTop();
		});
		_cmd_raid_enemy_data.execCmd( this._raid_enemy_id );
	}

	/// <summary>
	/// Raises Time.timeScale in whole steps from 1 up to 9 while the loop stage plays. The
	/// increment uses Time.deltaTime, which is itself scaled, so each step comes sooner than the
	/// last. At scale 1, reaching 2 takes about 1.33 real seconds (1 / 0.75); at scale 2 the next
	/// step takes about 0.67.
	/// </summary>
	private IEnumerator _changeTimeScale() {
		float timeScale = 1;
		float maxTimeScale = 10;

		while ( timeScale < maxTimeScale ) {
			// The cast truncates, so the applied scale changes only when the float crosses a whole
			// number.
			Time.timeScale = (int)timeScale;
			yield return 0;
			timeScale += Time.deltaTime * 0.75f;
		}
		Time.timeScale = 1;
	}

	private IEnumerator _playAnim( AnimObjects.Anims anims ) {
		foreach ( AnimObjects.AnimObj anim in anims.anims ) {
			this.StartCoroutine( this._playAnimation( anim ) );
		}
		foreach ( AnimObjects.ParticleObj particle in anims.particles ) {
			this.StartCoroutine( this._playParticle( particle ) );
		}

		// A positive wait_time makes the stage timed, with up to random_time extra seconds. Zero
		// or less makes it wait for a press of the primary mouse button, which lets a tap advance
		// the sequence.
		if ( anims.wait_time > 0 ) {
			if ( anims.random_time > 0 ) {
				anims.wait_time += Random.value * anims.random_time;
			}
			yield return new WaitForSeconds( anims.wait_time );
		} else {
			while ( !Input.GetMouseButtonDown(0) ) {
				yield return 0;
			}
		}

		// The end of the wait stops every entry of the stage, including those that a shorter
		// life_time has already stopped.
		foreach ( AnimObjects.AnimObj anim in anims.anims ) {
			this._stopAnimation( anim );
		}
		foreach ( AnimObjects.ParticleObj particle in anims.particles ) {
			this._stopParticle( particle );
		}
	}

	/// <summary>
	/// Waits delay_time before playing the named clip. A positive life_time stops it early;
	/// otherwise it runs until the stage ends.
	/// </summary>
	private IEnumerator _playAnimation( AnimObjects.AnimObj anim ) {
		yield return new WaitForSeconds( anim.delay_time );

		if ( anim.obj == null ) {
			yield break;
		}

		anim.obj.Play(anim.name );

		if ( anim.life_time > 0 ) {
			yield return new WaitForSeconds( anim.life_time );
			this._stopAnimation( anim );
		}
	}

	private IEnumerator _playParticle( AnimObjects.ParticleObj part ) {
		yield return new WaitForSeconds( part.delay_time );

		if ( part.obj == null ) {
			yield break;
		}

		// Each start creates a fresh instance parented under target at local offset pos, and
		// newObj keeps it so the stop step can find it.
		part.newObj = Instantiate( part.obj ) as GameObject;
		part.newObj.transform.parent = part.target;
		part.newObj.transform.localPosition = part.pos;
		
		if ( part.life_time > 0 ) {
			yield return new WaitForSeconds( part.life_time );
			this._stopParticle(part );
		}
	}

	/// <summary>
	/// is_destroy removes the animated object; otherwise is_continue leaves it playing past the end
	/// of the stage.
	/// </summary>
	private void _stopAnimation( AnimObjects.AnimObj anim ) {
		if ( anim.obj == null ) {
			return;
		}

		if ( anim.is_destroy ) {
			GameObject.Destroy( anim.obj.gameObject );
		} else if ( !anim.is_continue ) {
			anim.obj.Stop();
		}
	}

	/// <summary>
	/// Without is_destroy the instance is kept and only stops emitting, through whichever of
	/// ParticleSystem or the legacy ParticleEmitter it carries.
	/// </summary>
	private void _stopParticle( AnimObjects.ParticleObj part ) {
		if ( part.newObj == null ) {
			return;
		}

		if ( part.is_destroy ) {
			GameObject.Destroy( part.newObj.gameObject );
		} else {
			ParticleSystem renderer = part.newObj.GetComponent< ParticleSystem >();
			ParticleEmitter emitter = part.newObj.GetComponent< ParticleEmitter >();

			if ( renderer != null ) {
				renderer.Stop();
			}
			if ( emitter != null ) {
				emitter.emit = false;
			}
		}
	}
}
