/*
 * Drives the weapon evolution screen: a weapon list, a detail view for the chosen base weapon, and
 * the evolution request with its animation and result windows. Picking a weapon fetches its data,
 * and cbSuccess then fills the base boards, builds one scrolling status board per evolution target
 * and switches _mode to DETAIL. Snapping the scroll list updates _cur_mat_idx, the required gold
 * and the start button through setEvolutionInfo. pushStart sends the base and target ids; on
 * success the animation plays, then the result window, an optional avatar window, and backTopPage.
 * backTopPage sets END_BACK and refetches the list so that _setData closes the windows and returns
 * to LIST. _evo_data, _evo_status_list and scroll item indexes must stay aligned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
/**
 * 合成・進化管理クラス
 */
public class CompositonEvolutionManager : SceneBoardBase 
{
	/// <summary>
	/// LIST is the weapon list, DETAIL is entered in cbSuccess, and END_BACK is set by backTopPage
	/// so that the next _setData call returns to the list.
	/// </summary>
	public enum EvolMode 
	{
		LIST = 0,
		DETAIL,
		END_BACK,
	}
	
	public WeaponListManager weapon_list_scr;
	public TitleHeaderManager header;
	public Color bg_color;
	public BaseSelect base_select;		//ベース武器
	public StatusBoard status_board;
	public UIScrollList scroll_list;
	public EvolutionStatusBoard evol_status_board;
	public SpriteText need_money_text;
	public MaterialBoard material_board;
	public GameObject start_button;
	public GameObject weapon_result_window;
	public GameObject avatar_result_window;
	public GameObject left_cursor;
	public GameObject right_cursor;
	//0:通常時　1:資金不足
	public Color[] money_text_color;
	//合成アニメ
	public CompositionAnimManager base_anim;
	//タップガイド用
	public GameObject touch_hand;
	/// <summary>
	/// Local offsets applied after each hand is parented in _setTouchHands or _setEndHand.
	/// </summary>
	public Vector3 list_hand_pos;
	public Vector3 confirm_hand_pos;
	public Vector3 end_hand_pos;
	
	private NwWeaponList _cmd_weapon_list;
	private NwWeaponData _cmd_weapon_data;
	private List<EvolutionStatusBoard> _evo_status_list;
	private List<NwDataEvolution> _evo_data;
	private EvolMode _mode = EvolMode.LIST;
	/// <summary>
	/// Refreshed from the viewer's gold on every _setData call and compared with _need_money in
	/// _canStartComposition.
	/// </summary>
	private int _have_money;
	private int _need_money;
	//表示中の素材のindex
	private int _cur_mat_idx;
	
	//結果画面
	private CompositionAvaterResultWindow _ava_win;
	private GetWeaponWindow _wep_win;
	
	#region [MonoBehaviour]
	/// <summary>
	/// When isInit() returns false, the list data already held is used and the tutorial hand guide
	/// may appear; otherwise the scene is restarted through startTopConnect with this scene's name.
	/// </summary>
	public IEnumerator Start()
	{
		while(!GameController.is_ready){
			yield return new WaitForEndOfFrame();
		}
		SoundManager.instance.playBgm(SoundManager.BgmType.DECK);
		BackGroundManager.instance.change(BackGroundManager.BgType.COOP, bg_color,true);
		FooterManager.instance.show();
		header.setHeader(TextManager.getArrText("composition_title")[1], pushBack);
		scroll_list.AddItemSnappedDelegate(delegateItemSnapped);
		
		//武器一覧は他のシーンでも使うので、ここでは番号を指定してCmdだけ新規作成
		_cmd_weapon_list = NetworkManager.instance.getNwWeaponList();
		if(!_cmd_weapon_list.isInit()){
			_setData();
			LoadEffectManager.instance.release();
			TutorialManager.instance.checkMsg(60, 0.5f, _setTouchHands);
		}else{
			SceneManager.instance.startTopConnect("CompositionEvolution");
		}
	}
	
	/// <summary>
	/// Refetches the weapon list and routes the reply to _setData; errors are only logged.
	/// </summary>
	public void startWeaponListConnect()
	{
		_cmd_weapon_list = NetworkManager.instance.getNwWeaponList();
		_cmd_weapon_list.setCallBack(_setData, errorConnect);
		_cmd_weapon_list.execCmd(100);
	}
	
