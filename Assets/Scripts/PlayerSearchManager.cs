/*
 * Lets the player enter a user ID, search the server for it and show the result on a
 * PlayerSearchBoard. The entered text is stored in _search_id and shown in txt_id. The board is
 * hidden before each search and after a failure, and it is shown only when a user comes back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerSearchManager : SceneBoardBase
{
	public PlayerSearchBoard player_board;
	public TitleHeaderManager header;
	public SpriteText txt_id;
	
	private string _search_id;
	private NwSearchUser _cmd_search_user;
	
	private IEnumerator Start()
	{
		while(!GameController.is_ready) yield return 0;

		FooterManager.instance.show();
		BackGroundManager.instance.change(BackGroundManager.BgType.TREASURE_1, new Color(), false);
		this.player_board.gameObject.SetActive(false);
		this.txt_id.Text = string.Empty;
		this.header.setHeader(TextManager.getText("guild_button_player_search"),this.backPhase,false,"0");
		LoadEffectManager.instance.release();
	}
	
	public void showIdWindow()
	{
		TextFieldOptions options = new TextFieldOptions(
			string.Empty,
			false,
			10,
			this.setSearchID,
			KeyboardType.numbersAndPunctuation,
			string.Empty,
			string.Empty,
			null
		);
		TextFieldManager.Instance.showWindow(false, options);
	}
	
	private void setSearchID( string txt )
	{
		// The window is closed here, after the text is stored for the search.
		this._search_id = txt;
		this.txt_id.Text = txt;
		TextFieldManager.Instance.closeWindow();
	}
	
	private void startSearchConnect()
	{
		// Checks the displayed text rather than _search_id; an empty field shows an error popup
		// instead of searching.
		if (!string.IsNullOrEmpty(txt_id.Text))
		{
			// Hidden first so a failed or empty search does not leave the previous result on
			// screen.
			this.player_board.gameObject.SetActive(false);
			this._cmd_search_user = NetworkManager.instance.getNwSearchUser();
			this._cmd_search_user.setCallBack(this.successSearchConnect,delegate (NetworkManager.NetworkError error) { this.player_board.gameObject.SetActive(false); });
			this._cmd_search_user.execCmd(this._search_id);
		}
		else
		{
			PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText("invite_popup_button_error"));
		}
	}
	
	private void successSearchConnect()
	{
		txt_id.Text = _search_id;
		NwDataSearchUser data = this._cmd_search_user.getData();
		NwSDataGuildViewer viewer = this._cmd_search_user.getViewer();
		
		// A response with no result_user leads to a not-found popup instead of the board.
		if(data.result_user != null) {
			this.player_board.gameObject.SetActive(true);
			this.player_board.setData(data, viewer);
			TextFieldManager.Instance.closeWindow();
		} else {
			PopUpWindowManager.Instance.singleButtonPopup( TextManager.getText("user_search_not_found"));
			this.player_board.gameObject.SetActive(false);
		}
		
	}
	
	public void backPhase()
	{
		SceneManager.instance.loadPrevSceneAsync();
	}
}
