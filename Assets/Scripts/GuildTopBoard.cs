/*
 * Fills the guild top board with the guild's details and the master's profile, and loads the
 * master's avatar texture into the sprite through a callback. The master id is kept so that
 * touchMaster can open that player's status screen.
 */
using UnityEngine;

//-----------------------------------------------------------------------------
// 説明	: ギルドのトップボード管理クラス
// 機能概要 : 報酬説明の表示と、ギルドの情報(ギルド情報と名称とメンバー数)
//       : とギルドマスターの情報を表示する。
// 作成日	: 2014/06/04
//-----------------------------------------------------------------------------
public class GuildTopBoard : MonoBehaviour
{
	public SpriteText txt_guild_name;           // ギルドの名前
	public SpriteText txt_guild_member_num;     // ギルドのメンバー数
	public SpriteText txt_guild_level;          // ギルドのレベル表記
	public SpriteText txt_master_award;         // ギルドマスターの称号
	public SpriteText	txt_master_name;           // ギルドマスター名
	public SpriteText	txt_master_level;          // ギルドマスターのレベル表記
	public SpriteText	txt_guild_comment;         // ギルドのコメント(説明)
    public LHSimpleSprite master_sprite;        // ギルドマスターのアイコン画像

	private long	_master_id;					// ギルドマスターのID

	//-----------------------------------------------------------------------------
	// 説明	: ギルド情報をセットする
	// 引数	: data	サーバから受け取ったギルド情報
	//-----------------------------------------------------------------------------
	public void setData(NwDataGuildData data)
	{
		// Stored for touchMaster, which reads it after setData has run.
		this._master_id = data.master_user.id;

		//ギルド情報をセット
		txt_guild_name.Text = data.name;
		txt_guild_comment.Text = data.message;
		txt_guild_level.Text = string.Format(TextManager.getText("guild_level_label"), data.level);
		// Shows member_count out of max_member_count through the localized format.
		txt_guild_member_num.Text = string.Format(TextManager.getText("guild_member_num_label"), data.member_count, data.max_member_count);

		//ギルドマスターの基本情報をセット
		txt_master_award.Text = data.master_user.award;
		txt_master_name.Text = data.master_user.nickname;
        txt_master_level.Text = string.Format(TextManager.getText("guild_master_level_label"), data.master_user.level);

		// ギルドマスターのアイコンをJobAvatar画像にセットする
		AssetBundleManager.instance.loadTexture(AssetType.JOB_AVATAR, data.master_user.job_avatar_id, 
			data.master_user.avatar_image_version, gameObject, setTexture);
	}
	
	/// <summary>
	/// Callback passed to loadTexture in setData together with this gameObject; it keeps the
	/// sprite's current width and height rather than the texture's size.
	/// </summary>
	public void setTexture(Texture2D tex)
	{
		master_sprite.SetTexture(tex, master_sprite.width, master_sprite.height);
	}

    private void touchMaster()
    {
        // Opens the Status screen with the master id stored by setData; before setData runs, that
        // id is 0.
        SceneManager.instance.startTopConnect("Status", true, null, null, _master_id);
    }

}
