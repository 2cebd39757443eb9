/*
 * One row of the greeting list. setData fills the name and level labels, keeps the user's id and
 * starts an avatar load whose callback paints the sprite. The detail button sends that id in a
 * user-data request, which opens the Status scene on success.
 */
using UnityEngine;

public class RaidTopGreetingItem : MonoBehaviour {
	
	//PUBLIC==========
	//LHScrollItem
	public LHScrollItem item;
	//プレイヤーのSprite
	public LHSimpleSprite player_sprite;
	//ユーザー名のテキスト
	public SpriteText user_name_text;	
	//レベルのテキスト
	public SpriteText level_text;

	//PRIVATE==============
	//ユーザーID
	private long _user_id;


	//外部委託データをセット
	public void setData(NwSDataUser data) {
		//ユーザー名のテキストをセット;
		user_name_text.Text = data.nickname;
		//レベルのテキストをセット;
		level_text.Text = string.Format(TextManager.getText("raid_list_enemy_level"), data.level);
		//端末ユーザーのIDメモしておく
		_user_id = data.id;
		//アバター画像をダウンロード
		AssetBundleManager.instance.loadTexture(AssetType.AVATAR, (int)data.job_avatar_id, data.avatar_image_version, gameObject, delegate(Texture2D tex) {
			player_sprite.SetTexture(tex, (int)player_sprite.width, (int)player_sprite.height);
		});
	}
	
	
	//状態詳細プッシュ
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
		// _user_id is still 0 until setData has run, so the row must be filled before this button
		// is used.
		cmd.execCmd(_user_id);
	}
}
