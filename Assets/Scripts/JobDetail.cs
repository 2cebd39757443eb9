/*
 * Shows one job's detail with a carousel of its avatars. setData reads the result already held by
 * the job-detail command, so it must run after that command succeeds. It then gives the avatars
 * and both arrow handlers to the list and shows the first avatar. Arrow taps move _cur_index
 * around the avatar array with wraparound and refresh the labels and the change button.
 * startChangeConnect sends the selected avatar's id; on success it shows a popup and sets isChange
 * so the owning screen knows to reload its list.
 */
using UnityEngine;

public class JobDetail : SceneBoardBase{

	public AvatarList avatarList;
	public LHSimpleSprite sd_chara;
	public float sd_scale;
	public SpriteText txt_name;
	public SpriteText txt_description;
	public SpriteText txt_avatar_get_description;
	public LHButton btn_change;

	public GameObject arrows;
	public GameObject detail_window;
	public LHButton window_touch;

	public float show_pos;
	public float close_pos;

	public Vector2 sd_chara_size;
	public Color job_disabled_color;

	private NwDataJobDetail data_list;

	private int _max_index;
	private int _cur_index;
	private int _cur_equip_id;

	public bool is_move{ get; private set; }
	public bool isChange{ get; set; }

	public int cur_equip_id{
		get{ return _cur_equip_id; }
	}

	public void setData(long equipId){
		//--- Connect Get Detail ---
		data_list = NetworkManager.instance.getNwJobDetail().getData();
		//--- Set Avatar Elements --
		isChange = false;

		_max_index = data_list.avatars.Length;
		avatarList.setAvatars(
			data_list.avatars,
			new DefaultCallback( touchLeftArrow ),
			new DefaultCallback( touchRightArrow )
		);
		// The arrows are shown and animated only when there is more than one avatar to cycle
		// through; otherwise they are stopped and hidden.
		if( _max_index > 1){
			arrows.SetActive(true);
			arrows.animation.Play();
		}
		else{
			arrows.animation.Stop();
			arrows.SetActive(false);
		}

		// Displays the first avatar; _cur_index itself is not reset here but by resetAvater when
		// returning to the list.
		setAvatarData(0);
	}

	private void setAvatarData(int curIndex){

		NwSDataAvatar avatarData = data_list.avatars[ curIndex ];

		//--- Set Parameter ---
		txt_avatar_get_description.Text = avatarData.job_change_condition;
		txt_name.Text = data_list.job.name;
		txt_description.Text = data_list.job.description;

		// The change button is shown only when the selected avatar's job_change_flag is set.
		if(avatarData.job_change_flag){
			btn_change.setActive(true);
		}
		else{
			btn_change.setActive(false);
		}

	}

	public void resetAvater(){
		_cur_index = 0;
		avatarList.removeAvatars();
	}

	private void touchLeftArrow(){
		// Wraps forward: with 3 avatars, index 2 becomes (2+1)%3 = 0.
		_cur_index = (_cur_index +1) % _max_index;
		avatarList.rotateLeft();

		setAvatarData(_cur_index);
	}

	private void touchRightArrow(){
		// C# % keeps the dividend's sign, so (0-1)%3 is -1; adding _max_index turns it into 2, the
		// last avatar.
		_cur_index = (_cur_index -1) % _max_index;
		if( _cur_index < 0)
			_cur_index += _max_index;
		avatarList.rotateRight();

		setAvatarData(_cur_index);
	}

	private void startChangeConnect(){

		//--- Cmd JobChange ---
		NwJobChange cmd_job_change = NetworkManager.instance.getNwJobChange();
		cmd_job_change.setCallBack(
			new CmdSuccessCallBack( successChangeConnect ),
			new CmdFailedCallBack( (err) => {}));
		// Sends the id of the avatar currently displayed, so _cur_index must match what
		// setAvatarData last showed.
		cmd_job_change.execCmd( data_list.avatars[_cur_index].id );

	}

	private void successChangeConnect(){

		PopUpWindowManager.Instance.singleButtonPopup(
			TextManager.getText("avatar_change_result"), true );

		// JobMain reads this flag on back to decide whether to refetch the job list before leaving
		// the detail.
		isChange = true;

	}
}
