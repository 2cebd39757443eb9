/*
 * Fills one row of the favorites list from an NwDataFavoritesList and forwards the row's buttons
 * to the screen that built it. setData must run first, because it stores the data and the two
 * callbacks that touchRemove and touchGreet later call with the row's current scroll index.
 */
using UnityEngine;

public class FavoriteContainer : MonoBehaviour
{
	public	SpriteText	txt_symbol_name;
	public	SpriteText	txt_user_name;
	public	SpriteText	txt_user_level;
	public	SpriteText	txt_guild_name;
	public	SpriteText	txt_damage;

	public LHSimpleSprite               sprite;

	private NwDataFavoritesList         _data;

	public delegate void FavoriteBtnDelegate( NwDataFavoritesList data, int index );
	private FavoriteBtnDelegate         _remove_delegate;
	public FavoriteBtnDelegate          _greet_delegate;
	public LHScrollItem scroll_item;

	public void setData( NwDataFavoritesList data, FavoriteBtnDelegate removeDelegate, FavoriteBtnDelegate greetDelegate )
	{
		_data				= data;
		_remove_delegate	= removeDelegate;
		_greet_delegate		= greetDelegate;

		txt_user_name.Text = data.nickname;
		txt_user_level.Text = data.level.ToString();
		txt_symbol_name.Text = data.award;
		txt_damage.Text = data.max_damage.ToString();
		// A user whose guild is null shows the localized "no guild" text instead of a guild name.
		txt_guild_name.Text = (_data.guild != null) ? _data.guild.name : TextManager.getText("common_guild_no_join");

		//画像読み込み
		AssetBundleManager.instance.loadTexture( AssetType.JOB_AVATAR, data.job_avatar_id, data.image_version, base.gameObject,
			setTexture
		);
	}

	private void setTexture( Texture2D tex )
	{
		sprite.SetTexture( tex, sprite.width, sprite.height );
	}

	public void touchRemove()
	{
		// The index is read from the scroll item when the button is tapped, so it matches the
		// row's position in the list the owner will remove from.
		_remove_delegate( _data, scroll_item.item_idx );
	}

	public void touchGreet()
	{
		_greet_delegate( _data, scroll_item.item_idx );
	}

	/// <summary>
	/// Opens the Status scene for this row's user by passing the stored user id.
	/// </summary>
	private void touchDetail()
	{
		// ユーザー詳細はステータス画面に流用する
		SceneManager.instance.startTopConnect( "Status", true, null, null, _data.id );
	}
}
