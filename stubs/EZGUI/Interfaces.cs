// Stand-in for the EZGUI toolkit: the interfaces of its controls (only what the game names).
using UnityEngine;

public interface IUIObject
{
}

public interface IEZDragDrop
{
}

public interface IKeyFocusable
{
}

public interface IUIListObject
{
	object Data { get; set; }
	int Index { get; set; }
	GameObject gameObject { get; }
}
