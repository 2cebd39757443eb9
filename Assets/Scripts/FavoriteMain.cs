/*
 * Builds the favorites screen. Once the game is ready it sets up sound, footer, background and
 * header, then either fetches the list from the server or reuses what the shared NwFavoritesList
 * command already holds. createData copies the result into _user_list, and createList sorts it by
 * the current mode and rebuilds the scroll list with one FavoriteContainer per user, wiring each
 * row's remove and greet buttons back here. Removing goes through a confirmation popup and a
 * delete request, then drops the same index from both lists. The sort dropdown and greeting window
 * disable scrolling until their callbacks re-enable it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FavoriteMain : MonoBehaviour
{
	public Color bg_color;

	public LHScrollList			scroll_list;
	public FavoriteContainer	favorite_container;

	public SpriteText			sort_text;

	/// <summary>
	/// Shared command object from NetworkManager; its isInit state decides in Start whether to
	/// connect or to reuse earlier data.
	/// </summary>
	private NwFavoritesList                 _cmd_list;
	/// <summary>
	/// Rows to display; after sorting, its order matches the scroll list, which the remove path
	/// relies on when it uses one index for both.
	/// </summary>
	private List<NwDataFavoritesList>       _user_list = new List<NwDataFavoritesList>();

	private NwFavoriteConfig.FavoriteSortMode _sort_mode;

	/// <summary>
	/// Target of the pending removal, kept between the confirmation popup and the delete response
	/// because those callbacks take no arguments.
	/// </summary>
	private NwDataFavoritesList				_remove_data;
	private int								_remove_index;

	public TitleHeaderManager               header;


	#region 初期化

	//=========================================================================
	//	初期化処理
	//=========================================================================
	IEnumerator Start()
	{
		while( !GameController.is_ready ) yield return 0;

		SoundManager.instance.playBgm( SoundManager.BgmType.GROWTH );
		FooterManager.instance.show();

		BackGroundManager.instance.change( BackGroundManager.BgType.PLAIN, bg_color );
		header.setHeader( TextManager.getText("favorite_title"), backScene );

		_cmd_list = NetworkManager.instance.getNwFavoritesList();

		if( _cmd_list.isInit() )
		{
			startConnect();	//データがない場合は通信をする、同じシーンに戻ってきた時はデータを再利用
		}
		else
		{
			createData();	//既にデータがあるときは通信をスキップしてデータを表示する
		}
	}

	//=========================================================================
	//	通信接続
	//=========================================================================
	private void startConnect()
	{
		// The error callback does nothing, so createData and the list build run only after a
		// successful fetch.
		_cmd_list.setCallBack( 
			createData,
			delegate( NetworkManager.NetworkError err ) {}
		);
		_cmd_list.execCmd( UserData.userId );	//自分のユーザーIDを送る
	}

	//=========================================================================
	//	データの追加
	//=========================================================================
	private void createData()
	{
		// getData may return null; then _user_list is left as it is and createList still runs,
		// clearing the rows and updating the sort label.
		NwDataFavoritesList[] cmdData = _cmd_list.getData();
		if( cmdData != null )
		{
			for( int i = 0, end = cmdData.Length; i < end; i++ )
			{
				_user_list.Add( cmdData[i] );
			}
		}

		// Reached on both the connect path and the reuse path, so the loading effect is released
		// either way.
		LoadEffectManager.instance.release();

		createList();
	}

	#endregion
	//=========================================================================


	#region ソート

	//=========================================================================
	//	リストの生成
	//=========================================================================
	public void createList()
	{
		// Clearing first makes createList safe to call again after a sort change; every row is
		// instantiated afresh each time.
		scroll_list.clearList();
		
		int num = _user_list.Count;
		// Sorting and row creation happen only for a non-empty list; an empty one just gets its
		// sort label updated.
		if ( num > 0 )
		{
			//ユーザーリストをソートする
			NwFavoriteConfig.sort(ref _user_list, _sort_mode);
			
			//ソートしたユーザーデータをリストに挿入します。
			for (int i = 0; i < num; i++)
			{
				FavoriteContainer favoriteContainer		= Instantiate( favorite_container ) as FavoriteContainer;
				// Each row gets this screen's remove and greet handlers, which receive the row's
				// data and scroll index.
				favoriteContainer.setData( _user_list[i], showRemoveWindow, showGreetWindow );
				scroll_list.addItem( favoriteContainer.GetComponent<LHScrollItem>() );
			}
		}
		setSortName();
	}

	//=========================================================================
	//	ソートの名前を更新
	//=========================================================================
	private void setSortName()
	{
		// The integer value of the sort mode indexes the list of sort names, so the enum order and
		// the name order must match.
		sort_text.Text = NwFavoriteConfig.getFavoriteSortList()[(int)_sort_mode];
	}


	//=========================================================================
	//	ソート用の窓を表示
	//=========================================================================
	private void showSortWindow()
	{
		// Scrolling stays off while the dropdown is open; callbackSortWindow turns it back on.
		scroll_list.is_enabled = false;
		DropAndBoxManager.instance.setItems( NwFavoriteConfig.getFavoriteSortList(), callbackSortWindow,(int)_sort_mode );
	}

	//=========================================================================
	//	ソートコールバック
	//=========================================================================
	private void callbackSortWindow( int index )
	{
		scroll_list.is_enabled = true;
		// The chosen index is cast straight to the enum, the same mapping setSortName uses.
		// Example: picking the second entry gives index 1, the mode with value 1, and the list is
		// rebuilt in that order.
		_sort_mode = ( NwFavoriteConfig.FavoriteSortMode )index;
		createList();
	}

	#endregion
	//=========================================================================


	#region PopUpWindow共通処理

	//=========================================================================
	//	PopUpWindow共通のキャンセルコールバック
	//=========================================================================
	private void closePopUpWindow()
	{
		activeScrollList();
	}

	//=========================================================================
	//	ScrollListをアクティブ
	//=========================================================================
	private void activeScrollList( string dummy="")
	{
		scroll_list.is_enabled = true;
	}

	#endregion
	//=========================================================================


	#region 削除機能

	//=========================================================================
	//	お気に入り削除確認ウィンドウ表示
	//=========================================================================
	private void showRemoveWindow( NwDataFavoritesList data, int index )
	{
		_remove_index	= index;
		_remove_data	= data;

		string msg = string.Format( TextManager.getText("favorite_remove_user"), _remove_data.nickname );
		PopUpWindowManager.Instance.doubleButtonPopup( msg );
		// Confirming starts the delete request; cancelling only re-enables scrolling.
		PopUpWindowManager.Instance.setCallback( startRemoveConnect, closePopUpWindow );
	}

	//=========================================================================
	//	お気に入り削除通信
	//=========================================================================
	private void startRemoveConnect()
	{
		NwFavoritesDelete cmd = NetworkManager.instance.getNwFavoritesDelete();
		cmd.setCallBack( successRemoveConnect, errorRemoveConnect );
		cmd.execCmd( _remove_data.id );	//削除対象ユーザーのIDを送る
	}

	//=========================================================================
	//	お気に入りの削除成功時
	//=========================================================================
	private void successRemoveConnect()
	{
		// The nickname is read here, before _remove_data is cleared below.
		string msg = string.Format( TextManager.getText("favorite_remove_result"), _remove_data.nickname );
		PopUpWindowManager.Instance.singleButtonPopup( msg );
		PopUpWindowManager.Instance.setCallback( closePopUpWindow,null );

		//リストの削除
		scroll_list.removeItem( _remove_index );
		// The scroll list and _user_list lose the same index together, so later indices stay
		// aligned between them.
		_user_list.RemoveAt( _remove_index );
		_remove_data = null;
	}

	//=========================================================================
	//	お気に入りの削除失敗時
	//=========================================================================
	private void errorRemoveConnect( NetworkManager.NetworkError error )
	{
		// Only a server error of type ALREADY_DELETED is handled; any other failure shows nothing
		// from this method.
		if( error == NetworkManager.NetworkError.SERVER_ERROR )
		{
			NwFavoritesDelete.ErrorType eType = NetworkManager.instance.getNwFavoritesDelete().getError();

			if( eType == NwFavoritesDelete.ErrorType.ALREADY_DELETED )
			{
				string msg = TextManager.getText("error_favorite_delete_alreay_deleted");
				PopUpWindowManager.Instance.singleButtonPopup( msg );
				// Closing this popup runs successRemoveConnect, so a user already deleted on the
				// server gets the removal result and is dropped from the list as if the delete had
				// succeeded.
				PopUpWindowManager.Instance.setCallback( successRemoveConnect,null );
			}
		}
	}

	#endregion

	//=========================================================================
	#region 挨拶機能

	//=========================================================================
	//	挨拶ダイアログ表示
	//=========================================================================
	private void showGreetWindow( NwDataFavoritesList data, int index )
	{
		// Scrolling stays off until the greeting succeeds or the window's cancel callback calls
		// activeScrollList.
		scroll_list.is_enabled = false;
		TextFieldManager.Instance.showGreetingWindow( TextManager.getText("favorite_greet_title"),data.id, successGreetConnect, activeScrollList);
	}

	//=========================================================================
	//	挨拶成功時
	//=========================================================================
	private void successGreetConnect( string txt )
	{
		// The greeting response is read from the shared NwGreetAction command, since this callback
		// only receives the typed text.
		NwDataGreetAction cmdData = NetworkManager.instance.getNwGreetAction().getData();
		int addedGachaPoint = cmdData.added_gacha_point;
		// Example: added_gacha_point 30 and got_gacha_point 10 give 20 as the first format
		// argument and 30 as the second.
		int gotGachaPoint = addedGachaPoint - cmdData.got_gacha_point;

		PopUpWindowManager.Instance.singleButtonPopup( string.Format( TextManager.getText("greet_result"), gotGachaPoint, addedGachaPoint) );
		TextFieldManager.Instance.closeWindow();
		activeScrollList();
	}

	#endregion

	#region 戻る

	//=========================================================================
	//	シーン破棄
	//=========================================================================
	private void backScene()
	{
		// Wired to the header's back action in Start.
		SceneManager.instance.loadPrevSceneAsync();
	}

	#endregion
}
