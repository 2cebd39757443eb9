/*
 * Lets a guild master rename the guild, edit its comment and dissolve it, with each button shown
 * according to a viewer permission flag. setDefaultData must run first to cache the guild id and
 * name. Edits take two steps: the text-field callbacks only update the labels (and _change_name),
 * and the start...Connect methods later send the label text to the server. Successful edits set
 * GuildManager.IsReload. Dissolving asks twice, then returns to the previous phase on success or
 * on an INCONSISTENT error.
 */
using UnityEngine;

//-----------------------------------------------------------------------------
// 説明		: ギルドマスター設定クラス
// 機能概要 	: ギルドマスターは
//            ：各種設定(ギルドの名前、コメント、解散)が出来ます。
// 作成日		: 2014/06/09
//-----------------------------------------------------------------------------
public class GuildSettingManager : SceneBoardBase
{
    public LHText txt_guild_name;           // ギルドの名称
    public SpriteText txt_guild_comment;    // ギルドのコメント(説明)

    private long _guild_id;                 // ギルドのID
    /// <summary>
    /// _change_name holds the pending name from the text field, and _cur_name holds the last name
    /// the server accepted; dissolve messages use _cur_name.
    /// </summary>
    private string _change_name;            // 変更後
    private string _cur_name;               // 元名称

    // コールバック一覧
    public LHButton btn_name;           // ギルド名の変更ボタン
    public LHButton btn_comment;        // ギルドコメント変更ボタン
    public LHButton btn_dissolve;       // ギルド解散ボタン

    //-----------------------------------------------------------------------------
    // 説明		: ギルド情報をディフォルトでセットする
    // 引数		: guildId	ギルドのID
    // 引数		: name		ギルド名
    // 引数		: comment	ギルドの説明
    // 引数		: isDissolve 解散ボタンを押す権利があるか
    //-----------------------------------------------------------------------------
    public void setDefaultData(long guildId, string name, string comment, bool isDissolve = true)
    {
        this._guild_id = guildId;
        // Both names start equal, so no name is pending until cbSetName runs.
        this._change_name = this._cur_name = name;

        // 基本情報セット
        txt_guild_name.Text = name;
        txt_guild_comment.Text = comment;

        // Each button's visibility follows its own flag from the viewer cached by the guild data
        // command.
        _setBtnsActive();
    }

    private void _setBtnsActive()
    {
        // ギルド変更権限取得(guildID)
        NwSDataGuildViewer viewer = NetworkManager.instance.getNwGuildData().getViewer();

        // 名称変更
        btn_name.setActive(viewer.edit_name_perm_flg);

        // コメント(説明)変更
        btn_comment.setActive(viewer.edit_comment_perm_flg);

        // ギルド解散ボタン
        btn_dissolve.setActive(viewer.dissolve_perm_flg);
    }

	//-----------------------------------------------------------------------------
	// 説明	: ギルド名を変更するのボタンが押されたときに呼ばれる
	//-----------------------------------------------------------------------------
	public void cb_name_chg()
	{
        TextFieldOptions options;

        string centerText = this.txt_guild_name.Text;
        // The current label text goes into the options, and cbSetName receives the entered text.
        options = new TextFieldOptions(TextManager.getText("guild_name_change_title"), false, 10, this.cbSetName, default(KeyboardType), centerText);
        TextFieldManager.Instance.showWindow(false, options);
	}

	//-----------------------------------------------------------------------------
	// 説明	: ギルド名入力の後の処理
	// 引数	: txt	入力した後テキスト
	//-----------------------------------------------------------------------------
	private void cbSetName(string txt)
	{
        this._change_name = txt;
        // Only the label and _change_name change here; nothing is sent until
        // startChangeNameConnect.
        this.txt_guild_name.setTextValue(txt);
		TextFieldManager.Instance.closeWindow();
	}

