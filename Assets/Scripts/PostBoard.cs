/*
 * Shows one row of the post list. setMemberData copies a post record's name, description and
 * current/max grant counts into its texts. cb_Grant hands the post name and kind to the delegate
 * from setDelegate, so both must be set before the grant button is pressed.
 */
using UnityEngine;

public class PostBoard : MonoBehaviour {

	public enum PlateMode
	{
		GRANT = 0,
		DESCRIPTION
	}


	public delegate void GrantDelegate(string name , string kind);

	//JA:付与役職 //EN:Admin Post
	public SpriteText 	post_txt;
	//JA:付与効果 //EN:Admin Effect
	public SpriteText 	post_effect_txt;
	//JA:付与数/上限 //EN:Admin Num
	public SpriteText 	post_num_txt;




	//JA:付与用ボタン //EN:Grant
	public GameObject	grant_button;

	private GrantDelegate grant_delegate;
	private long	_guild_id;
	private	string	_user_name;
	private long _entry_id;


	private string _kind_str;

	private NwDataPostListData _data;


	//--------------------------------------------
	public void setMemberData(int idx , NwDataPostListData data)
	{
		_data = data;

		post_txt.Text = data.name;
		_kind_str = data.kind;
		post_effect_txt.Text = data.description;
		// Counts show as current/max, e.g. 2 and 5 give "2/5".
		post_num_txt.Text = string.Format("{0}/{1}",data.cur_grant_cnt,data.max_grant_cnt);


	}

	//--------------------------------------------
	public void cb_Grant()
	{

		grant_delegate(_data.name,_kind_str);


	}

	//--------------------------------------------
	public void setDelegate(GrantDelegate del)
	{
		grant_delegate = del;
	}

}
