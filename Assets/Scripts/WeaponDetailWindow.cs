/*
 * Extends the detail popup with select and send buttons whose handlers call stored delegates with
 * the shown weapon. setData stores the delegates, fills the base view, then sets button text and
 * visibility by mode. For equipped weapons, both buttons are deactivated.
 */
using UnityEngine;

public class WeaponDetailWindow : WeaponDetailBase
{
	public LHButton btn_close;
	public LHButton btn_select;
	public GameObject btn_send;

	/// <summary>
	/// Kept apart from the base class's private copy so that pushSelect and pushSend can pass it
	/// on.
	/// </summary>
	private NwDataWeaponData _data;

	public enum DetailMode
    {
		DECK,
		INVENTORY,
	}

	public delegate void SelectPushDel( NwDataWeaponData data );
	public delegate void SendPushDel( NwDataWeaponData data );
	private SelectPushDel	_del;
	private SendPushDel		_send_del;

	public void setData( NwDataWeaponData data, bool isEquip, DetailMode mode = DetailMode.DECK, SelectPushDel del = null, SendPushDel send_del = null )
	{
		_data			= data;
		_del			= del;
		_send_del		= send_del;

		base.setData( data );

		LHDebug.Log(mode.ToString());
		if ( mode == DetailMode.INVENTORY )
		{
			btn_select.gameObject.GetComponent<LHText>().Text	= TextManager.getText( "inventory_button_buy" );
			btn_send.SetActive( true );
		}
		else
		{
			btn_send.SetActive( false );
		}

		btn_select.setActive( !isEquip );
		btn_send.GetComponent<LHButton>().setActive( !isEquip );
	}

	public void setDeckDetail( SelectPushDel del )
	{
		btn_close.gameObject.SetActive(false);
		// The select button takes over the close button's handler, and it is relabelled as OK.
		btn_select.cb_push_method = btn_close.cb_push_method;
		btn_send.SetActive( false );
		Vector3		btn_pos = btn_select.transform.localPosition;
		btn_pos.x = 25f;
		btn_select.transform.localPosition = btn_pos;
		btn_select.gameObject.GetComponent<LHText>().setTextValue( TextManager.getText( "common_button_ok" ) );
	}

	public void setStorageDetail( SelectPushDel del )
	{
		_del								= del;
		btn_select.gameObject.GetComponent<LHCommonButton>().setTextValue( TextManager.getText( "common_button_send_inventory" ) );
	}

	private void pushSelect()
	{
		// Needs a select delegate from setData or setStorageDetail; a null one throws here.
		_del( _data );
	}

	private void pushSend()
	{
		_send_del( _data );
	}
}