	/// <summary>
	/// Rebuilds the target boards in the same order as _evo_data so that a scroll item's Index
	/// addresses both lists. One frame passes after each board's setData before it is added,
	/// scrolling is enabled only with two or more targets, and the final setEvolutionInfo(0) needs
	/// at least one target.
	/// </summary>
	private IEnumerator setEvolutionStatusBoard()
	{
		_evo_data = _cmd_weapon_data.getData().evolution;
		if(_evo_status_list == null){
			_evo_status_list = new List<EvolutionStatusBoard>();
		}else{
			_evo_status_list.Clear();
		}
		scroll_list.ClearList(true);
		EvolutionStatusBoard scr;
		for(int i = 0; i < _evo_data.Count; i++)
		{
			scr = Instantiate(evol_status_board) as EvolutionStatusBoard;
			scr.setData(_evo_data[i].weapon);
			yield return 0;
			scroll_list.AddItem(scr.container);
			scr.setCardActive(material_board.isMake);
			_evo_status_list.Add(scr);
			scr.container.UpdateCamera();
		}
		scroll_list.UpdateCamera();
		scroll_list.controlIsEnabled = (_evo_status_list.Count > 1);
		setEvolutionInfo(0);
	}
	#endregion [MonoBehaviour]
	
	//--------------------------------------------
	//	Start関連処理
	//--------------------------------------------
	/**
	 * スクロールリストが押された際に呼ばれます
	 * ここで、現在の素材IDの更新と、合成ボタン表示やボード情報更新を行う
	 */
	public void delegateItemSnapped(IUIListObject lObj)
	{
		//現在の素材番号を更新
		int index = lObj.Index;
		// The snapped item's Index is used directly as an index into _evo_data and
		// _evo_status_list.
		_cur_mat_idx = index;
		setEvolutionInfo(index);
	}
	/**
	 * ベース武器のセットと、進化先武器のセットをまず行わなければならない
	 * この処理が終わったら下の表示に移る。
	 */
	private void cbSuccess()
	{
		NwDataWeaponData weapon_data = _cmd_weapon_data.getData();
		base_select.setData(weapon_data);
		status_board.setData(weapon_data);
		StartCoroutine(setEvolutionStatusBoard());
		//表示を切り替えてmodeを設定
		weapon_list_scr.transform.position = new Vector3(0f, 480f, 0f);
		transform.position = new Vector3(0f, 0f, 0f);
		BackGroundManager.instance.change(BackGroundManager.BgType.COOP, bg_color, true);
		_mode = EvolMode.DETAIL;
		TutorialManager.instance.checkMsg(61);
	}
	
	/**
	 * 進化先武器のセット
	 * しかし、これだけでは素材武器を持っていなければ合成ボタンを表示しないなどの対応ができないので、
	 * ぞの処理は下記に記述する
	 */
	private void setEvolutionInfo(int idx)
	{
		// Order matters here: Money stores _need_money, and setData refreshes
		// material_board.isMake, before _canStartComposition reads both.
		Money = _evo_data[idx].gold;
		//素材について
		setEvolutionMaterialBoard(_evo_data[idx].material);
		//合成ボタンの表示非表示について
		bool is_can = _canStartComposition(idx);
		start_button.GetComponent<LHButton>().setActive(is_can);
		// Only the board being shown is re-greyed or restored here; other boards keep the state
		// they got when they were created.
		_evo_status_list[idx].setCardActive(is_can);
		//カーソルの表示非表示について
		left_cursor.renderer.enabled = (idx > 0);
		// With three targets, index 0 hides only the left cursor, and index 2 hides only the
		// right.
		right_cursor.renderer.enabled = (idx < (_evo_status_list.Count - 1));
	}
	
	/**
	 * 進化先を作れるか確認する
	 */
	private bool _canStartComposition(int i)
	{
		// The money check comes first, so a gold shortage returns false without looking at
		// materials. For example, needing 5000 while holding 3000 colours the price with
		// money_text_color[1].
		if(_need_money > _have_money){
			need_money_text.SetColor(money_text_color[1]);
			_evo_status_list[i].setNoMoneyTextRecursively(true);
			return false;
		}else{
			need_money_text.SetColor(money_text_color[0]);
			_evo_status_list[i].setNoMoneyTextRecursively(false);
		}
		if(!material_board.isMake){
			return false;
		}
		return true;
	}
	
