/*
 * Collects a nickname through a text field, then confirms it in a popup that creates the user.
 * After that it authenticates, fetches the configuration and starts the job selection tutorial.
 * Each network step starts from the previous step's success callback. A failure of OAuth or of the
 * configuration request retries the same call at once.
 */
using UnityEngine;
using System.Collections;

public class RegisterCreateNameManager : MonoBehaviour
{
	public GameObject local_window = null;
	public SpriteText name_txt = null;
	public SpriteText warning_text = null;
	public LHButton confirm_btn = null;

	private IEnumerator Start()
	{
		while (GameController.is_ready == false)
		{
			yield return 0;
		}

		confirm_btn.setActive(false);
		warning_text.Text = TextManager.getText("register_warining_text");
	}

	private void pushTextBox()
	{
		string inputedStrings = name_txt.Text;
		TextFieldOptions option = new TextFieldOptions(TextManager.getText("register_name_insert_main"), false, 10, cbInputName, KeyboardType.DEFAULT, inputedStrings, TextManager.getText("register_name_insert_sub"), closeTextFieldWindow);
		TextFieldManager.Instance.showWindow(false, option);
	}

	private void cbInputName(string txt)
	{
		name_txt.Text = txt;
		// Confirm is allowed only for names of two or more characters.
		confirm_btn.setActive((txt.Length >= 2 && string.IsNullOrEmpty(name_txt.Text) == false));
		closeTextFieldWindow(string.Empty);
	}

	private void closeTextFieldWindow(string txt)
	{
		TextFieldManager.Instance.closeWindow();
	}

	private void pushConform()
	{
		if (string.IsNullOrEmpty(name_txt.Text) == false)
		{
			GameObject obj = Instantiate(local_window) as GameObject;
			RegisterPopupWindow wnd = obj.GetComponent<RegisterPopupWindow>();
			// The popup calls back with the name only after user creation succeeds.
			wnd.setData(name_txt.Text, createEndDelegate);
		}
	}

	private void createEndDelegate(string name)
	{
		UserData.nickname = name;
		_getOauthConnect();
	}

	private void _getOauthConnect()
	{
		NwOAuth oauth = NetworkManager.instance.getNwOAuth();
		// Retries on every failure, with no limit and no delay.
		oauth.setCallBack(new CmdSuccessCallBack(_getConfiguration), new CmdFailedCallBack((NetworkManager.NetworkError err) => {
			_getOauthConnect();
		}));
		oauth.execCmd(null, null);
	}

	private void _getConfiguration()
	{
		PushNotificationManager.save();	//OAuthは汎用コマンドのため、プッシュ通知の登録処理をここで行います

		NwConfiguration conf = NetworkManager.instance.getNwConfiguration();
		conf.setCallBack(new CmdSuccessCallBack(() => {
			TutorialManager.instance.StartScene(TutorialType.SELECT_JOB);
		}), new CmdFailedCallBack((NetworkManager.NetworkError err) => {
			_getConfiguration();
		}));
		conf.execCmd();
	}
}
