using UnityEngine;

/// <summary>
/// ストーリー選択肢ウインドウ.
/// </summary>
public class StoryMsgBranchWindow : MonoBehaviour
{
	/// <summary>
	/// 分岐選択時の呼び出すデリゲート.
	/// </summary>
	public delegate void SelectBranchDel(bool isYes);
	
	private SelectBranchDel _selDel;
	
	/// <summary>
	/// 選択肢ウインドウを表示する.
	/// </summary>
	/// <param name="del">分岐選択時に呼び出すデリゲート.</param>
	public void showBranch (SelectBranchDel del)
	{
		_selDel = del;
		gameObject.SetActive(true);
	}
	
	/// <summary>
	/// 「はい」ボタンを押した時の処理.
	/// </summary>
	private void pushYes ()
	{
        // Hidden before calling the delegate so that a delegate which calls showBranch again is
        // not undone.
        gameObject.SetActive(false);
		_selDel(true);
    }

	/// <summary>
	/// 「いいえ」ボタンを押した時の処理.
	/// </summary>
	void pushNo ()
	{
        gameObject.SetActive(false);
		_selDel(false);
	}
}
