// Stand-in for the EZGUI toolkit: one item of a scroll list, with its data and its place in the list.
using UnityEngine;

public class UIListItemContainer : MonoBehaviour, IUIListObject
{
	public object Data { get; set; }
	public int Index { get; set; }

	// 描画しないのでカメラの更新は無い
	public void UpdateCamera()
	{
	}
}
