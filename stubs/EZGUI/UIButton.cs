// Stand-in for the EZGUI toolkit: a button control. SimulateTap() is the press and release of a finger on it.
using UnityEngine;

public class UIButton : MonoBehaviour, IUIObject
{
	public enum CONTROL_STATE
	{
		NORMAL,
		ACTIVE
	}

	public POINTER_INFO.INPUT_EVENT whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;
	public bool controlIsEnabled = true;

	CONTROL_STATE _state = CONTROL_STATE.NORMAL;
	EZValueChangedDelegate _changed_del;

	public CONTROL_STATE controlState { get { return _state; } }

	public void SetValueChangedDelegate(EZValueChangedDelegate del)
	{
		_changed_del = del;
	}

	// 押して離す。入力がロック中、無効、非表示なら何も起きない（false）
	public bool SimulateTap()
	{
		if (!controlIsEnabled || !gameObject.activeInHierarchy || UIManager.instance.isInputLocked) return false;

		_state = CONTROL_STATE.ACTIVE;
		_invoke(POINTER_INFO.INPUT_EVENT.PRESS);

		_state = CONTROL_STATE.NORMAL;
		if (controlIsEnabled) _invoke(POINTER_INFO.INPUT_EVENT.TAP);
		return true;
	}

	void _invoke(POINTER_INFO.INPUT_EVENT evt)
	{
		if (whenToInvoke == evt && _changed_del != null) _changed_del(this);
	}
}
