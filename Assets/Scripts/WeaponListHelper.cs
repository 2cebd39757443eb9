/*
 * Lays weapon objects into a scroll list in rows of weapon_width_num. An init call clears the list
 * and computes the horizontal gap from the item size. Each addItem then opens a new row container
 * when needed and places the object in its column. _add_item_count fixes both row and column, so
 * items go in order after an init.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponListHelper : MonoBehaviour
{
	public bool scroll_enable 
	{ 
		set { scroll_list.is_enabled = value; } 
	}

	public LHScrollList scroll_list;

	public UnityEngine.Vector2 default_viewable_area = new UnityEngine.Vector2( 318f, 355f );

	public int weapon_width_num = 4;
	private float weapon_adjust_width = 15f;

	public float material_weapon_space;

	private float _weapon_space_width = 27f;
	private float _weapon_space_height =  5f;

	private UnityEngine.Vector2 _size;

	private System.Collections.Generic.List<LHScrollItem> _containers = new System.Collections.Generic.List<LHScrollItem>();

	private int _add_item_count;

	public void initList( UnityEngine.Vector2 size, bool isWeaponMaterial = false )
	{
		_size						= size;

		if ( isWeaponMaterial )
		{
			_setMaterialArea();
		}
		else
		{
			_setDefaultArea();
		}

		scroll_list.clearList();

		_containers.Clear();

		// Leftover width is spread across the column gaps: 318 wide, 15 margins, 60-wide items and
		// 4 columns give (318 - 30 - 240) / 3 = 16. One column divides by zero.
		_weapon_space_width			= ( default_viewable_area.x - weapon_adjust_width * 2 - size.x * weapon_width_num ) / ( weapon_width_num - 1 );

		_add_item_count				= 0;
	}

	public void initStorageList( UnityEngine.Vector2 size, bool isWeaponStorage = false )
	
	{
		_size						= size;

		// When isWeaponStorage is false, only the size is stored.
		if ( isWeaponStorage )
		{
			_setMaterialArea();
			scroll_list.clearList();

			_containers.Clear();

			_weapon_space_width			= ( default_viewable_area.x - weapon_adjust_width * 2 - size.x * weapon_width_num ) / ( weapon_width_num - 1 );
			_add_item_count				= 0;
		}


	}

	public void addItem( GameObject obj )
	{
		int		container_idx = _add_item_count / weapon_width_num;

		// With 4 columns, counts 0, 4 and 8 each start a row as wide as the view and as tall as an
		// item plus the vertical spacing.
		if ( _add_item_count % weapon_width_num == 0 )
		{
			GameObject		list_item = new GameObject( "WeaponListItem" );
			LHScrollItem	item = list_item.AddComponent< LHScrollItem >();
			item.item_size	= new UnityEngine.Vector2( scroll_list.viewable_area.x, _size.y + _weapon_space_height );
			scroll_list.addItem( item, -1 );
			_containers.Add( item );
		}

		obj.transform.parent		= _containers[container_idx].transform;
		// With the gap above, the third item (column 2) sits at x = 15 + (60 + 16) * 2 = 167.
		obj.transform.localPosition	= new UnityEngine.Vector3( weapon_adjust_width + ( ( _size.x  + _weapon_space_width ) * ( _add_item_count % weapon_width_num ) ), 0.0f, 0.0f );

		_add_item_count++;
	}

	private void _setDefaultArea()
	{
		scroll_list.setViewableArea( default_viewable_area );
		scroll_list.extra_end_spacing = 0f;
	}

	private void _setMaterialArea()
	{
		scroll_list.setViewableArea( default_viewable_area );
		scroll_list.extra_end_spacing = material_weapon_space;
	}
}
