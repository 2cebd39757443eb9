/*
 * Takes an existing account's id and password for an account transfer. Both values are entered
 * through text field windows, and the transfer button is enabled only when both are filled.
 * Transfer runs OAuth with the entered values. On success it stores them, clears the first
 * messages, ends the tutorial and fetches the configuration. It then shows a success popup and
 * runs a registration step before opening the my page scene.
 */
using UnityEngine;

public class TransferInputManager : MonoBehaviour
{
    public SpriteText transfer_id_txt = null;
	public SpriteText transfer_pwd_txt = null;
	public LHButton btn_transfer = null;

	private void Start()
	{
		btn_transfer.setActive(false);
	}

	private void pushTextBoxID()
	{
		TextFieldOptions option = new TextFieldOptions(string.Empty
			, false
			, 12
			, cbInputID
			, KeyboardType.NUMBER
			, transfer_id_txt.Text
			, string.Empty
			, closeTextFieldWindow);
		TextFieldManager.Instance.showWindow(false, option);
	}

	private void pushTextBoxPwd()
	{
		TextFieldOptions option = new TextFieldOptions(string.Empty
                                                      , false
                                                      , 8
                                                      , cbInputPwd
                                                      , KeyboardType.EmailAddress
                                                      , transfer_pwd_txt.Text
                                                      , string.Empty
                                                      , closeTextFieldWindow);
        TextFieldManager.Instance.showWindow(false, option);
    }

    private void cbInputID(string txt)
    {
        transfer_id_txt.Text = txt;
        closeTextFieldWindow(string.Empty);
		chkBtnActive();
    }

	private void cbInputPwd(string txt)
	{
		transfer_pwd_txt.Text = txt;
		closeTextFieldWindow(string.Empty);
		chkBtnActive();
	}

	private void chkBtnActive()
	{
		// Checked after each entry, so clearing either field disables the button again.
		btn_transfer.setActive((string.IsNullOrEmpty(transfer_id_txt.Text) == false && string.IsNullOrEmpty(transfer_pwd_txt.Text) == false));
	}
    private void closeTextFieldWindow(string text)
	{
		TextFieldManager.Instance.closeWindow();
	}

    private void pushTransfer()
	{
		startConnect();
	}

	private void startConnect()
	{
		NwOAuth cmd = NetworkManager.instance.getNwOAuth();
		cmd.setCallBack(new CmdSuccessCallBack(() =>
		{
			// Credentials are stored only after the server accepts them.
			UserData.userName = transfer_id_txt.Text;
			UserData.password = transfer_pwd_txt.Text;
			FirstMessageManager.instance.msgAllClear();
			TutorialManager.end();
            _getConfiguration();
		}), new CmdFailedCallBack((NetworkManager.NetworkError err) =>
		{
			// Only an inconsistent response with an invalid grant shows a popup; any other failure
			// does nothing here and leaves the player on this screen.
			if (err == NetworkManager.NetworkError.INCONSISTENT && cmd.getError() == NwOAuth.ErrorType.INVALID_GRANT)
			{
                PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText("register_popup_failed_transfer"), true);
				PopUpWindowManager.Instance.setCallback(() => {
                    //何も無いです
				});
			}
		}));
        cmd.is_transfer = true; //認証アプリ上でアカウント移行を行う場合にセットするフラグ
		cmd.execCmd(transfer_id_txt.Text, transfer_pwd_txt.Text);
	}

    private void _getConfiguration()
    {
        PushNotificationManager.save(); //OAuthは汎用コマンドのため、プッシュ通知の登録処理をここで行います

		NwConfiguration conf = NetworkManager.instance.getNwConfiguration();
		conf.setCallBack(new CmdSuccessCallBack(() => {
			PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText("register_popup_success_transfer"), true);
			// Registration and the move to the my page scene are tied to the success popup's
			// callback.
			PopUpWindowManager.Instance.setCallback(_registNakamap);
		}), new CmdFailedCallBack((NetworkManager.NetworkError err) => {
            // Configuration failures retry immediately, without any limit.
            _getConfiguration();
		}));
		conf.execCmd();
    }

	/**
	 * ナカマップに登録
	 */
	private void _registNakamap()
	{
		NakamapManager.instance.regist(() =>
		{
			SceneManager.instance.startTopConnect("MyPage");
		}, null, true);
	}
}
