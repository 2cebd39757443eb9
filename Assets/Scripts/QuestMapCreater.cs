/*
 * Builds a quest board from a seed and then animates an avatar across it. createMap seeds Unity's
 * random generator from the map data, lays out tip_num+1 grid tiles with _createFloor, overlays
 * step icons, instantiates a floor object per tile and then reseeds, so the same map data rebuilds
 * the same path. The tile dictionaries and _cur_tip_index are shared by everything else: moveChara
 * advances the index tile by tile, the floor marker and icon animations follow it, and the camera
 * helpers scroll or zoom relative to the current tile. createMap has to run before the other
 * public methods, since they all read _map_tips.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QuestMapCreater : MonoBehaviour
{
	/// <summary>
	/// Direction of the step that led into a tile; _createFloor only ever assigns UP, DOWN or
	/// RIGHT, and STOP is returned only by getNextDir.
	/// </summary>
	public enum TipDir
	{
		UP = 0,
		RIGHT = 1,
		DOWN = 2,
		LEFT = 3,
		STOP = 4,
	}

	/// <summary>
	/// One grid tile: map_pos is its grid cell, tip_pos the floor's local position once _setFloors
	/// has placed it, and tip_dir the direction of the step into it. A tile built with isGoal
	/// starts with the boss icon; other icons come later from the quest steps.
	/// </summary>
	public class MapTip
	{
		public int index;
		public GameObject tip;
		public NwQuestConfig.IconKind icon;
		public TipDir tip_dir;
		public Vector3 tip_pos;
		public Vector2 map_pos;
		public int type_id;
		public Animation tip_anim;

		public MapTip(int idx, Vector2 mapPos, TipDir dir, bool isGoal = false)
		{
			index = idx;
			tip = null;
			icon = isGoal ? NwQuestConfig.IconKind.BOSSBATTLE : NwQuestConfig.IconKind.NULL;
			tip_dir = dir;
			tip_pos = Vector3.zero;
			map_pos = mapPos;
			type_id = -1;
			tip_anim = null;
		}
	}

	public QuestManager quest_manager;
	public Camera map_camera;
	public Transform camera_controller;
	public Transform avatar;
	public LHSimpleSprite sd_avatar;
	public GameObject on_floor;
	public GameObject floor_obj;
	public GameObject base_floor;
	public Animation base_icon;
	public ParticleSystem get_material_particle;
	public Vector3 get_material_pos;
	public Vector2 floor_size;
	public Vector2 boss_icon_size;
	public Vector2 start_map_pos;
	public Vector3 chara_diff_pos;
	public Vector3 on_floor_diff_pos;
	public Vector3 item_diff_pos;
	public float update_camera_time;
	public int time_scale_rate;
	public float  left_camera_posX;
	/// <summary>
	/// Rightmost camera x for drag, set in createMap from the goal tile.
	/// </summary>
	private float right_camera_posX;
	/// <summary>
	/// Tiles keyed by step index, from 0 to tip_num inclusive.
	/// </summary>
	private Dictionary<int, MapTip> _map_tips = new Dictionary<int, MapTip>();
	/// <summary>
	/// Reverse lookup from grid cell to tile index, used by _checkLeftTip to test whether a cell is
	/// taken.
	/// </summary>
	private Dictionary<Vector2, int> _tip_datas  = new Dictionary<Vector2, int>();
	private QuestManager.MapData _map_data;
	private NwSDataQuestStep[] _steps;
	private int _cur_tip_index;
	/// <summary>
	/// True while moveChara is stepping; only then does a click speed up time.
	/// </summary>
	private bool _is_skip;
	private Animation _camera_anim;
	private Animation _avatar_anim;
	private bool _is_default = true;
	/// <summary>
	/// Set for the length of a zoom animation so changeCameraPos will not start another.
	/// </summary>
	private bool _is_camera_animation;
	private float _cur_camera_posX;

	/// <summary>
	/// The goal tile has index tip_num, so standing on it counts as cleared.
	/// </summary>
	public bool is_clear { get { return _cur_tip_index >= _map_data.tip_num;} }
	private string _chara_wait_anim_name { get { return "MapCharaWait";} }
	private string _chara_move_anim_name { get { return "MapCharaMove";} }

	public void Update()
	{
		// A click during movement raises Time.timeScale to time_scale_rate; _stopSkip puts it back
		// to 1 when the walk ends.
		if(_is_skip && Input.GetMouseButtonDown(0))
		{
			_startSkip();
		}
	}

	public void LateUpdate()
	{
		if(avatar != null)
		{
			// Tilting the camera's angles back by 90 degrees on x keeps the flat avatar facing the
			// camera; _setFloors uses the same angle for icons.
			Vector3 camera_angle = this.map_camera.transform.eulerAngles;
			camera_angle.x -= 90;
			avatar.localRotation = Quaternion.Euler(camera_angle);			
		}
	}

	public IEnumerator moveChara(int step)
	{
		float animTime = _avatar_anim.GetClip(_chara_move_anim_name).length;
		// The marker goes to the destination first, clamped to the goal: at tile 8 of 10 with step
		// 4 it is placed on tile 10.
		setOnFloor(Mathf.Min(_cur_tip_index + step, _map_data.tip_num));
		_is_skip = true;
		for(int index = 0; index < step ; index++)
		{
			if(!_map_tips.ContainsKey(_cur_tip_index + 1))
			{
				break;
			}
			_avatar_anim.Stop();
			_avatar_anim.Play(_chara_move_anim_name);
			SoundManager.instance.playSe(SoundManager.SeType.AV0013);
			Vector3 beforePos = _map_tips[_cur_tip_index].tip_pos;
			Vector3 afterPos = _map_tips[_cur_tip_index + 1].tip_pos;
			// Each step waits for a full move tween between neighbouring tiles before the index
			// advances.
			yield return StartCoroutine(AnimeManager.instance.SimpleMove(avatar, animTime, beforePos, afterPos, Vector3.zero));
			_cur_tip_index++;
			// The shown count is tiles left to the goal.
			quest_manager.rest_count.setNumber(_map_data.tip_num - _cur_tip_index);
			if(_cur_tip_index >= _map_data.tip_num)
			{
				break;
			}
		}
		// Time scale is reset and the landing tile's icon animation played only after the whole
		// walk.
		_stopSkip();
		playTipAnim();
		_avatar_anim.Stop();
		_avatar_anim.Play(_chara_wait_anim_name);
	}

	public void playTipAnim()
	{
		if(_map_tips[_cur_tip_index].tip_anim == null) { return; }
		switch(_map_tips[_cur_tip_index].icon)
		{
			case NwQuestConfig.IconKind.BOSSBATTLE:
				_map_tips[_cur_tip_index].tip_anim.Play("MapIconBoss");
				break;
			case NwQuestConfig.IconKind.MATERIAL:
				_map_tips[_cur_tip_index].tip_anim.Play("MapIconMaterial");
				break;
			default:
				_map_tips[_cur_tip_index].tip_anim.Play("MapIconGet");
				break;
		}
	}

	public IEnumerator playMaterialAnim()
	{
		// A fresh particle copy is parented to the current tile's icon, so that tile needs an
		// icon; the copy is destroyed once it stops playing.
		ParticleSystem particle = Instantiate(get_material_particle) as ParticleSystem;
		particle.transform.parent = _map_tips[_cur_tip_index].tip_anim.transform;
		particle.transform.localPosition = get_material_pos;
		particle.Play();
		SoundManager.instance.playSe(SoundManager.SeType.AV0015);
		while(particle.isPlaying)
		{
			yield return 0;
		}
		Destroy(particle.gameObject);
	}

	public void updateCameraPos(float time = -1)
	{
		if(time < 0)
		{
			time = update_camera_time;
		}
		// Camera x for a tile is its floor x plus left_camera_posX, the same offset drag uses as
		// its lower bound.
		StartCoroutine(_updateCameraPos(_map_tips[_cur_tip_index].tip_pos.x +  left_camera_posX, time));
	}

	public TipDir getNextDir(int index)
	{
		TipDir cur_dir = TipDir.STOP;
		// STOP when there is no following tile or it is the boss tile.
		if(_map_tips.ContainsKey(index + 1) && _map_tips[index + 1].icon != NwQuestConfig.IconKind.BOSSBATTLE)
		{
			cur_dir = _map_tips[index + 1].tip_dir;
		}
		return cur_dir;
	}

	public void createMap(QuestManager.MapData mapData, NwSDataQuestStep[] steps)
	{
		_cur_tip_index = mapData.cur_index;
		_steps = steps;
		_map_tips.Clear();
		_tip_datas.Clear();
		_map_data = mapData;
		_camera_anim = map_camera.gameObject.GetComponent<Animation>();
		_avatar_anim = sd_avatar.gameObject.GetComponent<Animation>();
		// A value drawn before reseeding is used to reseed afterwards, so later random calls do
		// not continue the map's fixed sequence.
		int pre_seed = (int)(UnityEngine.Random.value * 10000);
		// Every random choice in _createFloor depends only on this seed.
		UnityEngine.Random.seed = _map_data.seed;
		_createFloor();
		_setIconData();
		_setFloors();
		setOnFloor(_cur_tip_index);
		// The starting tile's icon is removed, since the avatar already stands there.
		if(_map_tips[_cur_tip_index].tip_anim != null)
		{
			Destroy(_map_tips[_cur_tip_index].tip_anim.gameObject);
		}
		// Tile tip_num always exists, because _createFloor builds indices 0 through tip_num.
		right_camera_posX = _map_tips[_map_data.tip_num].tip_pos.x +  left_camera_posX;
		UnityEngine.Random.seed = pre_seed;
	}

	public void setAvatar(NwSDataViewerStatusHeader viewer)
	{
		AssetBundleManager.instance.loadTexture(AssetType.CHARA_ICON,
												viewer.job_avatar_id, viewer.job_avatar_image_version,
												this.gameObject,
		(tex)=>{
			// The texture is drawn at 40 percent of its pixel size, e.g. 200 by 300 becomes 80 by
			// 120; the camera then snaps to the current tile with zero duration.
			sd_avatar.SetTexture((Texture2D)tex, ((Texture2D)tex).width*0.4f, ((Texture2D)tex).height*0.4f);
			avatar.transform.localPosition = _map_tips[_cur_tip_index].tip_pos + chara_diff_pos;
			updateCameraPos(0);
		});
	}

	public void setOnFloor(int index)
	{
		// An index past the goal hides the marker instead.
		if(_map_tips.ContainsKey(index))
		{
			on_floor.transform.parent = _map_tips[index].tip.transform;
			on_floor.transform.localPosition = on_floor_diff_pos;
			on_floor.GetComponent<Animation>().Play();
			return;
		}
		// stop anim
		on_floor.GetComponent<Animation>().Stop();
		// disable renderer
		on_floor.renderer.enabled = false;
	}

	public void setDefaultCameraPos()
	{
		if(!_map_tips.ContainsKey(_cur_tip_index))
		{
			return;
		}
		float target_position = _map_tips[_cur_tip_index].tip_pos.x + left_camera_posX;
		StartCoroutine(_updateCameraPos(target_position, 0.3f));
		// Scrolls back over 0.3 seconds and, if zoomed in, zooms out.
		StartCoroutine(_changeCameraDefault());
	}

	private IEnumerator _changeCameraDefault()
	{
		if(_is_default)
		{
			yield break;
		}
		// Asks for the default view once per frame and stops at the first false.
		while(changeCameraPos(true))
		{
			yield return 0;
		}
	}

	/// <summary>
	/// Returns true only when it starts a zoom, in when leaving the default view and out when
	/// returning; false if a zoom is running or the view already matches.
	/// </summary>
	public bool changeCameraPos(bool isDefault = true)
	{
		if(_is_camera_animation)
		{
			return false;
		}
		if(_is_default && !isDefault)
		{
			StartCoroutine(_cameraAnimation("MapCameraZoomIn"));
		}
		else if(!_is_default && isDefault)
		{
			StartCoroutine(_cameraAnimation("MapCameraZoomOut"));
		}
		else
		{
			return false;
		}
		_is_default = isDefault;
		return true;
	}

	public bool isCameraAnimation()
	{
		return _camera_anim.isPlaying;
	}

	private IEnumerator _cameraAnimation(string anim_name)
	{
		_is_camera_animation = true;
		_camera_anim.Play(anim_name);
		while(_camera_anim.isPlaying)
		{
			yield return 0;
		}
		_is_camera_animation = false;
	}

	private void _createFloor()
	{
		// first floor
		Vector2 map_pos = start_map_pos;
		// The first tile is fixed at start_map_pos and counts as entered moving right.
		MapTip tip = new MapTip(0, map_pos, TipDir.RIGHT, false);
		_map_tips.Add(0, tip);
		_tip_datas.Add(map_pos, 0);

		// other floor
		float progress_rate = _map_data.progress_rate;
		for(int index =1; index < _map_data.tip_num+1; index++)
		{
			TipDir nextDir = TipDir.RIGHT;
			if(_map_tips.ContainsKey(index-1))
			{
				switch(_map_tips[index-1].tip_dir)
				{
					case TipDir.UP:  // 1->2->2
						nextDir = _getUpDir(progress_rate, (int)map_pos.y);
						break;
					case TipDir.DOWN:  // 1->2->2
						nextDir = _getDownDir(progress_rate, (int)map_pos.y);
						break;
					case TipDir.RIGHT: // 1->1
						// curve_rate is a percent chance to turn; tile 1 always continues right
						// because index-2 does not exist yet.
						if(!_getRandom(_map_data.curve_rate))
						{
							nextDir = TipDir.RIGHT;
						}
						else if(_map_tips.ContainsKey(index-2))
						{
							// Turns toward whichever edge has more rows left.
							nextDir = _getNearlyDir((int)map_pos.y);
						}
						else
						{
							nextDir = TipDir.RIGHT;
						}
						break;
				}
			}

			// A turn is cancelled when the cell beside its destination in the previous column is
			// already a tile.
			nextDir = _checkLeftTip(map_pos, nextDir);

			switch(nextDir)
			{
				case TipDir.UP:
					map_pos.y += 1;
					progress_rate -= 1;
					break;
				case TipDir.DOWN:
					map_pos.y -= 1;
					progress_rate -= 1;
					break;
				case TipDir.RIGHT:
					map_pos.x += 1;
					progress_rate += _map_data.progress_rate;
					break;
			}

			// Only the last tile, index tip_num, is marked as the goal.
			tip = new MapTip(index, map_pos, nextDir, (index == _map_data.tip_num ? true : false));
			_map_tips.Add(index, tip);
			_tip_datas.Add(map_pos, index);
		}
	}

	private TipDir _getUpDir(float rate, int posY)
	{
		TipDir return_dir = TipDir.RIGHT;
		// Keeps going up while the budget lasts and the new row stays below line_num.
		if(rate >= 1 && posY + 1 < _map_data.line_num)
		{
			return_dir =  TipDir.UP;
		}
		else
		{
			return_dir =  TipDir.RIGHT;
		}
		return return_dir;
	}

	private TipDir _getDownDir(float rate, int posY)
	{
		TipDir return_dir = TipDir.RIGHT;
		// Keeps going down while the budget lasts and the row is above 0.
		if(rate >= 1 && posY > 0)
		{
			return_dir =  TipDir.DOWN;
		}
		else
		{
			return_dir =  TipDir.RIGHT;
		}
		return return_dir;
	}

	private TipDir _getNearlyDir(int posY)
	{
		TipDir return_dir = TipDir.RIGHT;
		// With 5 rows, row 1 has 3 rows above and 1 below so goes UP; row 2 is a tie and goes
		// DOWN.
		if((_map_data.line_num - 1 - posY) > posY)
		{
			return_dir =  TipDir.UP;
		}
		else
		{
			return_dir =  TipDir.DOWN;
		}
		return return_dir;
	}

	// change 1->2->3 when there exists 1->2->1
	private TipDir _checkLeftTip(Vector2 mapPos, TipDir dir)
	{
		// Going UP from (x, y) lands on (x, y+1); if (x-1, y+1) is already taken the step goes
		// right instead, and likewise for DOWN.
		switch(dir)
		{
		case TipDir.UP:
			if(_tip_datas.ContainsKey(new Vector2(mapPos.x - 1, mapPos.y + 1)))
			{
				dir = TipDir.RIGHT;
			}
			break;

		case TipDir.DOWN:
			if(_tip_datas.ContainsKey(new Vector2(mapPos.x - 1, mapPos.y - 1)))
			{
				dir = TipDir.RIGHT;
			}
			break;
		}

		return dir;
	}

	private void _setIconData()
	{
		if(_steps == null) { return; }
		foreach(NwSDataQuestStep step in _steps)
		{
			// Each step's icon replaces the default on the tile with that index, including the
			// goal's boss icon.
			_map_tips[step.step].icon = step.icon;
		}
	}

	private void _setFloors()
	{
		Vector3 camera_angle = this.map_camera.transform.eulerAngles;
		camera_angle.x -= 90;

		// instantiate floors
		foreach(MapTip step in _map_tips.Values)
		{
			GameObject floor = Instantiate(base_floor) as GameObject;
			floor.name = string.Format("Floor_{0}[{1}:{2}]", step.index, step.map_pos.x, step.map_pos.y);
			floor.transform.parent = floor_obj.transform;
			floor.transform.localRotation = Quaternion.Euler(Vector3.zero);
			// Grid cell times floor_size gives the local position, e.g. cell (3, 1) with size
			// (100, 80) is (300, 80, 0).
			floor.transform.localPosition = new Vector3(step.map_pos.x * floor_size.x, step.map_pos.y * floor_size.y, 0);
			step.tip = floor;
			step.tip_pos = floor.transform.localPosition;

			switch(step.icon)
			{
				case NwQuestConfig.IconKind.NULL:
					// Tiles without an icon get no icon object and keep a null tip_anim.
					continue;
				case NwQuestConfig.IconKind.BOSSBATTLE:
					Animation icon = Instantiate(base_icon) as Animation;
					icon.transform.parent = floor.transform;
					icon.transform.localRotation = Quaternion.Euler(camera_angle);
					icon.transform.localPosition = item_diff_pos;
					icon.transform.Find("Image").GetComponent<LHSpriteManager>().setAnim(0, (int)step.icon);
					// Only the boss icon is resized.
					icon.transform.Find("Image").GetComponent<LHSpriteManager>().SetSize(boss_icon_size.x, boss_icon_size.y);
					step.tip_anim = icon;
					break;
				default:
					Animation icon2 = Instantiate(base_icon) as Animation;
					icon2.transform.parent = floor.transform;
					icon2.transform.localRotation = Quaternion.Euler(camera_angle);
					icon2.transform.localPosition = item_diff_pos;
					icon2.transform.Find("Image").GetComponent<LHSpriteManager>().setAnim(0, (int)step.icon);
					step.tip_anim = icon2;
					break;
			}
		}
		_map_tips[_map_data.tip_num].tip.GetComponent<LHSpriteManager>().setAnim(0, 1);
	}

	protected void drag(Vector2 dist)
	{
		// Dragging right moves the camera left; the result is clamped between the start and goal
		// camera positions.
		_cur_camera_posX -= dist.x;
		if(_cur_camera_posX < left_camera_posX)
		{
			_cur_camera_posX = left_camera_posX;
		}
		if(_cur_camera_posX > right_camera_posX)
		{
			_cur_camera_posX = right_camera_posX;
		}
		_setCameraPos();
	}

	private void _setCameraPos()
	{
		Vector3 local_pos = camera_controller.localPosition;
		local_pos.x = _cur_camera_posX;
		camera_controller.localPosition = local_pos;
	}

	private IEnumerator _updateCameraPos(float posX, float changeTime)
	{
		float time = 0;
		float before_posX = _cur_camera_posX;
		while(time < changeTime)
		{
			// Linear blend from the start position: from 0 to 10 over 0.5 s, at 0.25 s it is 5. A
			// duration of 0 skips the loop and snaps.
			_cur_camera_posX = before_posX + time / changeTime * (posX-before_posX);
			_setCameraPos();
			yield return 0;
			time += Time.deltaTime;
		}
		// The exact target is set after the loop, as the last frame's time can fall short of it.
		_cur_camera_posX = posX;
		_setCameraPos();
	}

	private bool _getRandom(int probability)
	{
		// probability is a percentage: 30 gives true when the random value is below 0.3.
		return (UnityEngine.Random.value < probability * 0.01F);
	}

	private void _startSkip()
	{
		Time.timeScale = time_scale_rate;
	}

	private void _stopSkip()
	{
		_is_skip = false;
		Time.timeScale = 1.0F;
	}
}
