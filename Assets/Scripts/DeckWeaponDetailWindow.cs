/*
 * Weapon detail popup for deck editing; the set button shows only for weapons not yet equipped,
 * and it passes the weapon to the delegate given in setData.
 */
using UnityEngine;

public class DeckWeaponDetailWindow : WeaponDetailBase
{
	public GameObject deck_set_button;
	
	public delegate void DelegateWeaponSet( NwDataWeaponData data );
	DelegateWeaponSet _weapon_set_delegate;
	
	NwDataWeaponData _data;
	
	public void setData( NwDataWeaponData data, bool isEquip, DelegateWeaponSet del )
	{
		base.setData( data );
		_weapon_set_delegate = del;
		if( isEquip )
		{
			deck_set_button.SetActive( false );
		}
		else
		{
			deck_set_button.SetActive( true );
		}
		_data = data;
	}
	
	/// <summary>
	/// Calls the delegate with the weapon from the last setData, so setData must run first.
	/// </summary>
	public void touchSet()
	{
		_weapon_set_delegate( _data );
	}
}