	//-----------------------------------------------------------------------------
	// 説明	: ギルド名変更通信
	//-----------------------------------------------------------------------------
	private void startChangeNameConnect()
	{
		// Sends the label text, which cbSetName keeps equal to _change_name. An empty label shows
		// a prompt instead of sending a request.
		string tmpName = txt_guild_name.Text;
		
		//ギルド名が入力されてたらセット式の通信をする
		if(!string.IsNullOrEmpty(tmpName))
		{
			NwGuildNameEdit cmd = NetworkManager.instance.getNwGuildNameEdit();
			cmd.setCallBack(successChangeNameConnect, errorChangeNameConnect);
			cmd.execCmd(_guild_id, tmpName);			
		}
		else
		{
			PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText("guild_setting_text_name"), true);
		}
	}
	
	//-----------------------------------------------------------------------------
	// 説明	: ギルド変更成功
	//-----------------------------------------------------------------------------
	private void successChangeNameConnect()
	{
        this.txt_guild_name.setTextValue(this._change_name);
        // The pending name becomes the current one, so later dissolve messages show it.
        this._cur_name = this._change_name;

		// スケジュールが未だ埋まってないので今のうちに更新をしたい感じにしておく。
		GuildManager.IsReload = true;
	
		PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText("guild_name_change_result"), true);
		PopUpWindowManager.Instance.setCallback(() => this.closeTextWindow());
	}

	//-----------------------------------------------------------------------------
	// 説明	: ギルド名変更失敗
	// 引数	: error	エラー種類
	//-----------------------------------------------------------------------------
	private void errorChangeNameConnect(NetworkManager.NetworkError error)
	{
        // Only INCONSISTENT errors show a message; other errors leave the screen unchanged here.
        if(error == NetworkManager.NetworkError.INCONSISTENT)
		{
			PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText("error_guild_name_has_not_edit_permission"), true);
		}
	}

	//-----------------------------------------------------------------------------
	// 説明	: ギルド説明を変更するのボタンが押されたときに呼ばれる
	//-----------------------------------------------------------------------------
	public void cb_comment_chg()
	{
        TextFieldOptions options;
        string centerText = this.txt_guild_comment.Text;
        // Differs from the name dialog in its second and third arguments, true and 50 instead of
        // false and 10.
        options = new TextFieldOptions(TextManager.getText("guild_comment_change_title"), true, 50, this.cbSetComment, default(KeyboardType), centerText);
        TextFieldManager.Instance.showWindow(false, options);
	}
	
	//-----------------------------------------------------------------------------
	// 説明	: ギルド説明変更時のコールバック
	// 引数	: txt	入力した後のテキスト
	//-----------------------------------------------------------------------------
	private void cbSetComment(string txt)
	{
        // The label is the only store for the pending comment; startChangeMessageConnect reads it
        // from there.
        this.txt_guild_comment.Text = txt;
        TextFieldManager.Instance.closeWindow();
	}

	//-----------------------------------------------------------------------------
	// 説明	: ギルド説明変更通信
	//-----------------------------------------------------------------------------
	private void startChangeMessageConnect()
	{
		//コメントが入ってたらセット式の通信をする
		if(!string.IsNullOrEmpty(txt_guild_comment.Text))
		{
			NwGuildMessageEdit cmd = NetworkManager.instance.getNwGuildMessageEdit();
			cmd.setCallBack(successChangeMessageConnect, errorChangeMessageConnect);
			cmd.execCmd(_guild_id, txt_guild_comment.Text);
		}
		else
		{
			PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText("guild_setting_text_comment"), true);
		}
	}

	//-----------------------------------------------------------------------------
	// 説明	: ギルド説明変更成功
	//-----------------------------------------------------------------------------
	private void successChangeMessageConnect()
	{
		// スケジュールが未だ埋まってないので今のうちに更新をしたい感じにしておく。
		GuildManager.IsReload = true;
		
		PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText("guild_comment_change_result"), true);
		PopUpWindowManager.Instance.setCallback(() => this.closeTextWindow());
	}

	//-----------------------------------------------------------------------------
	// 説明	: ギルド説明変更失敗
	// 引数	: error	エラー種類
	//-----------------------------------------------------------------------------
	private void errorChangeMessageConnect(NetworkManager.NetworkError error)
	{
        // A message appears only for an INCONSISTENT error whose type is HAS_NOT_EDIT_PERMISSION;
        // every other case shows nothing.
        if (error == NetworkManager.NetworkError.INCONSISTENT)
        {
            NwGuildMessageEdit cmd = NetworkManager.instance.getNwGuildMessageEdit();
            if (cmd.getError() == NwGuildMessageEdit.ErrorType.HAS_NOT_EDIT_PERMISSION)
			{
				PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText("error_guild_comment_not_edit"), true);
			}
		}
	}
    private void closeTextWindow()
    {
        TextFieldManager.Instance.closeWindow();
    }
	

	//-----------------------------------------------------------------------------
	// 説明	: ギルド解散のボタンが押されたときに呼ばれる
	//-----------------------------------------------------------------------------
	public void cb_dismissal()
	{
		// ギルド名の取得
		string msg = string.Format(TextManager.getText("guild_dissolve_confirm"), this._cur_name);
		// A yes on the first confirmation opens a second one, and only that second yes starts the
		// dissolve request.
		PopUpWindowManager.Instance.doubleButtonPopup(msg, false);
		PopUpWindowManager.Instance.setCallback(() =>
		                                        {
		                                        	// Reassigns the captured msg local after the first
		                                        	// popup has already used it.
		                                        	msg = TextManager.getText("guild_dissolve_confirm2");
													PopUpWindowManager.Instance.doubleButtonPopup(msg, false);
													PopUpWindowManager.Instance.setCallback(() => startDissolveConnect());
												});
	}
	
	//-----------------------------------------------------------------------------
	// 説明	: ギルド解散通信
	//-----------------------------------------------------------------------------
	private void startDissolveConnect()
	{
		NwGuildDissolve cmd = NetworkManager.instance.getNwGuildDissolve();
		cmd.setCallBack(successDissolveConnect, errorDissolveConnect);
		cmd.execCmd(_guild_id);
	}
	
	//-----------------------------------------------------------------------------
	// 説明	: ギルド解散通信成功
	//-----------------------------------------------------------------------------
	private void successDissolveConnect()
	{
		// _cur_name is the last accepted name, not an edit still waiting to be sent.
		string msg = string.Format(TextManager.getText("guild_dissolve_result"), this._cur_name);
		PopUpWindowManager.Instance.singleButtonPopup(msg, true);
		PopUpWindowManager.Instance.setCallback(() => backPhase());
	}
	
	//-----------------------------------------------------------------------------
	// 説明	: ギルド解散通信失敗
	// 引数	: error	エラー種類
	//-----------------------------------------------------------------------------
	private void errorDissolveConnect(NetworkManager.NetworkError error)
	{
        if (error == NetworkManager.NetworkError.INCONSISTENT)
        {
            NwGuildDissolve.ErrorType errType = NetworkManager.instance.getNwGuildDissolve().getError();
			
			// The key is the prefix plus the error type's name in lower case; closing the popup
			// goes back just as after a success.
			string msg = TextManager.getText("error_guild_dissolve_" + errType.ToString().ToLower());

			PopUpWindowManager.Instance.singleButtonPopup(msg, true);
			PopUpWindowManager.Instance.setCallback(() => backPhase());
        }
	}

	//-----------------------------------------------------------------------------
	// 説明	: 前の画面に戻る
	//-----------------------------------------------------------------------------
	private void backPhase()
	{
		GuildManager gm = FindObjectOfType(typeof(GuildManager)) as GuildManager;
		// The reload flag is set before gm.backPhase so it is already true when GuildManager
		// handles the return. FindObjectOfType must find a GuildManager, or gm is null.
		GuildManager.IsReload = true;
		gm.backPhase();
	}
}
