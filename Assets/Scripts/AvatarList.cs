/*
 * Arranges avatar cards on an ellipse around this object and turns the ring by drag, flick or the
 * rotate buttons. setAvatars spawns one card per entry at evenly spaced angles. _cur_angle is the
 * shared rotation that drags and tweens write and _setAvatars reads; Update lays the cards out
 * again only while a touch or tween is active. touch, drag and release are expected in that order:
 * touch clears the track buffer and arms dragging inside touch_rect, drag turns the ring, and
 * release fires a flick callback or tweens back to _snap_angle.
 */
using System.Collections;
using UnityEngine;

// アバターリストコントローラ
public class AvatarList : MonoBehaviour
{
	public TouchManager		touch_manager;

	public Camera			renderer_camera;
	public DefaultCallback	left_flick_callback;
	public DefaultCallback	right_flick_callback;

	public float			radius_x;
	public float			radius_z;
	public float			flick_enable_dist;
	public Rect				touch_rect;
	public float			default_angle;

	public AvatarContainer	base_avatar;
	
	AvatarContainer[]		_avatars;
	bool					_is_touch;
	bool					_is_autoMove;
	int						_avatar_num;
	float					_flick_angle;
	/// <summary>
	/// Resting angle the ring returns to after a weak flick; rotateLeft and rotateRight move it by
	/// one slot and it is never wrapped to 0..360.
	/// </summary>
	float					_snap_angle;
	float					_cur_angle;
	float					_space_angle;
	float					_delta_pi;

	public float			drag_distance_rate = 0.2f;			// リストのドラッグの制御値
	public float			flick_effect_time = 0.1f;
	/// <summary>
	/// Recent samples of _cur_angle stored as boxed floats, used to measure flick speed on release.
	/// </summary>
	ArrayList				_move_tracks = new ArrayList();
	float					_flick_time_prog = 0;
	int						_flick_track_num = 3;

	public void Update()
	{
		if (null == _avatars) return;

		if (_is_autoMove)
		{
			_setAvatars();
		}
		else if (_is_touch)
		{
			_saveTrack();
			_setAvatars();
		}		
	}

	public void setAvatars(NwSDataAvatar[] avatars, DefaultCallback leftCallback, DefaultCallback rightCallback)
	{
		_snap_angle = _cur_angle = default_angle;
		left_flick_callback = leftCallback;
		right_flick_callback = rightCallback;
		
		_delta_pi = 0.017453292f; // PI/180

		if (null == avatars) {
			AssertManager.instance.setAssertType(AssertManager.AssertType.SYSTEM_ERROR);
			return;
		}

		_avatar_num = avatars.Length;
		// Example: 6 avatars place cards 60 degrees apart, at local angles 0, 60, ..., 300.
		_space_angle = 360.0f / _avatar_num;
		_avatars = new AvatarContainer[_avatar_num];

		for(int i = 0; i < _avatar_num; i++)
		{
			_avatars[i] = Instantiate(base_avatar) as AvatarContainer;
			_avatars[i].transform.parent = this.transform;
			_avatars[i].setCard(avatars[i],_space_angle*i, this.renderer_camera);
		}
		
		// Lays the cards out once right away, because Update only repositions them during a touch
		// or tween.
		_setAvatars();
	}
	
	public void removeAvatars()
	{
		foreach(AvatarContainer avatar in _avatars)
			Destroy(avatar.gameObject);
		
		_avatars = null;
	}

	public void rotateLeft()
	{
		_snap_angle -= _space_angle;
		_is_autoMove = true;
		// _is_autoMove keeps Update repositioning cards every frame until the tween's finish
		// callback clears it; rotateRight below is the same with the opposite direction.
		TweenData data = new TweenData(TweenType.ANGLE, 0.4f, _cur_angle, _snap_angle, delegate(float val) {
			_cur_angle = val;
		});
		data.Play(delegate(TweenData d) {
			_is_autoMove = false;
		});
	}

	public void rotateRight()
	{
		_snap_angle += _space_angle;
		_is_autoMove = true;
		TweenData data = new TweenData(TweenType.ANGLE, 0.4f, _cur_angle, _snap_angle, delegate(float val) {
			_cur_angle = val;
		});
		data.Play(delegate(TweenData d) {
			_is_autoMove = false;
		});
	}

