/*
 * Scrolls the opening description text upward at a set speed until it has moved a distance based
 * on its line count. It then marks itself ended and calls the callback given to startInit. Holding
 * the screen speeds up the whole game through the time scale.
 */
using UnityEngine;

public class RegisterDescriptionManager : MonoBehaviour
{
	private DefaultCallback _end_del;

	public SpriteText description_text = null;
	public GameObject window = null;
	public float stop_dist;
	public float one_line_height;
	public float move_speed;

	private bool _is_start = false;
	private float _target_dist = 0f;
	private float _move_dist = 0f;

	public bool isEnd
	{
		get;
		private set;
	}

	private void Update()
	{
		if (_is_start)
		{
			if (_move_dist < _target_dist)
			{
				Vector3 pos = description_text.transform.localPosition;
				pos.y += move_speed * Time.deltaTime;
				_move_dist += move_speed * Time.deltaTime;
				description_text.transform.localPosition = pos;
			}
			else
			{
				_is_start = false;
				isEnd = true;
				releaseMove();
				_end_del();
			}
		}
	}

	public void startInit(DefaultCallback del)
	{
		_end_del = del;
		description_text.Text = OpeningData.getDescription();
		calcMoveDist(OpeningData.getDescription());
		_is_start = true;
		isEnd = false;
	}

	private void calcMoveDist(string str)
	{
		string[] lines = str.Split(new char[] { '\n' });
		int line_num = lines.Length;
		// The distance counts every piece of the split, a trailing newline included. With 3 lines
		// of height 20 and a stop distance of 100, the text moves 160.
		_target_dist = one_line_height * line_num + stop_dist;
		_move_dist = 0f;
	}

	public void pressMove()
	{
		// Time.timeScale is global, so everything scaled by time runs eight times faster until
		// releaseMove, which Update also calls when the scroll finishes.
		Time.timeScale = 8f;
	}

	public void releaseMove()
	{
		Time.timeScale = 1f;
	}

	public void deleteText()
	{
		description_text.gameObject.SetActive(false);
	}
}
