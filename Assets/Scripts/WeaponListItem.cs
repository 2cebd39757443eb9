/*
 * Shows one weapon thumbnail in a list. setData stores the data and touch callback and requests
 * the image. setTexture applies the image tinted with _cur_color and makes the sprite a button. It
 * also adds a shining overlay when rarity reaches the configured minimum. touchMe hands the data
 * and this item to the callback.
 */
using UnityEngine;

public class WeaponListItem : MonoBehaviour
{
	public LHSimpleSprite		sprite;
	public CardShining			shining_card;
	private CardShining			_shining_card;

	public Vector2				picture_size	= new Vector2( 56f, 82f );

	protected NwDataWeaponData	_data;
	
	public delegate void WeaponListItemDelegate( NwDataWeaponData data, WeaponListItem me );
	private WeaponListItemDelegate _touch_delegate;
	
	public Color[] rarity_color;
	
	// 現在指定中のカラー.
	protected Color _cur_color;
	
	// デフォルトカラー(暗い方).
	public Color gray_color;
	
	//レアリティカラー.
	public enum RarityColor
	{
		Normal = 0,
		Rare,
		SuperRare,
	};
	
	public virtual void setData( NwDataWeaponData data, WeaponListItemDelegate touchDelegate )
	{
		_data			= data;
		
		_touch_delegate = touchDelegate;

		AssetBundleManager.instance.loadTexture( AssetType.WEAPON_IMAGE, data.weapon_id, data.image_version, gameObject, setTexture );
	}
	
	private void setTexture( Texture2D tex )
	{
		sprite.SetTexture( tex, picture_size.x, picture_size.y );
		sprite.setButton();
		sprite.SetMulColor( _cur_color, true );

		if ( _data.rarity >= NetworkManager.instance.getNwConfiguration().getData().min_shining_rarity )
		{
			_shining_card					= Instantiate( shining_card ) as CardShining;
			_shining_card.transform.parent	= sprite.transform;
			// The overlay is moved by half the picture size, which is (28, -41) at the default
			// size, and to z -1.
			_shining_card.transform.localPosition = new Vector3( picture_size.x * 0.5f, -picture_size.y * 0.5f, -1f );
			_shining_card.sprite_size		= picture_size;

			// Puts the overlay on the sprite's layer so that layer-based camera culling treats
			// them alike.
			GlobalHelper.SetLayerRecursively( _shining_card.gameObject, LayerMask.LayerToName( sprite.gameObject.layer ) );
		}
	}

	public NwDataWeaponData getData()
	{
		return _data;
	}

	public void touchMe()
	{
		// A null delegate from setData throws here.
		_touch_delegate( _data, this );
	}
}
