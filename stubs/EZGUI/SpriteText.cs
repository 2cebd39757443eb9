// Stand-in for the EZGUI toolkit: a text label. Nothing is drawn; the text, colour and sizes are kept.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public string text = string.Empty;
	public float maxWidth;
	public float characterSize = 1f;

	Color _color = Color.white;

	public string Text
	{
		get { return text; }
		set { text = value; }
	}

	public Color Color { get { return _color; } }

	public void SetColor(Color c)
	{
		_color = c;
	}

	public void SetCharacterSize(float size)
	{
		characterSize = size;
	}
}