	private void _reset()
	{
		_flick_angle = 0;
		_move_tracks.Clear();
	}

	private void _rotateAvatars(float diffAngle)
	{
		_cur_angle += diffAngle;
	}

	private void _setAvatars()
	{
		for(int i = 0; i < _avatar_num; i++)
		{
			// Example: _cur_angle 30 plus local_angle 120 gives 150. C# % keeps the sign, so a
			// negative sum stays negative, which Sin treats the same as its positive equivalent.
			float angle = (_cur_angle + _avatars[i].local_angle) % 360;

			float x = Mathf.Sin(_delta_pi * angle) * radius_x;
			// sin(90 + a) equals cos(a), so angle 0 puts a card at (0, 0, radius_z) and angle 90
			// at (radius_x, 0, 0).
			float z = Mathf.Sin(_delta_pi * (90 + angle)) * radius_z;

			_avatars[i].transform.localPosition  = new Vector3(x, 0, z);
			// AvatarContainer.Update also rotates each card with LookAt every frame.
			_avatars[i].transform.localRotation = Quaternion.Euler(new Vector3(0, 180 + angle, 0));
		}
	}

	private void _saveTrack()
	{
		_flick_time_prog += Time.deltaTime;

		// Samples are taken every flick_effect_time / _flick_track_num seconds; with the defaults
		// that is 0.1 / 3, about 0.033 s.
		if(_flick_time_prog < (flick_effect_time / _flick_track_num))
			return;

		_flick_time_prog -= (flick_effect_time / _flick_track_num);

		// Removing only when Count exceeds 3 lets the buffer hold up to 4 samples, so the oldest
		// is about flick_effect_time old.
		if(_move_tracks.Count > _flick_track_num)
			_move_tracks.RemoveAt(0);

		_move_tracks.Add(_cur_angle);
	}

	private void _calcFlick()
	{
		if(_move_tracks.Count <= 0)
			return;

		_is_autoMove = true;

		// Compares the current angle with the oldest sample; no movement since then snaps back to
		// _snap_angle.
		float flick_dist = _cur_angle - (float)_move_tracks[0];
		TweenData data;
		if(flick_dist == 0) 
		{
			data = new TweenData(TweenType.ANGLE, 0.25f, _cur_angle, _snap_angle, delegate(float val) {
				_cur_angle = val;
			});
			data.Play(delegate(TweenData d) {
				_is_autoMove = false;
			});
			return;
		}

		// 1フレームごとの差
		_flick_angle = flick_dist / flick_effect_time;

		if(Mathf.Abs(_flick_angle) > flick_enable_dist)
		{
			// A growing angle, which drag produces from leftward (negative x) movement, calls
			// right_flick_callback. _is_autoMove stays set in this branch; only a tween's finish
			// callback, such as one started by rotateLeft or rotateRight, clears it.
			if(_flick_angle > 0)
			{
				this.right_flick_callback();
			}
			else
			{
				this.left_flick_callback();
			}
		}
		else 
		{	// 元の位置に戻す
			data = new TweenData(TweenType.ANGLE, 0.25f, _cur_angle, _snap_angle, delegate(float val) {
				_cur_angle = val;
			});
			data.Play(delegate(TweenData d) {
				_is_autoMove = false;
			});
		}
	}
	
	protected void touch(Vector2 pos)
	{
		_reset();
		// A touch outside touch_rect still clears the tracks but leaves _is_touch false, so drag
		// and release ignore it.
		if(GlobalHelper.CheckJudgePos(pos, this.touch_rect))
			_is_touch = true;
	}
	
	protected void drag(Vector2 dist)
	{
		if(!_is_touch) return;
		// Example: dist.x of -50 with drag_distance_rate 0.2 turns the ring by +10 degrees.
		_rotateAvatars( -dist.x * drag_distance_rate );
	}
	
	protected void release()
	{
		if(_is_touch)
		{
			_calcFlick();
			_reset();
		}

		_is_touch = false;
	}
}
