/*
 * Plays the bag open and close animations, tracking the open state so each plays only on an actual
 * change.
 */
using UnityEngine;

public class InventoryBagManager : MonoBehaviour
{
	public Animation anim;
	
	public GameObject open_bag;
	public GameObject close_bag;
	
	bool _is_open = false;
	
	public void init()
	{
		// Hides the open-bag graphic at start.
		open_bag.renderer.enabled = false;
	}
	
	public void bagOpen()
	{
		if( _is_open )
		{
			return;
		}
		anim.Play( "BagOpenAnim" );
		_is_open = true;
	}
	
	public void bagClose()
	{
		if( ! _is_open )
		{
			return;
		}
		anim.Play( "BagCloseAnim" );
		_is_open = false;
	}
}