	//各機能メソッド
	private void setEvolutionMaterialBoard(NwDataMaterial data)
	{
		material_board.setData(data);
	}

	private void createResultWindow(NwDataWeaponData data)
	{
		SoundManager.instance.playSe(SoundManager.SeType.QuestGetItem);
		GameObject win = Instantiate(weapon_result_window) as GameObject;
		_wep_win = win.GetComponent<GetWeaponWindow>();
		_wep_win.setCompositionData(data);
		_wep_win.setDelegate(resultWeaponPushClose);
		TutorialManager.instance.checkMsg(62, 0.5f, _setEndHand);
	}
	
	private void createAvatarResultWindow(NwSDataJobInfo[] data)
	{
		GameObject win = Instantiate(avatar_result_window) as GameObject;
		_ava_win = win.GetComponent<CompositionAvaterResultWindow>();
		_ava_win.setDelegate(backTopPage);
		_ava_win.setData(data);
	}

	//--------------------------------------------
	//	通信処理
	//--------------------------------------------
	//武器一覧切り替え
	private void _setData()
	{
		// Runs both from Start and as the weapon-list reply. In END_BACK mode it closes any result
		// windows, unblocks the footer and lets pushBack return to the list.
		weapon_list_scr.createData(WeaponListManager.WeaponListMode.Evolution, NwWeaponConfig.WeaponSortMode.TYPE);
		weapon_list_scr.setSelectWeaponCallback(selectWeaponCallback);
		_have_money = _cmd_weapon_list.getViewer().gold;
		header.Money = _have_money.ToString();
		if(_mode == EvolMode.END_BACK){
			if(_wep_win != null){_wep_win.windowClose(); _wep_win = null;}
			if(_ava_win != null){_ava_win.windowClose(); _ava_win = null;}
			FooterManager.instance.unBlock();
			pushBack();
		}
	}
	
	private void errorConnect(NetworkManager.NetworkError err)
	{
		LHDebug.Log("CompositionEvolutionManager WeaponList Get Error");
	}
	
	private void pushStart()
	{
		NwCompositionEvolution nwt = NetworkManager.instance.getNwCompositionEvolution();
		nwt.setCallBack(compositionSuccess, compositionError);
		// Sends the base weapon id with the id of the target currently snapped in the scroll list.
		nwt.execCmd(base_select.getData().id, _evo_data[_cur_mat_idx].id);
	}
	
	private void compositionSuccess()
	{
		// The footer stays blocked for the whole sequence. Inside the load effect the board moves
		// away and the animation is created; once the effect is released, the animation gets the
		// source, result and material data and calls compositionEndAnim at the end.
		NwCompositionEvolution cmd = NetworkManager.instance.getNwCompositionEvolution();
		FooterManager.instance.block();
		LoadEffectManager.instance.create(delegate(){
			base.transform.position = new Vector3(0f, 480f, 0f);
			CompositionAnimManager anim = Instantiate(base_anim) as CompositionAnimManager;
			FooterManager.instance.hide();
			header.hide();
			LoadEffectManager.instance.release(delegate(){
				NwDataComposition data = cmd.getData();
				anim.setEvolutionAnim(data.source_weapon, data.deliverable_weapon, data.evolution_recipe.material, compositionEndAnim);
			});
		});
	}
	
