/*
 * Renders one raid enemy row. It loads the discoverer's avatar and the enemy thumbnail
 * asynchronously, and picks the window pattern, button color, button text and time text from the
 * enemy status. It also shows name, level, HP ratio and a help plate. The next button passes the
 * stored enemy id to the caller's delegate, and the detail button requests the discoverer's user
 * data before loading the Status scene.
 */
using UnityEngine;

public class RaidListItem : MonoBehaviour
{
	public delegate void PushButtonDelegate (long id);
	private PushButtonDelegate _push_delegate;

	public LHScrollItem item;
	
	public LHSpriteManager window;
	
	public LHSimpleSprite player_sprite;

	public LHSimpleSprite enemy_sprite;
	
	public LHSpriteManager enemy_frame;
	
	public LHSpriteManager enemy_label;

	public Vector2[] enemy_label_sizes;

	public SpriteText time_text;
	
	public SpriteText monster_name_text;
	
	public SpriteText monster_level_text;
	
	public SpriteText player_name_text;
	
	public LHCommonButton next_button;
	
	public SpriteText discovery_text;
	
	public UIProgressBar enemy_hp_bar;
	
	public LHSpriteManager can_help_plate;

	private long _user_id;
	
	private long _enemy_id;

	public void setData (NwDataRaidEnemyList listData, PushButtonDelegate del = null)
	{
		_push_delegate = del;
		
		_user_id = listData.encounter.id;
		
		// _user_id keeps the encounter user's id for the detail request, and _enemy_id keeps the
		// list entry's id for the next button.
		_enemy_id = listData.id;

		// 画像のセット
		AssetBundleManager.instance.loadTexture (AssetType.JOB_AVATAR_S, listData.encounter.job_avatar_id, listData.encounter.image_version, gameObject, delegate(Texture2D tex) {
			player_sprite.SetTexture (tex, player_sprite.width, player_sprite.height);
		});

		AssetBundleManager.instance.loadTexture (AssetType.RAID_ENEMY_S, listData.raid_enemy_id, listData.image_version, gameObject, delegate(Texture2D tex) {
			enemy_sprite.SetTexture (tex, enemy_sprite.width, enemy_sprite.height);
		});

		// メインパーツのパターン設定
		int type = (int)listData.status;
		
		// 出現時刻
		string date_str = TimeManager.getFormatDateTimeString (listData.encountered_time, TextManager.getText ("raid_time_format"));
		
		// The same status integer later indexes enemy_label_sizes and the label animation, so
		// enemy_label_sizes needs an entry for every status value, including ones that fall to
		// default here.
		switch (listData.status) {
		case NwEnemyConfig.EnemyStatus.NONE:

			// 戦う
			window.setAnim (0, 0);
			next_button.changeType (LHCommonButton.ColorType.YELLOW);
			next_button.setTextValue (TextManager.getText ("raid_list_battle"));
			
			// At 60 seconds or more the value is whole minutes with unit entry 4, else seconds
			// with unit entry 5; e.g. 150 gives 150 / 60 = 2, and 45 gives 45 % 60 = 45.
			if (listData.expiry_second >= 60) {
				time_text.Text = string.Format (TextManager.getText ("raid_list_battle_time_label"), date_str, listData.expiry_second / 60, TextManager.getArrText ("common_time_format") [4]);
			} else {
				time_text.Text = string.Format (TextManager.getText ("raid_list_battle_time_label"), date_str, listData.expiry_second % 60, TextManager.getArrText ("common_time_format") [5]);
			}

			break;
		case NwEnemyConfig.EnemyStatus.DEAD:

			// OKボタン

			window.setAnim (0, 1);
			next_button.changeType (LHCommonButton.ColorType.GRAY);
			next_button.setTextValue (TextManager.getText ("common_button_ok"));
			time_text.Text = string.Format (TextManager.getText ("raid_list_other_time_label"), date_str);

			break;
		case NwEnemyConfig.EnemyStatus.SEALED:
			
			window.setAnim (0, 1);
			
			// A sealed enemy with receive_treasure_flag set gets the BIG award button; otherwise
			// it gets the same gray OK button as a dead enemy.
			if (listData.receive_treasure_flag) {
				next_button.changeType (LHCommonButton.ColorType.BIG);
				next_button.setTextValue (TextManager.getText ("raid_list_award"));
			} else {
				next_button.changeType (LHCommonButton.ColorType.GRAY);
				next_button.setTextValue (TextManager.getText ("common_button_ok"));
			}
			
			time_text.Text = string.Format (TextManager.getText ("raid_list_other_time_label"), date_str);
			
			break;
		default:
			break;
		}

		// ヘッダーラベルのセット
		enemy_label.SetSize (enemy_label_sizes [type].x, enemy_label_sizes [type].y);
		enemy_label.setAnim (0, type);
		
		// 枠
		enemy_frame.setAnim (0, (int)listData.kind - 1);
		
		discovery_text.Text = TextManager.getText ("raid_list_discovery");
			
		monster_name_text.Text = listData.name;
		monster_level_text.Text = string.Format (TextManager.getText ("raid_list_enemy_level"), listData.level);
		
		player_name_text.Text = listData.encounter.nickname;
		
		// The float casts keep the ratio from becoming integer division; e.g. 300 of 1200 life
		// points fills the bar to 0.25.
		enemy_hp_bar.Value = (float)listData.life_point / (float)listData.max_life_point;

		// 助っ人が使用可能かどうか
		setCanHelpActive (listData);
	}

	protected void cb_pushNext ()
	{
		// With no delegate (setData's default null), pushing does nothing.
		if (_push_delegate != null) {
			_push_delegate (_enemy_id);
		}
	}

	/// <summary>
	/// Requests data for the encounter user id stored in setData. Only on success does it open a
	/// load effect and then load Status; a network error is ignored here.
	/// </summary>
	protected void cb_pushDetail ()
	{
		NwUserData cmd = NetworkManager.instance.getNwUserData ();
		cmd.setCallBack (delegate() {
			
			LoadEffectManager.instance.create (delegate() {
				SceneManager.instance.load ("Status");
			});
			
		}, delegate(NetworkManager.NetworkError err) {
			
		});

		cmd.execCmd (_user_id);
	}
	
	/// <summary>
	/// An own enemy that was already raided shows plate frame 0, and someone else's enemy that was
	/// already rescued shows frame 1. Any other case deactivates the plate, and nothing here turns
	/// it back on.
	/// </summary>
	protected void setCanHelpActive (NwDataRaidEnemyList data)
	{
		if (data.mine_flg && data.raided_flg) {
			// 助っ人が使った
			can_help_plate.setAnim (0, 0);

		} else if (!data.mine_flg && data.resucued_flg) {
			// 他人の敵でもう助ける事ができなかった
			can_help_plate.setAnim (0, 1);

		} else {
			can_help_plate.gameObject.SetActive (false);
		}
	}
}
