/*
 * Shows another player's guild page and offers the entry button only when the viewer has no guild.
 */
using UnityEngine;

//-----------------------------------------------------------------------------
// 説明	: ギルド管理クラス
//       : 他のプレイヤーのギルト情報画面管理クラス
// 作成日	: 2014/6/17
//-----------------------------------------------------------------------------
public class GuildOtherPageManager : MonoBehaviour
{
    public GuildTopBoard    top_board;            // ギルドトップの情報板
	public LHButton			btn_entry;			  // 入る為のボタン

	public void setData(NwDataGuildData data, NwSDataGuildViewer viewer)
	{	
		// 他のプレイヤーのギルドのトップページに情報をセット
        top_board.setData(data);

		//どこかのギルドに所属してない場合のみ入れる
		if(viewer.guild == null)
		{
			// A null viewer.guild means no membership; belonging to any guild hides the button.
			btn_entry.setActive(true);
		}
		else
		{
			btn_entry.setActive(false);
		}		
	}

	public void deactiveButton()
	{
		//加入中はボタンを消す
		btn_entry.setActive(false);
	}
}
