/*
 * One skill row: shows the weapon skill's name and description, loads the weapon thumbnail
 * asynchronously, and dims the row when the skill is inactive for its turn.
 */
using UnityEngine;

public class DeckSkillPanel : MonoBehaviour
{
	public LHSimpleSprite	sprite;
	public UIListItemContainer container;
	public LHSpriteManager	frame;
	public SpriteText		txt_name;
	public SpriteText		txt_description;
	
	public Color			disable_color;
	
	void setParam( string name, string description )
	{
		txt_name.Text = name;
		txt_description.Text = description;
	}
	
	/// <summary>
	/// weapon.skill must be non-null. The texture arrives later through _setTexture, sized to the
	/// sprite's current width and height.
	/// </summary>
	public void setData( NwDataWeaponData weapon , bool isActive )
	{
		NwSDataSkill data = weapon.skill;
		setParam( data.name, data.description );
		AssetBundleManager.instance.loadTexture( AssetType.WEPON_THUMBNAIL, weapon.weapon_id, weapon.image_version, gameObject, _setTexture );
		
		setEnable( isActive );
	}
	
	void _setTexture( Texture2D tex )
	{
		sprite.SetTexture( tex, sprite.width, sprite.height );
	}
	
	/// <summary>
	/// Only dims: frame and thumbnail get disable_color as a multiply color and both texts drop to
	/// half alpha; passing true changes nothing.
	/// </summary>
	void setEnable( bool isEnabled )
	{
		if( ! isEnabled )
		{
			frame.SetMulColor( disable_color, true );
			sprite.SetMulColor( disable_color, true );
			
			var col = txt_name.Color;
			col.a = 0.5f;
			txt_name.SetColor( col );
			
			col = txt_description.Color;
			col.a = 0.5f;
			txt_description.SetColor( col );
		}
	}
}
