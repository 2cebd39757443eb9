/*
 * Shows an error popup whose text key comes from the lower-cased type name (e.g. ERROR_SERVER
 * reads "assert_error_server") and runs one stored callback when its single button is pressed.
 * setAssertType and setCallback both lead to open, which releases input locks until none remain
 * and counts them. pushButton puts back the same number of locks before running the callback.
 * After the callback, a maintenance error moves on to the maintenance scene.
 */
using UnityEngine;

/// <summary>
/// エラー表示の管理
/// 種類に応じたメッセージのポップアップを出し、ボタンが押されたら登録されたコールバック(再試行など)を呼ぶ
/// </summary>
public class AssertManager : MonoBehaviour
{
	public enum AssertType
	{
		ERROR_CONNECT_FAILED,			// 通信失敗
		ERROR_PURCHASE_CONNECT_FAILD,	// 購入時の通信失敗
		ERROR_MAINTENANCE,				// メンテナンス中
		ERROR_CLIENT_UPDATE,			// アプリの更新が必要
		ERROR_SERVER,					// サーバエラー
		ERROR_CLIENT_CRITICAL,			// 続行できないエラー
		ERROR_INVALID_REQUEST,			// 不正なリクエスト
		ERROR_LOGIN_FAILED,				// ログイン失敗
		TIMEOUT,
		NETWORK,
		NEGOTIATION_ERROR,
		DATA,
		SPECIAL_DATA,
		SCENE_TRANSFER,
		RAID,
		RTERROR,
		SYSTEM_ERROR,
		DEBUG,
	}

	public static AssertManager instance { get; private set; }

	private AssertType _cur_type;
	private DefaultCallback _callback;
	private bool _is_open = false;
	private int _lifted_locks = 0;	// エラー表示の間だけ外した入力ロックの数

	private void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// エラーのポップアップを出す
	/// </summary>
	/// <param name="type">エラーの種類</param>
	/// <param name="callback">ボタン押下時に呼ぶ</param>
	public void setAssertType(AssertType type, DefaultCallback callback = null)
	{
		_cur_type = type;
		_callback = callback;
		open();
	}

	/// <summary>
	/// ボタン押下時のコールバックを差し替える(閉じていれば同じエラーをもう一度出す)
	/// </summary>
	public void setCallback(DefaultCallback callback)
	{
		_callback = callback;
		// If the popup is still showing, only the callback is swapped; otherwise the last type is
		// shown again, so a retry after a closed error re-opens the same message.
		if (!_is_open)
		{
			open();
		}
	}

	private void open()
	{
		_is_open = true;

		// 画面遷移中のロックが掛かっていてもエラーのボタンは押せるよう、閉じるまで外しておく
		while (UIManager.instance.isInputLocked)
		{
			UIManager.instance.UnlockInput();
			// Counted so pushButton can relock exactly as many times; e.g. two held locks give
			// _lifted_locks 2 and two LockInput calls later.
			_lifted_locks++;
		}
		PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText("assert_" + _cur_type.ToString().ToLower()));
		PopUpWindowManager.Instance.setCallback(pushButton);
	}

	private void pushButton()
	{
		_is_open = false;

		// 外していたロックを戻してから続きの処理へ(遷移の失敗処理がロックを解く)
		for (; _lifted_locks > 0; _lifted_locks--)
		{
			UIManager.instance.LockInput();
		}

		// Cleared before the call so a callback that opens a new error with its own callback keeps
		// that new callback.
		DefaultCallback callback = _callback;
		_callback = null;
		if (callback != null)
		{
			callback();
		}

		// メンテナンス中はメンテナンス画面へ
		if (_cur_type == AssertType.ERROR_MAINTENANCE)
		{
			SceneManager.instance.loadAsync("Maintenance");
		}
	}
}
