// Stand-in for the EZGUI toolkit: its UIManager (UI cameras, focused field, counted input lock). If no one has made one, the first use makes one that outlives scene loads.
using System.Collections.Generic;
using UnityEngine;

public class UIManager : MonoBehaviour
{
	static UIManager s_instance;

	public Camera[] uiCameras = new Camera[0];
	public IKeyFocusable FocusObject;

	int _lock_count;

	public static UIManager instance
	{
		get
		{
			if (s_instance == null)
			{
				var go = new GameObject("UIManager");
				DontDestroyOnLoad(go);
				s_instance = go.AddComponent<UIManager>();
			}
			return s_instance;
		}
	}

	internal bool isInputLocked { get { return _lock_count > 0; } }

	void Awake()
	{
		s_instance = this;
	}

	// ロックは数える：LockInput の数だけ UnlockInput して解ける
	public void LockInput()
	{
		_lock_count++;
	}

	public void UnlockInput()
	{
		if (_lock_count > 0) _lock_count--;
	}

	// index の位置に差し込む（末尾より後ろなら末尾）。光線判定はしないのでマスクと距離は使わない
	public void AddCamera(Camera cam, int mask, float depth, int index)
	{
		var list = new List<Camera>(uiCameras);
		list.Insert(System.Math.Min(System.Math.Max(index, 0), list.Count), cam);
		uiCameras = list.ToArray();
	}

	public void RemoveCamera(int index)
	{
		var list = new List<Camera>(uiCameras);
		list.RemoveAt(index);
		uiCameras = list.ToArray();
	}
}
