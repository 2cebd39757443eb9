/// <summary>
/// A drag-and-drop UI object that adds and removes child GameObjects and subject GameObjects.
/// </summary>
public interface IUIContainer : IEZDragDrop, IUIObject
{
	void AddChild( UnityEngine.GameObject go );
	void RemoveChild( UnityEngine.GameObject go );	
	void AddSubject( UnityEngine.GameObject go );
	void RemoveSubject( UnityEngine.GameObject go );
}
