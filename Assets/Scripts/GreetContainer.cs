/*
 * Fills one greeting row in a scroll list and routes its taps. setData copies the entry's id and
 * author id into fields, writes the texts, starts an avatar load that arrives in setTexture, and
 * shows the delete button only when isMine is true. Tapping the row passes the greeting id and the
 * row's scroll index to the delegate the owner supplied. Tapping the detail area opens the
 * author's Status scene.
 */
using UnityEngine;

public class GreetContainer : MonoBehaviour
{
	private 		GreetContainerDelegate				_delegate;
	public			LHScrollItem						scroll_item = null;

	public			LHSimpleSprite						sprite      = null;
	public			SpriteText							txt_award   = null;
	public			SpriteText							txt_name    = null;
	public			SpriteText							txt_description = null;
	public			SpriteText							txt_date    = null;
	public			GameObject							btn_delete  = null;

	private			long								_id         = 0;
	private			long								_user_id    = 0;

	public delegate void GreetContainerDelegate( long greetId, int itemIdx );

	public void setData( NwDataGreetList data, GreetContainerDelegate del, bool isMine )
	{
		_id = data.id;
		_user_id = data.user.id;
		_delegate = del;
		txt_award.Text = data.user.award;
		txt_name.Text = data.user.nickname;
		txt_description.Text = data.message;
		// Drops the first five characters, then reads two characters at 0, two at 3 and five at 6
		// into the format. greeted_time must therefore be at least 16 characters long, or
		// Substring throws.
		string tmp = data.greeted_time.Substring(5);
		txt_date.Text = string.Format( TextManager.getText("status_date_format"), tmp.Substring(0, 2), tmp.Substring(3, 2), tmp.Substring(6, 5) );
		AssetBundleManager.instance.loadTexture( AssetType.AVATAR_IMAGE, data.user.job_avatar_id, data.user.avatar_image_version, gameObject, setTexture );
		if( isMine )
		{
			btn_delete.SetActive( true );
		}
		else
		{
			btn_delete.SetActive( false );
		}
	}

	private void setTexture( Texture2D tex)
	{
		sprite.SetTexture( tex, sprite.width, sprite.height );
	}

	public void touchDetail()
	{
		SceneManager.instance.startTopConnect("Status", true, null, null, _user_id, false );
	}

	public void touchMe()
	{
		// The index is read from scroll_item at tap time rather than stored in setData.
		_delegate( _id, scroll_item.item_idx );
	}
}
