/*
 * One row of the raid battle history. setData stores the player's id and fills the name, level,
 * battle-count and damage labels from a log entry. It also starts an avatar load that paints the
 * sprite when the texture arrives. The detail button sends the stored id in a user-data request,
 * and once that succeeds it opens the Status scene behind a loading effect.
 */
using UnityEngine;

public class RaidTopHistoryItem : MonoBehaviour {

	//PUBLIC==========
	//LHScrollItem
	public LHScrollItem item;
	//プレイヤー画像
	public LHSimpleSprite player_sprite;
	//ユーザー名のテキスト
	public SpriteText user_name_text;
	//レベルのテキスト
	public SpriteText level_text;
	//ダメージのテキスト
	public SpriteText damage_text;
	//戦闘回数
	public SpriteText battle_count_text;
	//戦闘回数の数字
	public SpriteText battle_count_value;
	//戦闘回数の単位
	public SpriteText battle_count_unit;
	//ダメージの数字表示
	public LHNumber damage_number;

	//PRIVATE==========
	//ユーザーID
	private long _user_id;

	//外部委託データをセット
	public void setData(NwDataRaidEnemyLog data) {
		//プレイヤーIDを覚えておく;
		_user_id = data.user_id;
		//ユーザー名をセット;
		user_name_text.Text = data.nickname;
		//レベルをセット;
		level_text.Text = string.Format(TextManager.getText("raid_history_level"), data.level);
		//ダメージのテキストセット;
		damage_text.Text = TextManager.getText("raid_history_damage");
		//戦闘回数のテキストセット;
		battle_count_text.Text = TextManager.getText("raid_history_battle_count");
		//戦闘回数をセット;
		battle_count_value.Text = data.battle_count.ToString();
		//戦闘回数 単位をセット;
		battle_count_unit.Text = TextManager.getText("raid_history_battle_count_unit");
		//ダメージの数字をセット;
		damage_number.setNumber(data.damage_point);
		//アバター画像読み込み
		AssetBundleManager.instance.loadTexture(AssetType.AVATAR, data.job_avatar_id, data.job_avatar_image_version, gameObject, delegate(Texture2D tex) {
			// The texture is fitted to the sprite's current width and height, with each truncated
			// to a whole number by the int cast.
			player_sprite.SetTexture(tex, (int)player_sprite.width, (int)player_sprite.height);
		});
	}


	//詳細をプッシュ
	protected void cb_pushDetail() {
		//ユーザー情報取得のNwCmd;
		NwUserData cmd = NetworkManager.instance.getNwUserData();
		cmd.setCallBack(delegate () {
			LoadEffectManager.instance.create(delegate() {
				//ステータス画面に遷移;
				SceneManager.instance.load("Status");
			});
		},delegate (NetworkManager.NetworkError err) {
			return;
		});
		// Sends the id saved by setData, which is 0 if setData has not run yet.
		cmd.execCmd(_user_id);
	}
}
