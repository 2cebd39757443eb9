/*
 * Confirmation popup for a chosen name. Confirming sends a user create request, stores the
 * returned id, user name and password, and passes the name to the callback before the popup
 * destroys itself. Retaking destroys it without calling back.
 */
using UnityEngine;

public class RegisterPopupWindow : MonoBehaviour
{
	public delegate void ConformDel(string name);
	private ConformDel _end_del;

	public SpriteText name_txt = null;

	public void setData(string name, ConformDel del)
	{
		name_txt.Text = name;
		_end_del = del;
	}

	private void pushConform()
	{
		startConnect();
	}

	private void pushRetake()
	{
		closeWindow(string.Empty);
	}

	private void startConnect()
	{
		NwUserCreate cmd = NetworkManager.instance.getNwUserCreate();
		cmd.setCallBack(new CmdSuccessCallBack(() =>
		{
			UserData.userId = cmd.getData().id;
			UserData.userName = cmd.getData().username;
			UserData.password = cmd.getData().password;
			closeWindow(name_txt.Text);
		}), new CmdFailedCallBack((NetworkManager.NetworkError error) =>
		{
		}));
		cmd.execCmd(name_txt.Text);
	}

	public void closeWindow(string txt)
	{
		// Empty text stands for a cancel, so the callback is skipped.
		if (string.IsNullOrEmpty(txt) == false)
		{
			_end_del(txt);
		}

		Destroy(gameObject);
	}
}
