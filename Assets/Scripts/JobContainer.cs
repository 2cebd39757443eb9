/*
 * One job card. setData fills the texts, chooses the avatar tint, badge and next-exp color from
 * whether the job's avatar is the equipped one and whether it is obtained, then loads the avatar
 * image or falls back to close_texture. touchMe passes the stored job to the callback.
 */
using UnityEngine;

public class JobContainer : MonoBehaviour
{
	public LHSimpleSprite	avatar_sprite;
	public LHSpriteManager	badge_sprite;
	public SpriteText		txt_job_name;
	public SpriteText		txt_exp;
	public SpriteText		txt_skill;
	public SpriteText		txt_weapon;
	public SpriteText		txt_next_exp;

	public Texture2D		close_texture;
	public Color			desable_color;

	public delegate void JobBtnDelegate(NwSDataJobInfo data);
	
	NwSDataJobInfo				_data;
	JobContainer.JobBtnDelegate _btn_delegate;

	/// <summary>
	/// Color tags passed as the second argument into the next_exp text.
	/// </summary>
	const string				NEXT_EXP_COLOR = "[#5A5A0A]";
	const string				NEXT_EXP_COLOR_EQUIP = "[#6E5000]";

	public void setData(long equipId, NwSDataJobInfo data, JobContainer.JobBtnDelegate del)
	{
		string nextExpColor = NEXT_EXP_COLOR;

		_data = data;
		_btn_delegate = del;

		this.txt_job_name.Text = _data.name;
		this.txt_exp.Text = _data.exp.ToString();
		this.txt_skill.Text = _data.skill.name;
		this.txt_weapon.Text = _data.skill.description;

		if(data.avatar != null)
		{
			// The equipped avatar keeps its badge and tint as they are and only switches to the
			// equipped next-exp color.
			if(equipId != data.avatar.id)
			{
				// Obtained: badge hidden, normal color. Not obtained: badge shown, tinted with
				// desable_color.
				if(_data.already_obtained_flag)
				{
					this.badge_sprite.Hide(true);
					this.avatar_sprite.SetMulColor(Color.white, true);
				} 
				else
				{
					this.badge_sprite.Hide(false);
					this.avatar_sprite.SetMulColor(desable_color, true);
				}
			}
			else
			{
				nextExpColor = NEXT_EXP_COLOR_EQUIP;
			}

			AssetBundleManager.instance.loadTexture(AssetType.AVATAR_JOB_IMAGE, _data.avatar.id, _data.avatar.job_avatar_image_version, this.gameObject, this.setTexture);
		}
		else
		{
			// No avatar: the closed image is shown and the badge and tint are left as they are.
			this.setTexture(close_texture);
		}

		this.txt_next_exp.Text = string.Format(TextManager.getText("next_exp"), _data.remaining_exp, nextExpColor);
	}

	private void setTexture(Texture2D tex)
	{
		// Every texture, including close_texture, is drawn at the sprite's default size.
		Vector2 size = this.avatar_sprite.sprite_default_size;

		avatar_sprite.SetTexture(tex, size.x, size.y);
	}

	public void touchMe()
	{
		_btn_delegate(this._data);
	}
}
