// Stand-in for the EZGUI toolkit: a slider; its value (0..1), enabled state and colour are kept.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public bool controlIsEnabled = true;

	float _value;
	Color _color = Color.white;

	public float Value
	{
		get { return _value; }
		set { _value = System.Math.Min(System.Math.Max(value, 0f), 1f); }
	}

	public void SetColor(Color c)
	{
		_color = c;
	}
}