	/// <summary>
	/// Only INCONSISTENT is handled: the message key is built from the lower-cased error type, and
	/// closing the popup restarts this scene. Other errors get no action here.
	/// </summary>
	private void compositionError(NetworkManager.NetworkError error){
		switch(error){
		case NetworkManager.NetworkError.INCONSISTENT:
			NwCompositionBase.ErrorType type = NetworkManager.instance.getNwCompositionEvolution().getError();
			PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText("error_composition_" + type.ToString().ToLower()), true);
			PopUpWindowManager.Instance.setCallback(delegate { SceneManager.instance.startTopConnect("CompositionEvolution");}, null);
			break;
		}
	}
	
	/// <summary>
	/// The header and footer reappear, but the footer stays blocked until _setData unblocks it
	/// after END_BACK.
	/// </summary>
	private void compositionEndAnim()
	{
		//アニメ終了なので、初期化と解放を行う
		FooterManager.instance.show();
		header.show();
		FooterManager.instance.block();
		base.transform.position = new Vector3(0f, 0f, 0f);
		BackGroundManager.instance.change(BackGroundManager.BgType.COOP, bg_color, true);
		LoadEffectManager.instance.release(delegate(){
			//ここで、結果画面の表示
			NwCompositionEvolution cmd = NetworkManager.instance.getNwCompositionEvolution();
			createResultWindow(cmd.getData().deliverable_weapon);
		},0.5f);
	}

	//合成結果画面表示
	private void resultWeaponPushClose()
	{
		NwCompositionEvolution nwt = NetworkManager.instance.getNwCompositionEvolution();
		// When an avatar was also gained, the weapon window is force-closed and the avatar window
		// takes over, with backTopPage as its close delegate.
		if(nwt.getData().isGetAvatar){
			if(_wep_win != null){
				_wep_win.forceClose();
			}
			createAvatarResultWindow(nwt.getData().get_avatar_array);
		}else{
			backTopPage();
		}
	}
	
	//上の処理が終わったら、トップページに行く
	//アバター獲得とかする場合はまた別途
	private void backTopPage()
	{
		if(TutorialManager.isEnd()){
			_mode = EvolMode.END_BACK;
			_cur_mat_idx = 0;
			startWeaponListConnect();
		}else{
			TutorialManager.instance.StartScene(TutorialType.TUTORIAL);
		}
	}
	
	//--------------------------------------------
	//	Button Work
	//--------------------------------------------
	/**
	 * 前後で異なる処理をするので
	 * MOVERIで実行されるのは、現在一覧表示の状態の処理だけです
	 * なので、modeの確認を行わなければなりません
	 */
	private void pushBack()
	{
		// In LIST mode Back leaves the scene. In any other mode it swaps the two views back,
		// resets the target index and returns to LIST.
		switch(_mode){
		case EvolMode.LIST:
			SceneManager.instance.loadPrevSceneAsync();
			break;
		default:
			weapon_list_scr.transform.position = new Vector3(0f, 0f, 0f);
			base.transform.position = new Vector3(0f, 480f, 0f);
            BackGroundManager.instance.change(BackGroundManager.BgType.COOP, weapon_list_scr.bg_color);
			_cur_mat_idx = 0;
			_mode = EvolMode.LIST;
			break;
		}
	}

	//--------------------------------------------
	//	武器リストから呼ばれる関数
	//--------------------------------------------
	private void selectWeaponCallback(NwDataWeaponData data)
	{
		startSelectConnect(data.id);
	}
	
	/**
	 * 存在チェック
	 */
	private void startSelectConnect(long weaponid)
	{
		// A failed fetch is only logged, so the screen stays in its current mode.
		_cmd_weapon_data = NetworkManager.instance.getNwWeaponData();
		_cmd_weapon_data.setCallBack(cbSuccess, delegate(NetworkManager.NetworkError err) {
			LHDebug.Log(err);
		});
		_cmd_weapon_data.execCmd(weaponid);
	}
	
	//--------------------------------------------
	//	タップガイド
	//--------------------------------------------
	private void _setTouchHands()
	{
		GameObject list_hand = Instantiate(touch_hand) as GameObject;
		// The list hand is placed on the "LHScroll" layer and parented to the list's scroll list.
		// The confirm hand follows the start button.
		list_hand.layer = LayerMask.NameToLayer("LHScroll");
		list_hand.transform.parent = weapon_list_scr.weapon_list_helper.scroll_list.transform;
		list_hand.transform.localPosition = list_hand_pos;
		GameObject confirm_hand = Instantiate(touch_hand) as GameObject;
		confirm_hand.transform.parent = start_button.transform;
		confirm_hand.transform.localPosition = confirm_hand_pos;
	}
	
	private void _setEndHand()
	{
		GameObject end_hand = Instantiate(touch_hand) as GameObject;
		// Depends on _wep_win, which createResultWindow sets before this tutorial callback can
		// fire.
		end_hand.transform.parent = _wep_win.transform;
		end_hand.transform.localPosition = end_hand_pos;
	}
	
	/// <summary>
	/// Write-only: storing the required gold also updates its label, and the value is read back
	/// through _need_money.
	/// </summary>
	private int Money 
	{
		set {
			_need_money = value;
			need_money_text.Text = _need_money.ToString();
		}
	}
}
