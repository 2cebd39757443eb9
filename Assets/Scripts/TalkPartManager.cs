/*
 * Plays the opening conversation. TalkStart slides both character sprites into place, and when the
 * tween ends the board appears with the first line. Each forwardSenario call shows the next line
 * from OpeningData, highlighting the speaker and dimming the other character. After the last line,
 * the end callback runs.
 */
using UnityEngine;
using System.Collections;

public class TalkPartManager : MonoBehaviour
{
	private DefaultCallback _end_del;

	public GameObject talk_board = null;
	public LHSimpleSprite left_chara = null;
	public LHSimpleSprite right_chara = null;
	public SpriteText talk_text = null;
	public SpriteText name_text = null;
	public Color chara_disable_color;
	public Animation touch_hand = null;

	private int _senario_index = 0;
	private bool _is_end_move = false;

	private IEnumerator Start()
	{
		while (GameController.is_ready == false)
		{
			yield return new WaitForEndOfFrame();
		}

		Texture2D tex = LoadTextureManager.getTexture(TextureType.REGISTER, 0);
		left_chara.SetTexture(tex, tex.width * 0.5f, tex.height * 0.5f);

		tex = LoadTextureManager.getTexture(TextureType.REGISTER, 1);
		right_chara.SetTexture(tex, tex.width * 0.5f, tex.height * 0.5f);

		talk_board.SetActive(false);
		_senario_index = 0;
	}

	public void TalkStart(DefaultCallback del)
	{
		_end_del = del;

		iTween.MoveTo(left_chara.gameObject, iTween.Hash("x", 77, "time", 0.5f));
		// Only the right sprite's tween reports completion, and it calls endMove on this object by
		// name.
		iTween.MoveTo(right_chara.gameObject, iTween.Hash("x", 231, "time", 0.5f, "oncompletetarget", this.gameObject, "oncomplete", "endMove"));

		_senario_index = 0;
		_is_end_move = false;
	}

	private void endMove()
	{
		talk_board.SetActive(true);

		touch_hand.Play();

		setTalk(OpeningData.getDataFromIdx(_senario_index));

		_is_end_move = true;
	}

	public void forwardSenario()
	{
		// Touches before the slide-in finishes are ignored, so no line is skipped.
		if (_is_end_move)
		{
			++_senario_index;
			// The index starts at 0. With 5 lines, the fifth forward call reaches 5 and ends the
			// talk instead of showing a line.
			if (OpeningData.Length() > _senario_index)
            {               
				setTalk(OpeningData.getDataFromIdx(_senario_index));
			}
			else
			{
				_end_del();
			}
		}
		
	}

	private void setTalk(OpeningData.OPData data)
	{
		left_chara.SetColor(data.type == OpeningData.SubCharaType.CATHARINE ? Color.gray : chara_disable_color);
		right_chara.SetColor(data.type == OpeningData.SubCharaType.JEANBABA ? Color.gray : chara_disable_color);

		Vector3 left_pos = left_chara.transform.localPosition;
		Vector3 right_pos = right_chara.transform.localPosition;
		// The speaker gets z 0 and the listener z 1, which changes their depth order.
		if (data.type == OpeningData.SubCharaType.CATHARINE)
		{
			left_pos.z = 0f;
			right_pos.z = 1f;
		}
		else
		{
			left_pos.z = 1f;
			right_pos.z = 0f;
		}
		left_chara.transform.localPosition = left_pos;
		right_chara.transform.localPosition = right_pos;

		talk_text.Text = data.word;
		// The key is built from the enum name in lower case, for example
		// register_talk_name_catharine.
		name_text.Text = TextManager.getText("register_talk_name_" + data.type.ToString().ToLower());
	}
}
