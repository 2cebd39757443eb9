/*
 * Drives the raid enemy list screen: a paged scroll list of raid enemies, two countdown timers,
 * and a button that claims all pending rewards at once. The first page comes from the shared enemy
 * list command held by NetworkManager. Scrolling past the end requests the next show_list_num
 * entries starting at _list_offset, and _is_additional_connect keeps one page request in flight at
 * a time and stops paging after a short page. Timer seconds are kept here and counted down each
 * second by cb_progressTime, which passes them to the RaidListTimer objects for display and
 * clamping.
 */
using UnityEngine;
using System.Collections;

public class RaidListManager : MonoBehaviour {
	/// <summary>
	/// Page size for each request; a page with fewer entries than this ends paging.
	/// </summary>
	public int show_list_num = 10;

	public Color bg_color;
	public LHScrollList scroll_list;
	public RaidListItem list_item;
	public SpriteText top_label;
	public RaidListTimer assault_timer;
	public RaidListTimer relieve_timer;
	public TitleHeaderManager header;
	public LHButton btn_all_receive;
	public GameObject all_receive_result_window;

	/// <summary>
	/// Count of entries already shown, used as the offset of the next page request.
	/// </summary>
	private int _list_offset;
	private NwRaidEnemyList _cmd_raid_enemy_list;
	private NwDataRaidEnemyList[] _raid_enemy_list;
	private NwRaidEnemyData _cmd_raid_enemy_data;
	private NwDataRaidEnemyData _raid_enemy_data;
	/// <summary>
	/// True while a page request is running, or once a short page shows no more entries remain;
	/// _overList does nothing while it is set.
	/// </summary>
	private bool _is_additional_connect;

	private int _assult_time;
	private int _relieve_time;

	private bool _is_assult_active;
	private bool _is_relieve_active;

	public IEnumerator Start() {
		while ( !GameController.is_ready ) {
			yield return 0;
		}

		SoundManager.instance.playBgm( SoundManager.BgmType.RaidBattle );

		FooterManager.instance.show();
		this.top_label.Text = TextManager.getText( "raid_list_top_label" );
		BackGroundManager.instance.change( BackGroundManager.BgType.YELLOW , this.bg_color );
		this.header.setHeader( TextManager.getText( "raid_list_title" ) , cb_pushBack );

		// Hidden until _createList reads the server flag for claimable rewards.
		btn_all_receive.setActive( false );

		this.setTimers();

		// When isInit() returns false the list is built from the data the command already holds;
		// otherwise the scene is reloaded through a top connect.
		if ( !NetworkManager.instance.getNwRaidEnemyList().isInit() ) {
			this._init();
		} else {
			SceneManager.instance.startTopConnect( "RaidList" );
		}
	}

	private void setTimers() {
		NwRaidEnemyList nw = NetworkManager.instance.getNwRaidEnemyList();
		this._is_assult_active = nw.is_raid_active;
		this._is_relieve_active = nw.is_rescue_active;

		// A timer is shown only while its mode is active; the remaining seconds are both stored
		// for the countdown and passed for the first display.
		if ( this._is_assult_active ) {
			this.assault_timer.setData( _assult_time = nw.next_raid_second );
		} else {
			this.assault_timer.gameObject.SetActive( false );
		}
		
		if ( this._is_relieve_active ) {
			this.relieve_timer.setData( _relieve_time = nw.next_rescue_second );
		} else {
			this.relieve_timer.gameObject.SetActive( false );
		}

		// With no timer shown, the top label is centred and the all-receive button moves to (0,
		// -82); with exactly one shown, that timer is centred horizontally.
		if ( !_is_assult_active && !_is_relieve_active ) {
			Vector3 lp = this.top_label.transform.localPosition;
			lp.x = 0;
			this.top_label.transform.localPosition = lp;

			lp = this.btn_all_receive.transform.localPosition;
			lp.x = 0;
			lp.y = -82;
			this.btn_all_receive.transform.localPosition = lp;
		} else if ( !_is_assult_active || !_is_relieve_active ) {
			if (_is_assult_active) {
				Vector3 lp = this.assault_timer.transform.localPosition;
				lp.x = 0;
				this.assault_timer.transform.localPosition = lp;
			} else {
				Vector3 lp = this.relieve_timer.transform.localPosition;
				lp.x = 0;
				this.relieve_timer.transform.localPosition = lp;
			}
		}
	}

	private void _init() {
		this._raid_enemy_list = NetworkManager.instance.getNwRaidEnemyList().getData();

		if ( _raid_enemy_list != null ) {
			this._createList();
			this.scroll_list.setOverCallBack( this._overList );
			this._list_offset = this._raid_enemy_list.Length;
		} else if ( !FirstMessageManager.instance.isFirst( FirstMessageManager.Mode.RAID_LIST ) ) {
			PopUpWindowManager.Instance.singleButtonPopup( TextManager.getText("raid_list_no_data" ) );
		}

		LoadEffectManager.instance.release( () => FirstMessageManager.instance.firstMsgOpen( FirstMessageManager.Mode.RAID_LIST , () => {
			if ( _raid_enemy_list == null ) {
				PopUpWindowManager.Instance.singleButtonPopup( TextManager.getText("raid_list_no_data" ) );
			}
		}) );

		// Starts the one-second countdown of both timers, with the first tick after one second.
		InvokeRepeating( "cb_progressTime" , 1f , 1f );
	}

