/*
 * Runs the invitation-code screen. Start waits for GameController.is_ready, then sets up music,
 * footer, background and header before releasing the load effect. Entry goes cbPushTextBox, then
 * the text field, then cbPopupTextFix, which writes the code into txt_invite_id. cbPushSend sends
 * it only when non-empty; the result lands in cbConnectSuccess, which offers a jump to the Present
 * scene, or cbConnectFaild, which maps error types to message keys.
 */
using System.Collections;
using UnityEngine;

// 招待
public class InviteManager : MonoBehaviour {
	public Color			bg_color;
	public LHText			txt_invite_id;
	public TitleHeaderManager header;								// ヘッダー

	private NwInvitationsRegist	_cmd_invite;						// 招待コード登録用APIクラス

	// スタート
	public IEnumerator Start()
	{
		while(!GameController.is_ready)
		{
			// Yields one frame per check, so setup runs on the first frame after the game is
			// ready.
			yield return 0;
		}

		// BGM スタート
		SoundManager.instance.playBgm(SoundManager.BgmType.MENU);

		// フッター常時表示
		FooterManager.instance.show();

		// 背景を切り替える
		BackGroundManager.instance.change(BackGroundManager.BgType.MENU, this.bg_color);

		// ヘッダーメッセージ変更
		header.setHeader(TextManager.getText("invite_title"));
		// 戻るボタン無効にする
		header.enableBackBtn(false);

		// アニメーション終了
		LoadEffectManager.instance.release();
	}

	// API送信
	private void StartConnect()
	{
		_cmd_invite = NetworkManager.instance.getNwInvitationsRegist();
		_cmd_invite.setCallBack(this.cbConnectSuccess, this.cbConnectFaild);
		// Sends the label's current text as the code.
		_cmd_invite.execCmd(this.txt_invite_id.Text);
	}

	// 招待コードボタン押した
	private void cbPushTextBox()
	{
		TextFieldOptions option = new TextFieldOptions(
			TextManager.getText("invite_popup_textbox"), 
			false,
			10, 
			this.cbPopupTextFix, // OKコールバック 
			KeyboardType.NUMBER, 
			"", 
			"", 
			null
			);

		TextFieldManager.Instance.showWindow(false, option);
	}

	// 送信するボタン押した
	private void cbPushSend()
	{
		// 値チェック
		if (!string.IsNullOrEmpty(this.txt_invite_id.Text))
		{
			// 送信
			this.StartConnect();
		}
		else
		{
			// 入力促進ポップアップ
			PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText("invite_popup_button_error"), true, Vector2.zero, Vector2.zero);
		}
	}

	// もどるボタン押した
	private void cbPushBack()
	{
		// 前画面に戻って
		SceneManager.instance.loadPrevSceneAsync();
	}

	// 接続正常終了
	private void cbConnectSuccess()
	{
		// 招待正常終了ポップアップ
		PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText("invite_popup_success"), true, Vector2.zero, Vector2.zero);
		// Dismissing this popup leads to cbPopupPresentPush.
		PopUpWindowManager.Instance.setCallback(this.cbPopupPresentPush);
		PopUpWindowManager.Instance.setButtonText(TextManager.getText("invite_popup_button_present"));
		PopUpWindowManager.Instance.setButtonSize(new Vector2(150, 50));
	}
	
	// 接続異常終了
	private void cbConnectFaild(NetworkManager.NetworkError error)
	{
		// Any error type not matched below keeps this generic key.
		string textError = "error_connect_failed";

		switch (_cmd_invite.getError()) 
		{
			case NwInvitationsRegist.ErrorType.TUTORIAL_NOT_FINISHED:				// 招待インビテーションの期限切れ
				textError = "error_invite_not_finished";
				break;
			case NwInvitationsRegist.ErrorType.INVALID_ALIAS_ID:				// 招待インビテーションのキーが不正
				textError = "error_invite_invalid_id";
				break;
			case NwInvitationsRegist.ErrorType.CAMPAIGN_NOT_FOUND:			// 招待インビテーションのキーが存在しない
				textError = "error_invite_not_found";
				break;
			case NwInvitationsRegist.ErrorType.CAMPAIGN_REGISTERED:			// 招待コードはすでに登録済み
				textError = "error_invite_registered";
				break;
		}

		// 招待異常終了ポップアップ
		PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText(textError), true, Vector2.zero, Vector2.zero);

		// Sets the label explicitly to OK for the error popup.
		PopUpWindowManager.Instance.setButtonText(TextManager.getText("common_button_ok"));
	}

	// ポップアップ注入
	private void cbPopupTextFix(string str)
	{
		this.txt_invite_id.setTextValue(str);

		TextFieldManager.Instance.closeWindow();
	}

	// ポップアッププレゼントボックスボタン押した
	private void cbPopupPresentPush()
	{
		// Starts a 0.5 second fade before loading the Present scene.
		LoadEffectManager.instance.create(LoadEffectManager.EffectType.FADE, null, 0.5f);

		// プレゼントシーンに戻る
		SceneManager.instance.loadAsync("Present", "", "", true);    // プレゼントボックスを開く
	}
}
