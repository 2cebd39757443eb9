/*
 * Shows the greeting list and deletes entries from it. createList rebuilds the rows from the data
 * the NwGreetList command already holds. A delete tap on a row calls showConfirmWindow, which
 * stores the id and row index and opens a two-button popup. Confirming runs startDeleteConnect,
 * and on success the stored index is removed from the list. The scroll list is disabled while the
 * popup is open and enabled again through closeConfirmWindow.
 */
using UnityEngine;

public class GreetList : SceneBoardBase
{
	public			GreetContainer			container_obj			= null;
	public			LHScrollList			scroll_list				= null;

	private			NwGreetList				_cmd_greet_list			= null;

	private long	_delete_id	= 0;
	private int		_delete_idx = 0;

	public void createList( bool isMine )
	{
		_cmd_greet_list = NetworkManager.instance.getNwGreetList();

		scroll_list.clearList();
		// If there is no data, the list stays empty because it was cleared just above.
		var data = _cmd_greet_list.getData();
		if( data != null )
		{
			for(int i = 0, MAX = data.Length;i < MAX;i++)
			{
				var obj = Instantiate( container_obj ) as GreetContainer;
				if( isMine )
				{
					// When isMine is true, every row gets a delete button. Otherwise only rows
					// written by the current user (UserData.userId) get one.
					obj.setData( data[i], showConfirmWindow, isMine );
				}
				else
				{
					obj.setData( data[i], showConfirmWindow, UserData.userId == data[i].user.id );
				}
				scroll_list.addItem( obj.GetComponent<LHScrollItem>() );
			}
		}
	}

	public void showConfirmWindow( long greetId, int itemIdx )
	{
		scroll_list.is_enabled = false;
		// These fields carry the target from the popup to the server reply, so opening a second
		// confirm before the reply overwrites them.
		_delete_id	= greetId;
		_delete_idx = itemIdx;
		PopUpWindowManager.Instance.doubleButtonPopup( TextManager.getText("greet_delete_confirm") );
		PopUpWindowManager.Instance.setCallback(
			startDeleteConnect,
			closeConfirmWindow
		);
		PopUpWindowManager.Instance.setSize( Vector2.zero, new Vector2( 108, 40 ) );
	}

	public void closeConfirmWindow()
	{
		scroll_list.is_enabled = true;
	}

	#region ------------------------------ CONNECT -------------------------------

	public void startDeleteConnect()
	{
		var cmd = NetworkManager.instance.getNwGreetDelete();
		cmd.setCallBack(
			successDeleteConnect,
			errorDeleteConnect
		);
		cmd.execCmd(UserData.userId, _delete_id);
	}

	private void successDeleteConnect()
	{
		PopUpWindowManager.Instance.singleButtonPopup( TextManager.getText("greet_delete_result") );
		// When the result popup is closed, closeConfirmWindow runs and enables scrolling again.
		PopUpWindowManager.Instance.setCallback(
			closeConfirmWindow
		);
		// Removes the row by the index captured when delete was tapped.
		scroll_list.removeItem( _delete_idx );
	}

	private void errorDeleteConnect( NetworkManager.NetworkError error )
	{
		// Only SERVER_ERROR shows a message here; other error kinds show no popup.
		if( error == NetworkManager.NetworkError.SERVER_ERROR )
		{
			// 処理が異なった際に対応
			NwGreetDelete.ErrorType type = NetworkManager.instance.getNwGreetDelete().getError();
			// The text key is built from the error type's name in lower case. For example, a type
			// named FOO reads "error_greet_delete_foo".
			string mes = TextManager.getText( "error_greet_delete_" + type.ToString().ToLower() );
			PopUpWindowManager.Instance.singleButtonPopup( mes );
		}
	}

	#endregion
}
