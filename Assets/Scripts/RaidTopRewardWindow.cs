/*
 * Fills a reward board with the given treasures and plays the window's open animation. The board's
 * close callback plays the close animation and deactivates the object once that animation stops.
 */
using UnityEngine;
using System.Collections;

public class RaidTopRewardWindow : MonoBehaviour
{
	/************************************************************
	 * inspector members
	 * **********************************************************
	*/
	public Animation window_anim = null;

	public RaidRewardBoardManager reward_board = null;

	public Vector3 reward_board_pos = Vector3.zero;

	/************************************************************
	 * functions
	 * **********************************************************
	*/
	public void setData(NwSDataRaidActionTreasure[] items)
	{
		reward_board.transform.localPosition = reward_board_pos;
		reward_board.setTop(items, _pushClose);

		window_anim.Play("OpenWindow");
	}

	private void _pushClose()
	{
		StartCoroutine(_closeWindow());
	}

	private IEnumerator _closeWindow()
	{
		window_anim.Play("CloseWindow");

		while (window_anim.isPlaying)
		{
			yield return 0;
		}

		// Deactivated only after the close animation has finished playing.
		gameObject.SetActive(false);
	}
}
