// Stand-in for the EZGUI toolkit: a sprite with frame animations. No frame data exists here, so a played animation ends at once.
using System;

public class AutoSpriteBase : SpriteBase
{
	int _anim_index = -1;
	string _anim_name = string.Empty;
	int _anim_frame;
	Action<SpriteBase> _anim_complete_del;

	public void PlayAnim(int index)
	{
		PlayAnim(index, 0);
	}

	public void PlayAnim(int index, int frame)
	{
		_anim_index = index;
		_anim_name = string.Empty;
		_play(frame);
	}

	public void PlayAnim(string name, int frame)
	{
		_anim_index = -1;
		_anim_name = name;
		_play(frame);
	}

	// 再生はすでに終わっているので、今のコマのまま
	public void PauseAnim()
	{
	}

	public void StopAnim()
	{
		_anim_frame = 0;
	}

	public void SetAnimCompleteDelegate(Action<SpriteBase> del)
	{
		_anim_complete_del = del;
	}

	void _play(int frame)
	{
		_anim_frame = frame;
		if (_anim_complete_del != null) _anim_complete_del(this);
	}
}
