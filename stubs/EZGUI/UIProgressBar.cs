// Stand-in for the EZGUI toolkit: a progress bar; its value (0..1) is kept.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	float _value;

	public float Value
	{
		get { return _value; }
		set { _value = System.Math.Min(System.Math.Max(value, 0f), 1f); }
	}
}
