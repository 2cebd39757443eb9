/*
 * Plays a scripted story dialogue. open stores the data, and after the load effect is released, it
 * optionally plays the area name show and hide animations, then moves both characters in. When the
 * first character move finishes, the boards appear and the first message starts. Each cb_pushNext
 * call either cuts a typing message short or starts the next one. _setMessage types the text,
 * advances the message and script indices, and stops at branch entries to show a yes/no window
 * whose choice replaces the current data. Auto skip calls cb_pushNext on a timer from Update, and
 * running out of script calls the end callback.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// ストーリーメッセージスクリプト.
/// </summary>
public class StoryMsg : MonoBehaviour
{
	/// <summary>
	/// アニメの終了デリゲート.
	/// </summary>
	private DefaultCallback _endDel = null;
	
	public Animation anim;
	public SpriteText name_text;
	public SpriteText msg_text;
	public LHSpriteManager name_board;
	public LHSpriteManager msg_board;
	public LHButton next_button;
	public GameObject skip_button;
	public GameObject tap_objects;
	public StoryMsgChara left_chara;
	public StoryMsgChara right_chara;
	public StoryAreaName area_name;
	public StoryMsgBranchWindow branch_window;
	public float msg_speed_time;
	public float line_speed_time;
	public float wait_area_name_time;
	
	/// <summary>
	/// データ.
	/// </summary>
	private NwDataStoryData _datas	= null;
	/// <summary>
	/// 現在のデータ.
	/// </summary>
	private NwSDataStoryData _curData;
	/// <summary>
	/// 現在のデータインデックス.
	/// </summary>
	private int _curIdx;
	/// <summary>
	/// 現在の表示メッセージのインデックス.
	/// </summary>
	private int _curMsgIdx;
	/// <summary>
	/// スキップフラグ.
	/// </summary>
	private bool _isSkip;
	/// <summary>
	/// オートスキップフラグ.
	/// </summary>
	private bool _story_skip;
	/// <summary>
	/// 選択分岐フラグ.
	/// </summary>
	private bool _isBranch;
	/// <summary>
	/// スタートアニメが終わったフラグ
	/// </summary>
	private bool _isStartFinish = false;
	/// <summary>
	/// エリア名アニメ完了後の待ち時間.
	/// </summary>
	private float _areaNameEndTime = 0.5f;
	/// <summary>
	/// オートスキップ時の待ち時間.
	/// </summary>
	public float skip_wait;
	/// <summary>
	/// 現在のオートスキップ待ち時間
	/// </summary>
	private float _skipWaitTime;
	
	/// <summary>
	/// Awake処理.
	/// </summary>
	public void Awake ()
	{
		// テキストとボードを非表示に初期化
		name_text.renderer.enabled = false;
		msg_text.renderer.enabled = false;
		name_board.renderer.enabled = false;
		msg_board.renderer.enabled = false;
		skip_button.SetActive(false);
		GlobalHelper.SetRendererRecursively(tap_objects, false);
		
		name_text.Text = string.Empty;
		msg_text.Text = string.Empty;
		
		next_button.setActive(false);
		branch_window.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// 更新処理.
	/// </summary>
	private void Update ()
	{
		// Auto skip runs only after pushSkip sets the flag, and stops at branches or at the end.
		if (_story_skip)
		{
			_storySkip();
		}
	}
	
	/// <summary>
	/// オートスキップ処理.
	/// </summary>
	private void _storySkip ()
	{
		// _skipWaitTime starts at 0, so the first cb_pushNext fires on the first frame after
		// skipping starts; afterwards it fires every skip_wait seconds.
		_skipWaitTime -= Time.deltaTime;
		if (_skipWaitTime < 0)
		{
			cb_pushNext();
			_skipWaitTime = skip_wait;
		}
	}
	
	/// <summary>
	/// メッセージ表示を開く.
	/// </summary>
	/// <param name="data">xml構造を使い解析したデータ.</param>
	/// <param name="del">アニメーションの完了時に実行するデリゲート.</param>
	public void open (NwDataStoryData data, DefaultCallback del = null)
	{
		_endDel = del;
		_datas = data;
		// The story animation starts inside the release callback, not immediately.
		LoadEffectManager.instance.release(() => {
			StartCoroutine(_startAnimation());
		}, 0.5f);
	}
	
	/// <summary>
	/// 開始アニメーション.
	/// </summary>
	/// <returns></returns>
	IEnumerator _startAnimation ()
	{
		// タイトルが有効なら、エリア名アニメ再生
		if (_datas.title_active)
		{
			// The whole area name show, wait and hide sequence finishes before the characters move
			// in.
			yield return StartCoroutine(_areaNameAnimation());
		}
		
		// Starts from the first script entry, so script must contain at least one entry.
		_curData = _datas.script[0];
		// キャラ初期化
		_initCharaSet();
	}
	
	IEnumerator _areaNameAnimation ()
	{
		bool areaNameAnimWait = true;
		
		// エリア名表示アニメ開始
		area_name.startShowAnim(_datas.title, () => {
			areaNameAnimWait = false;
		});
		while (areaNameAnimWait)
		{
			yield return 0;
		}
		
		// エリア名表示後の時間まち
		yield return new WaitForSeconds(wait_area_name_time);
		
		areaNameAnimWait = true;
		
		// エリア名非表示アニメ開始
		area_name.startHideAnim(() => {
			areaNameAnimWait = false;
		});
		while (areaNameAnimWait)
		{
			yield return 0;
		}
		
		yield return new WaitForSeconds(_areaNameEndTime);
	}
	
	/// <summary>
	/// キャラ初期化.
	/// </summary>
	void _initCharaSet ()
	{
		// Both characters report completion to _initAnimFinish; the _isStartFinish guard lets only
		// the first report show the boards and start the first message.
		left_chara.startMove(_curData.left_id, _initAnimFinish);
		right_chara.startMove(_curData.right_id, _initAnimFinish);
	}
	
	/// <summary>
	/// キャラ初期化アニメ完了.
	/// </summary>
	void _initAnimFinish ()
	{
		// テキストとボードを表示に
		if (!_isStartFinish)
		{
            next_button.setActive(true);
			name_text.renderer.enabled = true;
			msg_text.renderer.enabled = true;
			name_board.renderer.enabled = true;
			msg_board.renderer.enabled = true;
			skip_button.SetActive(true);
			// _isSkip is still false here, so cb_pushNext starts the first message.
			cb_pushNext();
            _isStartFinish = true;
			GlobalHelper.SetRendererRecursively(tap_objects, true);
		}
	}
	
	IEnumerator _setMessage ()
	{
		string message = _curData.message[_curMsgIdx];
		int msgLength = message.Length;
		int curLength = 0;
		
		// A true value marks typing in progress; a cb_pushNext during typing sets it false, which
		// ends the loop so the full message is shown at once.
		_isSkip = true;
        if (!_isBranch)
        {
            // スピードが0.0秒なら表示を一気にする
            if (msg_speed_time > 0.0f && _isSkip)
            {
                while (curLength < msgLength && _isSkip == true)
                {
                    //"["なら10記入前"]"まで一気に表示
                    string nextString = message.Substring(curLength, 1);
                    if (nextString == "[")
                    {
                        // A "[" advances 10 characters in one step; for example, at curLength 3 it
                        // jumps to 13, so that span never appears partially.
                        curLength += 10;
                    }
                    else
                    {
                        curLength++;
                    }

					// Line breaks wait line_speed_time instead of msg_speed_time.
					if(nextString == "\n") {
	                    yield return new WaitForSeconds(line_speed_time);
					} else {
                    	yield return new WaitForSeconds(msg_speed_time);
					}

                    msg_text.Text = message.Substring(0, curLength);
                }
            }

            // Whether typing finished or was cut short, the full message, speaker name and
            // character highlight are applied here.
            _isSkip = false;
            name_text.Text = _curData.name;
            msg_text.Text = message;
            setChara(_curData.left_id, _curData.right_id, _curData.is_left);

            // After the entry's last message, the index resets. A branch entry sets _isBranch so
            // the next push opens the choice window; otherwise the script moves to the next entry.
            // Example: with msg_cnt 2, the second message resets to 0.
            _curMsgIdx++;
            if (_curMsgIdx >= _curData.msg_cnt)
            {
                _curMsgIdx = 0;
                _isBranch = _curData.is_branch;
                if (_isBranch == false)
                {
                    _curIdx++;
                    if (_curIdx < _datas.script.Length)
                    {
                        _curData = _datas.script[_curIdx];
                    }
                }
            }
        }
        else
        {
            // On the push after a branch entry, taps and auto skip stop and the skip button is
            // re-enabled until a choice is made.
            GlobalHelper.SetRendererRecursively(tap_objects, false);
            _story_skip = false;
            skip_button.GetComponent<LHButton>().setActive(true);
            branch_window.showBranch(_selectBranchCallback);
		}
	}
	
	/// <summary>
	/// 分岐選択コールバック処.
	/// </summary>
	/// <param name="isYes">「はい」が選ばれたか.</param>
	private void _selectBranchCallback (bool isYes)
	{
		// The chosen sub-entry replaces the current data, and its first message is shown directly,
		// so the index moves to 1 below.
		_curData = isYes ? _curData.yes_msg : _curData.no_msg;
		name_text.Text = _curData.name;
		msg_text.Text = _curData.message[0];
		setChara(_curData.left_id, _curData.right_id, _curData.is_left);

		// 現在の表示メッセージのインデックスを範囲内に戻す
		_curMsgIdx++;
		_isBranch = false;
		// The same advance as in _setMessage; for example, with msg_cnt 1 the index 1 resets to 0
		// and the script moves to the next entry unless this entry branches again.
		if (_curMsgIdx >= _curData.msg_cnt)
		{
			_curMsgIdx = 0;
			_isBranch = _curData.is_branch;
			if (_isBranch == false)
			{
				_curIdx++;
				if (_curIdx < _datas.script.Length)
				{
					_curData = _datas.script[_curIdx];
				}
			}
		}

        GlobalHelper.SetRendererRecursively(tap_objects, true);
		// Continues straight to the next message without waiting for a tap.
		cb_pushNext();
	}
	
	void setChara(int left_id, int right_id, bool is_left)
	{
		left_chara.changeChara(left_id);
		right_chara.changeChara(right_id);
		// The speaking side gets the active color and depth, and the other side the inactive one.
		left_chara.switchActCol(is_left);
		right_chara.switchActCol(!is_left);
	}
	
	/// <summary>
	/// 次に進むボタン用.
	/// </summary>
	void cb_pushNext()
	{
		// スキップ中ならスキップ終了
		if (_isSkip == true)
		{
			_isSkip = false;
		}
		else
		{
			// Once _curIdx passes the last entry, auto skip stops, the next button is disabled and
			// the optional end callback runs.
			if (_datas.script.Length > _curIdx)
			{
				StartCoroutine(_setMessage());
			}
			else
			{
				_story_skip = false;
				next_button.setActive(false);
                if (_endDel != null)
				{
				    _endDel();
                }
            }
		}
	}
	
	void pushSkip ()
	{
		// Repeated skip taps are ignored while auto skip is on.
		if (_story_skip)
		{
			return;
		}
		
		_story_skip = true;
		skip_button.GetComponent<LHButton>().setActive(false);
	}
	
	/// <summary>
	/// メッセージ表示を閉じる.
	/// </summary>
	public void closeWindow ()
	{
		Destroy(this.gameObject);
	}
}
