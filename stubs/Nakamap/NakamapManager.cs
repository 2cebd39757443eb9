using UnityEngine;

// Stand-in for the Nakamap chat/community SDK: sign-up succeeds at once, nothing is ever unread, chat screens do not open.

public class NakamapManager : MonoBehaviour
{
	private static NakamapManager _instance;

	// made on first use unless GameController made it
	public static NakamapManager instance
	{
		get
		{
			if (_instance == null) {
				GameObject obj = new GameObject("NakamapManager");
				DontDestroyOnLoad(obj);
				_instance = obj.AddComponent<NakamapManager>();
			}
			return _instance;
		}
	}

	public int unread_num { get { return 0; } }

	private System.Action<int> _cb_update_group_num;

	public void Awake()
	{
		_instance = this;
	}

	// sign-up (flag is passed on to the SDK; unused here)
	public void regist(DefaultCallback cbSuccess, DefaultCallback cbFailed, bool flag)
	{
		if (cbSuccess != null) {
			cbSuccess();
		}
	}

	// receiver of unread count changes (never called: nothing becomes unread)
	public void registUpdateGroupNum(System.Action<int> cb)
	{
		_cb_update_group_num = cb;
	}

	public void unRegistUpdateGroupNum()
	{
		_cb_update_group_num = null;
	}

	public void openChat(string groupExId)
	{
	}

	public void openChatNotice()
	{
	}

	public void openChatWithRecruitMember()
	{
	}

	public void openChatWithRecruitGuild()
	{
	}
}
