/*
 * Weapon list item for deck editing. It adds a cost, level and attack-or-defense status line and a
 * skill mark to the base item, greys the picture on request, and attaches instantiated frames as
 * children for the equipped and selected states.
 */
using UnityEngine;

public class DeckWeaponItem : WeaponListItem
{
	public SpriteText txt_status;
	public LHSimpleSprite base_spr;
	bool _is_equip = false;
	
	public GameObject select_frame;
	public GameObject equip_frame;
	public GameObject have_skill_mark;
	public GameObject limitbreak_icon;
	
	GameObject _select;
	GameObject _equip;
	
	/// <summary>
	/// Offsets added to the item's world position when placing the selection frame and the equip
	/// mark.
	/// </summary>
	Vector3 _frame_offset = new Vector3( -3, 3, -2 );
	Vector3 _equip_mark_offset = new Vector3( -2, 3, -1 );
	
	public bool isSelect
	{
		get{
			return _select != null;
		}
	}
	
	/// <summary>
	/// Resets the tint to white before base setup; the status line shows attack for attack-area
	/// weapons and defense for every other area.
	/// </summary>
	public override void setData( NwDataWeaponData data, WeaponListItemDelegate touchDelegate )
	{
		_cur_color = Color.white;
		
		base.setData( data, touchDelegate );
		
		if( data.equipment_area == NwWeaponConfig.WeaponEquipmentArea.ATTACK )
		{
			txt_status.Text = string.Format( TextManager.getText( "deck_weapon_list_attack_format" ),
				data.equipment_cost, data.level, data.attack_point );
		}
		else
		{
			txt_status.Text = string.Format( TextManager.getText( "deck_weapon_list_defense_format" ),
				data.equipment_cost, data.level, data.defense_point );
		}
		
		have_skill_mark.SetActive( data.skill != null );
		limitbreak_icon.SetActive(false);
	}
	
	/// <summary>
	/// White when enabled, gray_color otherwise, applied as a multiply color on the picture.
	/// </summary>
	public void setEnable( bool enabled )
	{
		_cur_color = gray_color;
		if( enabled )
		{
			_cur_color = Color.white;
		}
		else
		{
			_cur_color = gray_color;
		}
		
		sprite.SetMulColor( _cur_color, true );
	}
	
	/// <summary>
	/// Returns early when the state is unchanged, so repeated calls add no second mark; on
	/// instantiates the equip frame as a child, off destroys it.
	/// </summary>
	public void setEquipMode( bool isEquip )
	{
		if( _is_equip == isEquip )
		{
			return;
		}
		
		_is_equip = isEquip;
		
		if( _is_equip )
		{
			_equip = Instantiate( equip_frame ) as GameObject;
			_equip.transform.parent = transform;
			_equip.transform.position = new Vector3( transform.position.x + _equip_mark_offset.x, transform.position.y + _equip_mark_offset.y, transform.position.z + _equip_mark_offset.z );
		}
		else
		{
			Destroy( _equip );
			_equip = null;
		}
	}
	
	/// <summary>
	/// true instantiates a new selection frame as a child; false destroys the current one. isSelect
	/// reports whether a frame reference is held.
	/// </summary>
	public void setSelectFrame( bool flg )
	{
		if( flg )
		{
			_select = Instantiate( select_frame ) as GameObject;
			_select.transform.parent = transform;
			_select.transform.position = new Vector3( transform.position.x + _frame_offset.x, transform.position.y + _frame_offset.y, transform.position.z + _frame_offset.z );
		}
		else
		{
			Destroy( _select );
			_select = null;
		}
	}
}
