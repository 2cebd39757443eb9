// Stand-in for the EZGUI toolkit: a text input field. SimulateInput(string) is the keyboard committing typed text to it.
using UnityEngine;

public class UITextField : MonoBehaviour, IKeyFocusable, IUIObject
{
	public delegate string ValidationDelegate(UITextField field, string text, ref int insertion);

	public bool controlIsEnabled = true;
	public TouchScreenKeyboardType type;

	string _text = string.Empty;
	int _insertion;
	ValidationDelegate _validation_del;

	public string Text
	{
		get { return _text; }
		set
		{
			_text = value ?? string.Empty;
			_insertion = _text.Length;
		}
	}

	public void SetValidationDelegate(ValidationDelegate del)
	{
		_validation_del = del;
	}

	// フォーカスを得るとキーボードが開き、カーソルは末尾
	public void GotFocus()
	{
		_insertion = _text.Length;
	}

	// キーボードからの入力を確定する。無効なら何も起きない（false）
	public bool SimulateInput(string text)
	{
		if (!controlIsEnabled || !gameObject.activeInHierarchy || UIManager.instance.isInputLocked) return false;

		UIManager.instance.FocusObject = this;
		GotFocus();
		string value = text ?? string.Empty;
		int insertion = value.Length;
		if (_validation_del != null) value = _validation_del(this, value, ref insertion);
		_text = value;
		_insertion = System.Math.Min(insertion, _text.Length);
		return true;
	}
}
