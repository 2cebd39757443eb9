/*
 * Shows the player's own guild page. It picks the master or general menu from the viewer's role
 * and permissions, then fills the top board and the guild id label.
 */
using UnityEngine;

//-----------------------------------------------------------------------------
// 説明	: ギルド管理クラス
//       : 自分のギルド情報画面管理クラス
// 作成日	: 2014/6/4
// 編集日	: 2014/12/13
//-----------------------------------------------------------------------------
public class GuildMinePageManager : MonoBehaviour
{
    public GuildTopBoard    top_board;
    public GameObject		general_menu;
    public GameObject		master_menu;

	public LHText			guild_id;

	public LHButton			btn_purge;
	public LHButton			btn_setting;
	public LHButton			btn_invite;

    private bool _is_master;

	public void setData(NwDataGuildData data)
	{
		// 副ギルドマスターの場合もmasterメニューを表示する
        bool isMaster = (data.master_user.id == UserData.userId);
		// Sub-masters also get the master menu; inside it, each button follows its own permission
		// flag.
		if (isMaster || data.sub_master_flag)
		{
			// マスターメニューが出る
            NwSDataGuildViewer viewer = NetworkManager.instance.getNwGuildData().getViewer();
			this.general_menu.SetActive(false);
			this.master_menu.SetActive(true);
			
			// 所属メンバーが自分だけの場合は追放ボタンを出さない
			NwGuildData guildData = NetworkManager.instance.getNwGuildData();
			int numMember = guildData.getViewer().guild.member_count;
			// Purge is offered only with purge permission and more than one member; for example,
			// member_count 1 hides the button.
			btn_purge.setActive( viewer.purge_perm_flg && (numMember > 1) );
			btn_invite.setActive( viewer.employ_perm_flg );
		}
		else
		{
			this.general_menu.SetActive(true);
			this.master_menu.SetActive(false);		
		}
		
		// ギルドのトップボードに情報をセット
        top_board.setData(data);
		guild_id.setTextValue(data.id.ToString());
	}

}
