/*
 * Drives the job screen and switches between a scrolling list of jobs and the JobDetail panel.
 * Start waits for the game controller, then sets up sound, footer, background and the header.
 * Depending on the list command's isInit, it either fetches the list or uses the data the command
 * already holds. Tapping a job fetches its detail, and on success the panel and this board swap
 * places by position. The header's back action leaves the scene from the list phase, or returns to
 * the list, refetching it first if a job change happened.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class JobMain : SceneBoardBase {
	public enum JobPhase{
		LIST,
		DETAIL
	}

	private JobPhase _cur_phase;
	public Color bg_color;
	
	public JobDetail detail_scr;
	public LHScrollList scroll_list;
	public JobContainer equip_job;
	public JobContainer job_container;

	private NwJobList _cmd_job_list;
	private NwJobDetail _cmd_job_detail;
	
	public TitleHeaderManager header;
	
	private long _equip_id;

	// Use this for initialization
	IEnumerator Start () {

		// Polls each frame until GameController is ready; the managers below are used only after
		// that.
		while(!GameController.is_ready){
			yield return 0;
		}

		SoundManager.instance.playBgm( SoundManager.BgmType.Common );
		FooterManager.instance.show();
		BackGroundManager.instance.change( BackGroundManager.BgType.PAPER, bg_color );


		header.setHeader( TextManager.getText("job_title"), new DefaultCallback(backPhase));

		_cmd_job_list = NetworkManager.instance.getNwJobList();

		if(_cmd_job_list.isInit()){
			startConnect();
		}
		else{
			setData();
		}
	}

	/// <summary>
	/// The default callback is setData; backPhase passes refreshList instead, so the list is
	/// rebuilt and the view then returns to the list.
	/// </summary>
	public void startConnect( CmdSuccessCallBack cb = null ){

		if( cb == null){
			cb = new CmdSuccessCallBack( setData );
		}

		_cmd_job_list.setCallBack( cb,
			new CmdFailedCallBack( (err) => {} )
		);
		_cmd_job_list.execCmd();
	}
	
	public void setData(){

		NwDataJobList list_data = _cmd_job_list.getData();

		if(list_data != null){

			NwSDataJobInfo job = list_data.equipment_job;
			// The equipped job gets its own container, and its avatar id is kept as _equip_id and
			// passed to every list entry's setData.
			equip_job.setData( job.avatar.id, job, new JobContainer.JobBtnDelegate(nextPhase));
			_equip_id = job.avatar.id;

			NwSDataJobInfo[] list = list_data.jobs;
			// Clears earlier entries so a refresh after a job change does not duplicate rows.
			scroll_list.clearList();

			if(list != null){
				for(int i=0, max=list.Length; i<max; ++i){
					
					JobContainer cont = Instantiate( job_container ) as JobContainer;
					cont.setData( _equip_id, list[i], new JobContainer.JobBtnDelegate(nextPhase));
					scroll_list.addItem( cont.GetComponent<LHScrollItem>(), -1 );
				}
			}


		}

		// Runs even when list_data is null, so the loading effect is released in both cases.
		LoadEffectManager.instance.release(()=>{
			FirstMessageManager.instance.firstMsgOpen( FirstMessageManager.Mode.JOB_TOP );
		});
	}
	
	public void nextPhase( NwSDataJobInfo data){


		//--- Cmd Job Detail ---
		_cmd_job_detail = NetworkManager.instance.getNwJobDetail();
		_cmd_job_detail.setCallBack(
			new CmdSuccessCallBack( successDetailConnect),
			new CmdFailedCallBack( (err) => {})
		);
		_cmd_job_detail.execCmd( data.id );

	}


	private void successDetailConnect(){

		detail_scr.setData(_equip_id);
		
		// Phases are switched only by position: the detail panel goes to the origin and this board
		// moves 640 units along x; backToList swaps them back.
		detail_scr.transform.position = new Vector3(0,0,0);
		transform.position = new Vector3(640,0,0);

		FirstMessageManager.instance.firstMsgOpen( FirstMessageManager.Mode.JOB_DETAIL );

		_cur_phase = JobPhase.DETAIL;
	}
	
	private void backPhase(){

		if(_cur_phase == JobPhase.LIST){
			SceneManager.instance.loadPrevSceneAsync();
		}
		else{
			// After a successful job change, the list is refetched first and the view returns only
			// when refreshList runs on success.
			if( detail_scr.isChange){
				startConnect( new CmdSuccessCallBack(refreshList));
			}
			else{
				// Back presses are ignored while the detail panel reports is_move.
				if( detail_scr.is_move ){
					return;
				}
				backToList();
			}

		}

	}
	
	private void refreshList(){
		setData();
		backToList();
	}

	private void backToList(){
		detail_scr.transform.position = new Vector3(640,0,0);
		transform.position = new Vector3(0,0,0);

		// Clears the avatars and zeroes the detail's index so the next detail starts at the first
		// avatar.
		detail_scr.resetAvater();
		
		_cur_phase = JobPhase.LIST;
	}

}
