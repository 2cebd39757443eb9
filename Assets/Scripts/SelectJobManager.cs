/*
 * Job selection screen in the tutorial. It fills a scroll list with one container per job and
 * updates the name, description and arrows whenever the list snaps to an entry. On confirmation it
 * stores the chosen job id and swaps to the end panel, whose start button leads to the first quest
 * tutorial scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SelectJobManager : MonoBehaviour
{
	public TitleHeaderManager header = null;
	public CharaMsgBoard Chara_board = null;
	public UIScrollList scroll_list = null;
	public GameObject job_container = null;
	public SpriteText job_name = null;
	public SpriteText job_description = null;
	public LHSpriteManager left_arrow = null;
	public LHSpriteManager right_arrow = null;
	public GameObject list_obj = null;
	public GameObject end_obj = null;

	/// <summary>
	/// Holds the job's id from its data, not its position in the list.
	/// </summary>
	private int _cur_id = 0;
	private int _max_job_count = 0;
	private List<TutorialManager.JobSelect> _job_list;


	private IEnumerator Start()
	{
		while (GameController.is_ready == false)
		{
			yield return 0;
		}

		BackGroundManager.instance.change(BackGroundManager.BgType.ColorBg, Color.gray, true);

		header.setHeader(TextManager.getText("job_select_title"), null, false, "0");
		header.enableBackBtn(false);

		createList();

		LoadEffectManager.instance.release(null);
	}

	private void createList()
	{
		_job_list = TutorialManager.instance.getJobSelectData;
		_max_job_count = _job_list.Count;

		scroll_list.ClearList(true);
		for (int i = 0; i < _max_job_count; ++i )
		{
			GameObject tempObject = Instantiate(job_container) as GameObject;
			// The index passed here is what snappedDel reads back to find the job.
			tempObject.GetComponent<SelectJobContainer>().setData(_job_list[i], i);
			scroll_list.AddItem(tempObject);
			scroll_list.UpdateCamera();
		}

		scroll_list.AddItemSnappedDelegate(snappedDel);

		//左右の矢印制御
		_cur_id = 1;
		setState(0);
	}

	private void snappedDel(IUIListObject obj)
	{
		SelectJobContainer container = obj.gameObject.GetComponent<SelectJobContainer>();
		setState(container.ContainerIdx);
	}

	private void setState(int idx)
	{
		TutorialManager.JobSelect data = _job_list[idx];
		_cur_id = data.id;

		job_name.Text = data.name;
		job_description.Text = data.description;
		// With 3 jobs, index 0 shows only the right arrow and index 2 shows only the left arrow.
		left_arrow.renderer.enabled = (idx > 0);
		right_arrow.renderer.enabled = (idx < _max_job_count - 1);
	}

	private void pushDecision()
	{
		string text = string.Format(TextManager.getText("job_select_popup_message"), job_name.Text);
		header.setHeader(TextManager.getText("job_select_title_end"), null, false, "0");
		PopUpWindowManager.Instance.doubleButtonPopup(text, true);
		PopUpWindowManager.Instance.setCallback(startConnect, null);
	}

	private void startConnect()
	{
		// Only stores the id in a static field; no request is made here.
		TutorialManager.select_job_id = _cur_id;

		LoadEffectManager.instance.create(() => {
			Chara_board.setText(TextManager.getText("message_tutorial_job_select_end"));
			list_obj.transform.position = new Vector3(0f, 480f, 0f);
			end_obj.transform.position = new Vector3(0f, 0f, 0f);
			LoadEffectManager.instance.release(null, 0.5f);
		}, 0.5f);
	}

	private void pushStart()
	{
		TutorialManager.instance.StartScene(TutorialType.QUEST_1);
	}
}
