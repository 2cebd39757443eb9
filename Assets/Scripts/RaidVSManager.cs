/*
 * Runs the versus intro. It attaches under the Raid manager, loads the player avatar and the raid
 * enemy textures into every sprite under the two unit objects, labels both sides, and starts the
 * animation logic with a VS jingle and a background color. When that logic ends, it opens a load
 * effect, destroys itself and loads RaidBattle additively. Opened on its own, it first creates a
 * debug manager and waits for is_ready.
 */
using UnityEngine;

public class RaidVSManager : MonoBehaviour
{
	private RaidManager _parent;
	
	public RaidManager debug_manager;

	public Color bg_color;
	
	public GameObject player_object;
	
	public GameObject raid_object;
	
	public LHSpriteManager player_label;
	
	public LHSpriteManager enemy_label;

	public AnimSceneLogic anim_logic;
	
	public float avatar_scale;
	
	public float avatar_cut_length;
	
	public float enemy_cut_length;
	
	public System.Collections.IEnumerator Start ()
	{
		while (!GameController.is_ready) {
			yield return 0;
		}

		if (Application.loadedLevelName == name) {
			
			_parent = Instantiate (debug_manager) as RaidManager;
			
			_parent.debugMode ();
			
			while (!_parent.is_ready) {
				
				yield return 0;
			}

			LoadEffectManager.instance.release (play);
			
			yield break;
		}
		
		play ();
	}
	
	public void play ()
	{
		GameObject raid = GameObject.Find ("Raid");
		
		_parent = raid.GetComponent <RaidManager> ();
		
		transform.parent = _parent.transform;

		_setUnitTextures ();
		
		_setUnitLabels ();
		
		anim_logic.setCallback (cb_endLogic);
		
		anim_logic.startAnimations ();
		
		SoundManager.instance.playJingle (SoundManager.SeType.VS);

		BackGroundManager.instance.changeColor (0, bg_color); 
	}

	private void _setUnitTextures ()
	{
		// player textures
		AssetBundleManager.instance.loadTexture (AssetType.JOB_AVATAR, _parent.player.job_avatar_id, _parent.player.job_avatar_image_version, gameObject, delegate(Texture2D tex) {
			
			// cuttex_height is the part cut from the bottom; e.g. height 400, center_y 250 and cut
			// 50 give 100, so the UV rect spans 0.25 to 1 and the sprite is 300 * avatar_scale
			// tall.
			float cuttex_height = tex.height - _parent.player.animation.center_y - avatar_cut_length;
			
			// tex.height cut avatar_cut_length
			Rect cuttex_rect = new Rect (
				0, 
				cuttex_height / tex.height,
				1,
				1 - cuttex_height / tex.height
			);
						
			// The UV rect has already been built from the unclamped value; the clamp only affects
			// the sprite height below.
			if (cuttex_height <= 0) {
				cuttex_height = 0;
			}
			
			Component[] comps = player_object.GetComponentsInChildren (typeof(LHSpriteManager));
			foreach (LHSpriteManager obj in comps) {
				obj.SetTexture (tex, tex.width * avatar_scale, (tex.height - cuttex_height) * avatar_scale);
				obj.SetUVs (cuttex_rect);
			}
		});
		
		// enemy textures
		AssetBundleManager.instance.loadTexture (AssetType.RAID_ENEMY, _parent.enemy.raid_enemy_id, _parent.enemy.image_version, gameObject, delegate(Texture2D tex) {
			// Each enemy sprite loses enemy_cut_length from its height, and its UVs start at
			// enemy_cut_length divided by the sprite height read after SetTexture; e.g. with 20
			// over 200 the rect covers 0.1 to 1.
			Component[] comps = raid_object.GetComponentsInChildren (typeof(LHSpriteManager));
			foreach (LHSpriteManager obj in comps) {
				obj.SetTexture (tex, obj.width, obj.height - enemy_cut_length);
				// tex.height cut enemy_cut_length
				float fix_height = enemy_cut_length / obj.height;
				obj.SetUVs (new Rect (
					0,
					fix_height,
					1,
					1 - fix_height
				));
			}
		});
	}
	
	private void _setUnitLabels ()
	{
		// ラベルのセット
		string enemy_name = NwEnemyConfig.battle_mode == NwEnemyConfig.BattleMode.PVP ? 
			_parent.other.nickname : _parent.enemy.name ;
		
		// In PvP the enemy label shows the opponent's nickname from other, otherwise the raid
		// enemy's name; both labels need an LHText component.
		player_label.gameObject.GetComponent <LHText> ().setTextValue (_parent.player.nickname);
		enemy_label.gameObject.GetComponent <LHText> ().setTextValue (enemy_name);
	}
	
	protected void cb_endLogic ()
	{
		// Destroying this object and loading RaidBattle both wait for the load effect's callback,
		// so the switch happens behind the effect.
		LoadEffectManager.instance.create (LoadEffectManager.EffectType.STATUS_EFFECT, delegate() {
			
			// 本体
			Destroy (gameObject);
			
			// 次のシーンへ
			SceneManager.instance.loadAdditive ("RaidBattle");

			LoadEffectManager.instance.absoluteRelease (null, 1.0f);
		}, 0.8f);
	}
}
