/*
 * Plays the composition result animations for creating, evolving and enhancing a weapon. Each
 * public set*Anim method rebuilds _item_tbl as a list of hashtables (type, id, imageVersion, and
 * kind for stamps), with the inputs first and the result weapon last. It then sets _is_skip and
 * calls playAnim, which hands the table to anim_prefs and starts its AnimSceneLogic with a
 * completion callback. While _is_skip is true, a mouse press in Update speeds up Time.timeScale,
 * and _stopSkip puts it back to 1. Enhancement goes further: Wait shows one or two icons, then
 * _gaugeAnimation fills the experience bar level by level, shows the status panel and waits for a
 * tap before calling cb.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class CompositionAnimManager : MonoBehaviour {
	public CompositionAnim anim_prefs = default(CompositionAnim);
	public GameObject status_obj;
	public GameObject levelup_obj;
	public LHNumber levelup_num;
	public UIProgressBar levelup_bar;
	public Animation levelup_label_anim;
	public float levelup_time;
	public float wait_for_levelup_time;
	public float skip_time_scale;
	public GameObject touch_screen;
	public GameObject limitbreak_icon;
	public GameObject strengtheningfinish_icon;

	public bool limitbreak_flag;

	/// <summary>
	/// True while an animation is running. Update only applies the skip speed while this is set.
	/// </summary>
	private bool _is_skip;
	/// <summary>
	/// Rebuilt on every set*Anim call and passed to anim_prefs.setData. Inputs come first and the
	/// result weapon is always in the last filled slot.
	/// </summary>
	private Hashtable[] _item_tbl;

	private void Awake() {
		// Without status_obj the method returns early, so touch_screen and levelup_obj keep
		// whatever state the scene gave them.
		if( status_obj == null ) {
			return;
		}
		status_obj.SetActive( false );
		touch_screen.SetActive( false );
		GlobalHelper.SetRendererRecursively( levelup_obj, false );
	}

	private IEnumerator Start() {
		// Checks once per frame until GameController reports ready, and only then switches the
		// background.
		while( GameController.is_ready == false ) {
			yield return 0;
		}
		BackGroundManager.instance.change( BackGroundManager.BgType.CURRENT_BLUR, default(Color), false );
	}
	
	private void Update() {
		// Any press during a skippable animation switches to skip speed. The speed stays until
		// _stopSkip runs at the end.
		if( Input.GetMouseButtonDown( 0 ) && _is_skip ) {
			_playSkip();
		}
	}
	
	private void playAnim( AnimCallBack cb ) {
		// The position is set before the null check. With a null cb a debug assert is raised and
		// no animation starts.
		anim_prefs.transform.localPosition = new Vector3( 0.0f, 0.0f, -50.0f );
		if( cb == null ) {
			AssertManager.instance.setAssertType( AssertManager.AssertType.DEBUG, null );
			return;
		}
		// The callback is registered before setData and startAnimations, so it is in place before
		// playback begins.
		anim_prefs.gameObject.GetComponent<AnimSceneLogic>().setCallback( ()=>{ cb(); } );
		anim_prefs.setData( _item_tbl );
		anim_prefs.gameObject.GetComponent<AnimSceneLogic>().startAnimations();
	}

	//作成専用アニメ開始
	public void setCreateAnim( NwDataWeaponData result_weapon, NwSDataStampMaterial[] mat, AnimCallBack cb = null ) {
		_item_tbl = null;

		int mat_num = mat.Length;
		// One slot per stamp plus one for the result. For example, 3 materials give 4 entries:
		// stamps at 0..2 and the weapon at 3.
		_item_tbl = new Hashtable[mat_num+1];

		//図鑑を表示するためにこの順番にする
		int n = 0;

		for( int num = 0; num < mat_num; num++ ) {
			Hashtable item = new Hashtable();
			item.Add( "type", AssetType.STAMP );
			item.Add( "id", mat[num].id );
			item.Add( "kind", mat[num].category );
			item.Add( "imageVersion", mat[num].image_version );
			_item_tbl[n++] = item;
		}


		Hashtable wep = new Hashtable();
		wep.Add( "type", AssetType.WEAPON );
		wep.Add( "id", result_weapon.weapon_id );
		wep.Add( "imageVersion", result_weapon.image_version );
		_item_tbl[n] = wep;

		_is_skip = true;
		playAnim( ()=>{
			_is_skip = false;
			_stopSkip();
			if( cb != null ) cb();
		});
	}
	
	//進化専用アニメ開始
	public void setEvolutionAnim( NwDataWeaponData base_weapon, NwDataWeaponData result_weapon, NwDataMaterial mat, AnimCallBack cb = null ) {
		_item_tbl = null;
		// Three slots for base, material and result. When base_weapon.weapon_id is -1 the base
		// entry is skipped, so the material sits at 0, the result at 1 and slot 2 stays null.
		_item_tbl = new Hashtable[3];

		int n = 0;
		if( base_weapon.weapon_id != -1 ) {
			Hashtable befor_wep = new Hashtable();
			befor_wep.Add( "type", AssetType.WEAPON );
			befor_wep.Add( "id", base_weapon.weapon_id );
			befor_wep.Add( "imageVersion", base_weapon.image_version );
			_item_tbl[n++] = befor_wep;
		}

		Hashtable mat_item = new Hashtable();
		mat_item.Add( "type", AssetType.STAMP );
		mat_item.Add( "id", mat.id );
		mat_item.Add( "kind", mat.category );
		mat_item.Add( "imageVersion", mat.image_version );
		_item_tbl[n++] = mat_item;

		Hashtable after_wep = new Hashtable();
		after_wep.Add( "type", AssetType.WEAPON );
		after_wep.Add( "id", result_weapon.weapon_id );
		after_wep.Add( "imageVersion", result_weapon.image_version );
		_item_tbl[n] = after_wep;

		_is_skip = true;
		playAnim( ()=>{
			_is_skip = false;
			_stopSkip();
			if( cb != null ) cb();
		});
	}
	
	//強化合成専用アニメ開始
	public void setEnhancementAnim( NwDataWeaponData base_weapon, NwDataWeaponData result_weapon, NwDataWeaponData[] mat, AnimCallBack cb ) {
		_item_tbl = null;

		int mat_num = mat.Length;
		// Base plus materials plus result. With a base id of -1 the last slot is left null.
		_item_tbl = new Hashtable[mat_num+2];

		//図鑑を表示するためにこの順番
		int n = 0;
		if( base_weapon.weapon_id != -1 ) {
			Hashtable befor_wep = new Hashtable();
			befor_wep.Add( "type", AssetType.WEAPON );
			befor_wep.Add( "id", base_weapon.weapon_id );
			befor_wep.Add( "imageVersion", base_weapon.image_version );
			_item_tbl[n++] = befor_wep;
		}

		for( int num = 0; num < mat_num; num++ ) {
			Hashtable item = new Hashtable();
			item.Add( "type", AssetType.WEAPON );
			item.Add( "id", mat[num].weapon_id );
			item.Add( "imageVersion", mat[num].image_version );
			_item_tbl[n++] = item;
		}


		Hashtable wep = new Hashtable();
		wep.Add( "type", AssetType.WEAPON );
		wep.Add( "id", result_weapon.weapon_id );
		wep.Add( "imageVersion", result_weapon.image_version );
		_item_tbl[n] = wep;

		_is_skip = true;
		// _is_skip is not cleared here. It stays on through the icon and gauge phases until
		// _gaugeAnimation calls _stopSkip.
		playAnim( ()=>{
			StartCoroutine( Wait( base_weapon, result_weapon, cb ) );
		});
	}

	private IEnumerator Wait( NwDataWeaponData base_weapon, NwDataWeaponData result_weapon, AnimCallBack cb ) {

		// If the limit break count rose, the finish icon plays for 1 s and then the limit-break
		// icon for 2.5 s; otherwise only the finish icon plays, for 1.8 s. WaitForSeconds uses
		// scaled time, so skip speed shortens these waits.
		if( result_weapon.limitbreak_count > base_weapon.limitbreak_count ) {
			strengtheningfinish_icon.SetActive(true);
			strengtheningfinish_icon.GetComponent<AnimSceneLogic>().startAnimations();
			yield return new WaitForSeconds(1);
			strengtheningfinish_icon.SetActive(false);
			limitbreak_icon.SetActive( true );
			limitbreak_icon.GetComponent<AnimSceneLogic>().startAnimations();
			yield return new WaitForSeconds(2.5f);
			// Starts the gauge as a separate coroutine, so Wait ends right away.
			StartCoroutine( _gaugeAnimation( base_weapon, result_weapon, cb ) ); 
		} else {
			strengtheningfinish_icon.SetActive(true);
			strengtheningfinish_icon.GetComponent<AnimSceneLogic>().startAnimations();
			yield return new WaitForSeconds(1.8f);
			StartCoroutine( _gaugeAnimation( base_weapon, result_weapon, cb ) );
		}
	}
	
	//経験値ゲージ完了直前まで待ってから、レベルアップ演出する
	private IEnumerator _gaugeAnimation( NwDataWeaponData before, NwDataWeaponData after, AnimCallBack cb ) {
		GlobalHelper.SetRendererRecursively( levelup_obj, true );
		
		// Example: before is level 3 at 40%, after is level 4 at 25%. The bar runs 40→100 over
		// levelup_time, the level-up label and sound play, and after a pause the bar runs 0→25.
		int initPercent = before.exp_percentage;
		int t_percent = initPercent;
		int targetPercent = 0;
		int t_level = before.level;
		levelup_bar.Value = t_percent * 0.01f;
		levelup_num.setNumber( t_percent );

		float t_time = 0.0f;

		// Each pass raises t_level by one. When the level is unchanged this loop is skipped, and
		// the bar moves straight from the before percentage to the after percentage.
		while(t_level < after.level ) {
			targetPercent = 100;
			while( t_time < levelup_time ) {
				// The cast truncates, so the exact end value only shows through the explicit set
				// after the loop.
				int curPercent =  initPercent + (int)((targetPercent - initPercent) * ( t_time / levelup_time ) );
				t_percent = curPercent;
				levelup_bar.Value = curPercent * 0.01f;
				levelup_num.setNumber( t_percent );
				yield return 0;
				t_time += Time.deltaTime;
			}

			levelup_bar.Value = 1.0f;
			levelup_num.setNumber( 100 );	
			levelup_label_anim.Play();
			SoundManager.instance.playSe( SoundManager.SeType.SE0022 );	
			// Resets the start point and timer so the next level fills from 0.
			initPercent = 0;
			t_percent = 0;
			t_time = 0.0f;
			t_level ++;
			yield return new WaitForSeconds( wait_for_levelup_time );
		}		

		targetPercent = after.exp_percentage;	
		while( t_time < levelup_time ) {
			int curPercent =  initPercent + (int)((targetPercent - initPercent) * ( t_time / levelup_time ) );
			t_percent = curPercent;
			levelup_bar.Value = curPercent * 0.01f;
			levelup_num.setNumber( t_percent );
			yield return 0;
			t_time += Time.deltaTime;
		}

		levelup_bar.Value = after.exp_percentage * 0.01f;
		levelup_num.setNumber( targetPercent );


		//ステータスを表示させて終了する
		status_obj.GetComponent<CompositionLevelUpStatus>().setData( before, after );
		status_obj.SetActive( true );
		touch_screen.SetActive( true );
		// Skip ends before the status panel appears, so the wait for a tap runs at normal speed.
		_is_skip = false;
		_stopSkip();
		// Waits for a new press after the panel is shown. cb is then called without a null check,
		// so setEnhancementAnim needs a real callback.
		while(!Input.GetMouseButtonDown( 0 )) {
			yield return 0;
		}	
		cb();
	}

	//スキップ開始
	private void _playSkip() {
		// Sets the global Time.timeScale, which affects everything that runs on scaled time.
		Time.timeScale = skip_time_scale;
	}

	//スキップ終了
	private void _stopSkip() {
		Time.timeScale = 1;
	}
	
	//アニメーションの削除
	public void animdestroy() {
		// Destroying the object also stops any coroutines running on this component.
		Destroy( gameObject );
	}
}
