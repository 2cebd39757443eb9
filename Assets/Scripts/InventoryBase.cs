/*
 * Base for inventory panels that show or hide a shared scroll list; show also re-enables the
 * list's input.
 */
using UnityEngine;

public class InventoryBase : MonoBehaviour {
	
	public LHScrollList scroll_list;
	
	//bool
	protected bool _is_connected;
	
	public virtual void show()
	{
		scroll_list.gameObject.SetActive(true);
		scroll_list.is_enabled=true;
	}
	
	public virtual void hide()
	{
		scroll_list.gameObject.SetActive(false);
	}
	
}
