/*
 * Fills a weapon detail popup from one NwDataWeaponData. setData writes every label from a
 * localized label array, then requests the weapon image. The image callback, setCardTexture, sizes
 * the sprite and adds or removes a shining overlay by rarity. Attack and critical lines switch to
 * defense and avoid wording for weapons outside the attack area.
 */
using UnityEngine;

public class WeaponDetailBase : LocalPopupWindowBase
{
	public LHSimpleSprite		sprite;
	public UIProgressBar		exp_bar;
	public SpriteText			txt_name;
	public SpriteText			txt_level;
	public SpriteText			txt_exp;
	public SpriteText			txt_type;
	public SpriteText			txt_element;
	public SpriteText			txt_cost;
	public SpriteText			txt_attack;
	public SpriteText			txt_critical;
	public SpriteText			txt_skill_name;
	public SpriteText			txt_skill_description;
	public SpriteText			txt_description;
	public SpriteText			txt_sell_price;
	public LHText				exp_value;
	public SpriteText			txt_limitbreak_count;
	public SpriteText			txt_heavy;

	public CardShining			shining_card;
	private CardShining			_shining_card;

	public Vector2				picture_size	= new Vector2( 86f, 128f );

	private NwDataWeaponData	_data;
	/// <summary>
	/// Indices read here are 0 level, 1 exp, 2 type, 3 element, 4 cost, 5 attack prefix, 6 critical
	/// prefix, 7 skill, 8 skill description, 9 sell price, 10 limit break and 11 weight, so the
	/// array needs at least twelve entries.
	/// </summary>
	private string[]			_str;

	public virtual void setData( NwDataWeaponData data )
	{
		_data = data;
		_str = TextManager.getArrText( "weapon_status_names" );

		txt_name.Text			= NwWeaponConfig.getWeaponNameWithRariry( _data );
		txt_level.Text			= _str[0] + _data.level.ToString() + "/" + _data.max_level.ToString();
		txt_exp.Text			= _str[1];
		txt_type.Text			= _str[2] + NwWeaponConfig.getWeaponDispName( _data.kind );
		txt_element.Text		= _str[3] + NwWeaponConfig.getElementDispName( _data.element );
		txt_cost.Text			= _str[4] + _data.equipment_cost.ToString();
		txt_attack.Text			= getADString( _data );
		txt_critical.Text		= getCAString( _data );
		txt_description.Text	= _data.description;
		txt_sell_price.Text		= _str[9] + _data.gold;

		// The limit break line is written only for ids below 20000 with rarity 3 or more that are
		// not the limit break item; otherwise the label is left unchanged.
		if ( data.weapon_id < 20000L &&
			 data.rarity >= 3 && data.alias != "LimitBreakItem" )
		{
			txt_limitbreak_count.Text = _str[10] + _data.limitbreak_count.ToString() + "/" + _data.max_limitbreak_count.ToString();
		}

		txt_heavy.Text = _str[11] + _data.weight_rank.ToString();

		setExpValue( _data.exp_percentage );

		// With no skill, the skill description label is not written.
		if ( _data.skill != null )
		{
			txt_skill_name.Text			= _str[7] + _data.skill.name;
			txt_skill_description.Text	= _str[8] + _data.skill.description;
		}
		else
		{
			txt_skill_name.Text			= _str[7] + TextManager.getText( "weapon_no_skill" );
		}

		// The image is delivered to setCardTexture by callback, which reads the _data stored
		// above.
		AssetBundleManager.instance.loadTexture( AssetType.WEAPON_IMAGE, _data.weapon_id, _data.image_version, gameObject, setCardTexture );
	}

	private void setCardTexture( Texture2D tex )
	{
		sprite.SetTexture( tex, picture_size.x, picture_size.y );

		// At or above the configured minimum rarity, one overlay is created and reused on later
		// loads; below it, an existing overlay is destroyed.
		if ( _data.rarity >= NetworkManager.instance.getNwConfiguration().getData().min_shining_rarity )
		{
			if ( _shining_card == null )
			{
				_shining_card					= Instantiate( shining_card ) as CardShining;
				_shining_card.transform.parent	= sprite.transform;
				_shining_card.transform.localPosition = new Vector3( 0f, 0f, -1f );
				_shining_card.sprite_size		= picture_size;
			}
		}
		else if ( _shining_card != null )
		{
			Destroy( _shining_card.gameObject );
		}
	}

	private string getADString( NwDataWeaponData data )
	{
		string	ad_string = _str[5];

		if ( data.equipment_area == NwWeaponConfig.WeaponEquipmentArea.ATTACK )
		{
			ad_string += data.attack_point.ToString();
		}
		else
		{
			// The attack word inside the prefix is swapped for the defense word; if the word is
			// absent, the prefix is kept as is.
			ad_string = ad_string.Replace( TextManager.getText( "weapon_status_name_attack" ), TextManager.getText( "weapon_status_name_defense" ) );
			ad_string += data.defense_point.ToString();
		}

		return ad_string;
	}

	private string getCAString( NwDataWeaponData data )
	{
		string	ca_string = _str[6];

		if ( data.equipment_area == NwWeaponConfig.WeaponEquipmentArea.ATTACK )
		{
			ca_string = ca_string + data.critical_rate.ToString() + "%";
		}
		else
		{
			ca_string = ca_string.Replace( TextManager.getText( "weapon_status_name_critical" ), TextManager.getText( "weapon_status_name_avoid" ) );
			ca_string = ca_string + data.avoid_rate.ToString() + "%";
		}

		return ca_string;
	}

	private void setExpValue( int exp )
	{
		exp_value.setTextValue( exp.ToString() + "%" );
		// The percentage becomes a bar fraction, so 75 gives 0.75; no clamping is done here.
		exp_bar.Value = exp * 0.01f;
	}
}
