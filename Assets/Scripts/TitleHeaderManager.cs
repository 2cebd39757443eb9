/*
 * Drives the title bar. setHeader fills the title and money texts and shows the money only on
 * request. It routes the back button through _pushBack to a stored callback, and enables the
 * button only when a callback is given.
 */
using UnityEngine;

// タイトルヘッダ（タイトル・戻るボタン・所持金）
public class TitleHeaderManager : MonoBehaviour
{
	public SpriteText txt_title;	// タイトル
	public SpriteText txt_money;	// 所持金
	public LHButton btn_back;		// 戻るボタン

	private DefaultCallback _back_del;

	public string Title
	{
		get { return txt_title.Text; }
		set { txt_title.Text = value; }
	}

	public string Money
	{
		get { return txt_money.Text; }
		set { txt_money.Text = value; }
	}

	// ヘッダ設定（戻るボタンはコールバックがある時だけ有効）
	public void setHeader(string title, DefaultCallback backPushCallback = null, bool isDispMoney = false, string money = "0")
	{
		Title = title;
		Money = money;
		txt_money.gameObject.SetActive(isDispMoney);

		_back_del = backPushCallback;
		// Registered again on each call, while _pushBack always reads the latest stored callback.
		btn_back.setPushDelegate(_pushBack);
		enableBackBtn(backPushCallback != null);
	}

	public void enableBackBtn(bool isEnable)
	{
		btn_back.setActive(isEnable);
	}

	public void show()
	{
		gameObject.SetActive(true);
	}

	public void hide()
	{
		gameObject.SetActive(false);
	}

	private void _pushBack(LHButton btn)
	{
		if (_back_del != null)
		{
			_back_del();
		}
	}
}
