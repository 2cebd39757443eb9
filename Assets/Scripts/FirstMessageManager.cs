/*
 * Tracks, per screen, whether its first-visit help messages have been shown, storing a seen flag
 * in PlayerPrefs. Awake loads the message text from a JSON resource into a table keyed by Mode.
 * firstMsgOpen then opens a HelpMessage window for a screen that is still unseen and has text, and
 * the window's close callback records that screen as seen. The _mode field is shared state: the
 * _plpf_is_first property reads and writes the flag of whatever mode it currently holds, so every
 * caller sets _mode first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FirstMessageManager : MonoBehaviour{
	/* ビューの種類 */
	public enum Mode
	{
		/// <summary>
		/// Values double as indexes into _plpf_name, so the two orders must match and MAX must
		/// equal the array's length.
		/// </summary>
		DECK_LIST = 0,
		DECK_EDIT,
		COMPOSITION_ENHANCE_TOP,
		AREA_TOP,
		QUEST_LIST,
		JOB_TOP,
		JOB_DETAIL,
		AWARD,
		RAID_LIST,
		
		MAX
	};

	public struct MsgData
	{
		string[] msg_str;
	}

	private DefaultCallback _del;

	public HelpMessage help_msg_prefs;
	private HelpMessage _help_msg_obj;

	private Dictionary<int, string[]> _msg_datas;

	private Mode _mode = Mode.DECK_LIST;

	private const string _plpf_key = "jp_selririx_battleangel_";	// 設定保存用キー
	private readonly string[] _plpf_name = {
		"DeckList",
		"DeckEdit",
		"CompositionEnhancementTop",
		"AreaTop",
		"QuestList",
		"JobTop",
		"JobDetail",
		"Award",
		"RaidList",
	};

	public static FirstMessageManager instance { get; private set; }

	// 管理情報保存用プレファレンスへのキー
	private bool _plpf_is_first
	{
		get
		{
			// A missing key reads as 0, so a screen never recorded counts as first; the setter
			// stores 0 for true and 1 for false.
			return (PlayerPrefs.GetInt(_plpf_key + _plpf_name[(int)_mode], 0) == 0);
		}
		set
		{
			PlayerPrefs.SetInt(_plpf_key + _plpf_name[(int)_mode], ((value == true) ? 0 : 1));
		}
	}
	
	void Awake()
	{
		instance = this;
		System.Collections.Hashtable datas = _getFirstMsgDataFromTextAsset();
		_setData(datas);
	}
	
	void _setData(Hashtable datas)
	{
		if (datas == null || !datas.ContainsKey("entry"))
		{
			LHDebug.Log("FirstMsg data not found...");
			return;
		}
		
		Hashtable entry_data = datas["entry"] as Hashtable;
		_msg_datas = new Dictionary<int, string[]>();
		string content = string.Empty;
		
		// Only screens whose name appears under "entry" get an array; the rest stay absent from
		// _msg_datas, and firstMsgOpen shows nothing for them.
		for (int i = 0; i < (int)Mode.MAX; ++i)
		{
			content = _plpf_name[i];
			if (!entry_data.ContainsKey(content))
			{
				continue;
			}
			
			setFirstMsgData(i, entry_data[content] as ArrayList);
		}
	}
	
	void setFirstMsgData(int ID, ArrayList datas)
	{
		int num = datas.Count;
		string[] new_array = new string[datas.Count];
		for (int i = 0; i < num; ++i)
		{
			new_array[i] = datas[i].ToString();
		}
		
		_msg_datas.Add(ID, new_array);
	}

	// 初回の場合は、メッセージウィンドウを呼び出す
	public void firstMsgOpen(Mode mode, DefaultCallback end_del = null)
	{
		_mode = mode;

		// 受け取った初回メッセージ情報をもとにメッセージを生成
		if (_plpf_is_first && _msg_datas != null && _msg_datas.ContainsKey((int)mode))
		{
			_del = end_del;
			
			_help_msg_obj = Instantiate(help_msg_prefs) as HelpMessage;
			string[] msgs = _msg_datas[(int)_mode];
			
			_help_msg_obj.open(msgs, 0.0f, new DefaultCallback(msgEndCallback));
		}
	}

	// メッセージ終了のコールバック
	void msgEndCallback()
	{
		// Marks the mode held in _mode, so _mode must still name the opened screen when the window
		// closes.
		_plpf_is_first = false;
		
		if (_del != null)
		{
			_del();
		}
	}

	public void msgAllClear()
	{
		_mode = Mode.DECK_LIST;
		int fin_cnt = _plpf_name.Length;
		for (int i = 0; i < fin_cnt; ++i)
		{
			_plpf_is_first = false;
			// Steps through every mode in enum order and leaves _mode at MAX.
			_mode = (Mode)((int)_mode + 1);
		}
	}
	
	//-----------------//
	//		utility		//
	//-----------------//

	Hashtable _getFirstMsgDataFromTextAsset()
	{
		string fileName = "_Text/first_msg";
		TextAsset ta = Resources.Load(fileName, typeof(TextAsset)) as TextAsset;
		
		if (ta == null)
		{
			LHDebug.Log(string.Format("Not exist file: {0}", fileName));
			return null;
		}
		
		System.Collections.Hashtable jsonDatas = null;
		try
		{
			// A parse failure or a non-object top level leaves null, which _setData treats as no
			// data.
			jsonDatas = JSON.JsonDecode(ta.text) as Hashtable;
		}
		catch
		{
			LHDebug.Log("Tutorial file not JsonData...");
		}
		
		return jsonDatas;
	}

	public bool isFirst(Mode mode)
	{
		_mode = mode;
		return _plpf_is_first;
	}
}