	private void _createList() {
		int len = this._raid_enemy_list.Length;

		for ( int i = 0; i < len; i++ ) {
			RaidListItem li = Instantiate( this.list_item ) as RaidListItem;
			li.setData( this._raid_enemy_list[ i ] , this.cb_pushNext );
			this.scroll_list.addItem( li.item );
		}

		// Example: with show_list_num 10, a page of 7 sets the flag, so scrolling past the end
		// sends no further request; a full page of 10 leaves paging open.
		this._is_additional_connect = len < show_list_num;

		btn_all_receive.setActive( NetworkManager.instance.getNwRaidEnemyList().receive_all_tresuare_flag );

		this.scroll_list.is_enabled = true;
	}

	private void _overList() {
		if ( this._is_additional_connect ) {
			return;
		}
		// Set before the request so repeated end-of-list callbacks cannot send a second one; the
		// error callback clears it so the next scroll retries.
		this._is_additional_connect = true;

		this.scroll_list.release();

		this._cmd_raid_enemy_list = NetworkManager.instance.getNwRaidEnemyList();
		this._cmd_raid_enemy_list.setCallBack( this._addList , ( err )=> {
			this._is_additional_connect = false;
		});
		this._cmd_raid_enemy_list.execCmd( this.show_list_num , this._list_offset );
	}

	private void _addList() {
		// The returned data is treated as the new page only: its entries are appended and its
		// length added to the offset. A null result leaves the flag set, so paging stops.
		this._raid_enemy_list = NetworkManager.instance.getNwRaidEnemyList().getData();

		if ( this._raid_enemy_list != null ) {
			// Cleared before _createList, which sets it again when this page is short.
			this._is_additional_connect = false;

			this._createList();

			// The old offset minus one is the index of the last entry before this page, e.g.
			// offset 10 gives 9, and after a full page the offset becomes 20.
			this.scroll_list.setEndTarget( this._list_offset - 1 );

			this._list_offset += this._raid_enemy_list.Length;
		}
	}


	/// <summary>
	/// Callback given to each list item with the chosen enemy's id, stored in NwEnemyConfig for the
	/// RaidTop scene.
	/// </summary>
	protected void cb_pushNext( long enemyId ) {
		UserData.do_back_quest = false;
		NwEnemyConfig.cur_enemy_id = enemyId;
		SceneManager.instance.startTopConnect( "RaidTop" );
	}

	protected void cb_pushBack() {
		// Leaving the raid screens frees both raid picture and raid texture bundles.
		SceneManager.instance.loadPrevSceneAsync();
		AssetBundleManager.instance.clear( AssetType.RAID_PICTURE );
		AssetBundleManager.instance.clear( AssetType.RAID_TEXTURE );
	}

	protected void cb_pushAllRecive() {
		NwRaidAllReceive cmd = NetworkManager.instance.getNwRaidAllReceive();
		cmd.setCallBack( ()=>{
			NwDataRaidAllRecive[] data_all_receive = cmd.getData();
			GameObject window = Instantiate(all_receive_result_window) as GameObject;
			AllReceiveResultWindow script = window.GetComponent<AllReceiveResultWindow>();
			script.setData( data_all_receive );
			// The window calls cb_endResultWindow on this object by name when it closes; until
			// then the scroll list stays disabled.
			script.setEndCallBack( this.gameObject, "cb_endResultWindow" );
			script.inAnim( true );

			this.scroll_list.is_enabled = false;
		} , ( NetworkManager.NetworkError error )=>{
			// Only the already-received inconsistency shows a popup here; other errors get nothing
			// from this callback.
			if ( error == NetworkManager.NetworkError.INCONSISTENT &&
			     cmd.getError() == NwRaidAllReceive.ErrorType.ALREADY_RECEIVED ) {
				PopUpWindowManager.Instance.singleButtonPopup( TextManager.getText("warning_already_receive_reward") );
			}
		});
		cmd.execCmd();
	}

	private void cb_endResultWindow() {
		this.scroll_list.is_enabled = true;
		this._cmd_raid_enemy_list = NetworkManager.instance.getNwRaidEnemyList();
		this._cmd_raid_enemy_list.setCallBack( ()=>{
			this.scroll_list.clearList();
			this._raid_enemy_list = NetworkManager.instance.getNwRaidEnemyList().getData();
			if ( this._raid_enemy_list != null ) {
				this._createList();
			}
		} , ( error )=>{
			this.cb_endResultWindow();
		} );
		// Requests the list with -1 for both count and offset and rebuilds it from scratch; a
		// failed request is retried by calling this method again, without limit.
		this._cmd_raid_enemy_list.execCmd( -1 , -1 );
	}

	protected void cb_progressTime() {
		if ( this._is_assult_active ) {
			// setTimeText clamps below zero and returns the value to store, so a finished timer
			// stays at 0. From 1, the next tick gives 0 and still shows 00:00; the tick after
			// passes -1, which clamps to 0 and switches to the usable plate.
			this._assult_time = this.assault_timer.setTimeText( this._assult_time - 1 );
		}
		if ( this._is_relieve_active ) {
			this._relieve_time = this.relieve_timer.setTimeText( this._relieve_time - 1 );
		}
	}

	private void pushReload() {
		SceneManager.instance.startTopConnect( "RaidList" );
	}
}
