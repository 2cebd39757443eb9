using UnityEngine;

// Stand-in for the Nakamap chat/community SDK: sign-up succeeds at once, nothing is ever unread; a chat screen is a plain
// view: the text of the SpriteText on the child "chat" names what was opened (the group's ex id, "groups" for the list of
// groups, "notice", "recruit_member", "recruit_guild"); closeChat() closes it.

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
	private GameObject _view;
	private SpriteText _txt_view;

	public void Awake()
	{
		_instance = this;

		_view = new GameObject("chat");
		_view.transform.parent = transform;
		_txt_view = _view.AddComponent<SpriteText>();
		_view.SetActive(false);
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

	// a group's chat (null: the list of groups)
	public void openChat(string groupExId)
	{
		openView(groupExId ?? "groups");
	}

	public void openChatNotice()
	{
		openView("notice");
	}

	public void openChatWithRecruitMember()
	{
		openView("recruit_member");
	}

	public void openChatWithRecruitGuild()
	{
		openView("recruit_guild");
	}

	// the chat screen's close button
	public void closeChat()
	{
		_view.SetActive(false);
	}

	private void openView(string name)
	{
		_txt_view.Text = name;
		_view.SetActive(true);
	}
}
