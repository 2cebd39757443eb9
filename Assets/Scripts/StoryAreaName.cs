using System.Collections;
using UnityEngine;

/// <summary>
/// ストーリーエリア名スクリプト.
/// </summary>
public class StoryAreaName : MonoBehaviour
{
	/// <summary>
	/// アニメの終了デリゲート.
	/// </summary>
	public delegate void EndAnimDel();
	
	private EndAnimDel _endDel;
	
	public LHText area_name_text;
	public Animation anim;
	
	/// <summary>
	/// 表示アニメの実行.
	/// </summary>
	/// <param name="text">エリア名文字列.</param>
	/// <param name="del">アニメーションの完了時に実行するデリゲート.</param>
	public void startShowAnim (string text, EndAnimDel del)
	{
		// Only one completion delegate is held, so a second start call replaces the first one's
		// callback.
		_endDel = del;
		// エリア名セット
		area_name_text.setTextValue(text);
		StartCoroutine(_playAnim("StoryAreaNameShow"));
	}
	
	/// <summary>
	/// 非表示アニメの実行.
	/// </summary>
	/// <param name="del">アニメーションの完了時に実行するデリゲート.</param>
	public void startHideAnim (EndAnimDel del)
	{
		_endDel = del;
		StartCoroutine(_playAnim("StoryAreaNameHide"));
	}
	
	/// <summary>
	/// アニメの再生.
	/// </summary>
	/// <returns>The anim.</returns>
	/// <param name="key">キー名.</param>
	IEnumerator _playAnim (string key)
	{
		// The clip is polled once per frame, and the delegate runs once playback stops.
		anim.Play(key);
		// インスペクタで設定したアニメが再生中の間待つ
		while (anim.isPlaying)
		{
			yield return 0;
		}
		// This call is not null-checked, so callers must always pass a delegate.
		_endDel();
	}
}
