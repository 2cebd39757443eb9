/*
 * Shows one drawn weapon: its name with rarity, its stats on the StatusBoard and a texture loaded
 * asynchronously. setData hides the premium-only objects for normal draws and the normal-only
 * objects for premium draws before filling in the weapon.
 */
using UnityEngine;

public class GachaResultItem : MonoBehaviour
{
	// ステータスを表示するボード
	public GameObject[]		normal_objs;
	public GameObject[]		premium_objs;
	public LHSimpleSprite		sprite;
	public SpriteText		name_text;
	public StatusBoard		status_board;

	public Vector2			weapon_size;


	public void setData( NwDataWeaponData data, bool isNormal = true )
	{
		if( !isNormal )
		{
			foreach( GameObject obj in normal_objs )
			{
				obj.SetActive( false );
			}
		}
		else
		{
			foreach( GameObject obj in premium_objs )
			{
				obj.SetActive( false );
			}
		}

		_setWeaponData( data );
	}

	private void _setWeaponData( NwDataWeaponData data )
	{
		name_text.Text			= NwWeaponConfig.getWeaponNameWithRariry( data );

		// データを送り、StatusBoardにステータスを反映させる。
		status_board.setData( data );

		AssetBundleManager.instance.loadTexture( AssetType.WEAPON, data.weapon_id, data.image_version, base.gameObject,
		
			delegate( Texture2D tex )
			{
				// The texture is sized to weapon_size, not to the sprite's own size.
				sprite.SetTexture( tex, weapon_size.x, weapon_size.y );
			}
		);
	}
}
