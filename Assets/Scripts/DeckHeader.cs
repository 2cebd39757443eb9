/*
 * Drives the deck screen through three phases, list, edit and weapon list, by moving panels
 * between y 0 for the active one and y 480 for the others and updating the header title.
 * DeckEdit.loadData leads into nextPhase from the list, and nextPhase and backPhase switch on
 * _cur_phase, mostly inside LoadEffectManager callbacks so the swap happens under the loading
 * effect. The weapon list is fetched from the server once, and leaving the edit screen reloads the
 * deck list only when DeckEdit reports a saved change. Entry from a raid makes back from the edit
 * screen go to the previous scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeckHeader : MonoBehaviour
{
	/// <summary>フェーズ</summary>
	public enum DeckEditPhase
	{
		LIST = 0,
		EDIT,
		WEAPON_LIST,
	}
	
	/// <summary>一覧リストスクリプト</summary>
	public DeckList deck_list_scr;
	/// <summary>編成スクリプト</summary>
	public DeckEdit deck_edit_scr;
    /// <summary>武器一覧スクリプト</summary>
    public WeaponListManager deck_weapon_list_scr;
	/// <summary>スキルウィンドウ</summary>
	public GameObject skill_window;
    private GameObject _skill_window_instance = null;
    /// <summary>レイドから来たかどうか</summary>
    private bool _is_from_raid = false;
    private bool _is_from_boss = false;
    private float change_time = 0.15f;

	/// <summary>装備最大コスト</summary>
    public int EquipmentMaxCost { get; set; }

	/// <summary>武器一覧スクリプト連続処理フラグ</summary>
	private bool _is_weapon_connected = false;
	
	/// <summary>現在のフェーズ</summary>
	private DeckEditPhase _cur_phase;
	
	// ヘッダー情報
	public TitleHeaderManager header;
    public Color bg_color;


    IEnumerator Start()
    {
		// The back handler is installed only once GameController.is_ready is true, checked once
		// per frame.
		_is_weapon_connected = false;
		
		// システムの準備完了まで待つ
		while(!GameController.is_ready)
		{
			yield return 0;
		}
        header.setHeader(TextManager.getText("deck_title_list"), backPhase, false);
    }


    #region public method


	/// <summary>
	/// 次のフェーズへ遷移
	/// </summary>
	public void nextPhase()
	{
		switch(_cur_phase)
		{
		case DeckEditPhase.LIST :
                // After the tutorial the swap runs under the loading effect and then opens the
                // first-time message; during the tutorial the panels swap at once with neither.
                if (TutorialManager.isEnd() == true)
                {
                    LoadEffectManager.instance.create(() =>
                    {
                        deck_list_scr.transform.position = new Vector3(0, 480, 0);
                        deck_edit_scr.setData();
                        deck_edit_scr.createBag();
                        deck_edit_scr.transform.position = new Vector3(0, 0, 0);

                        _cur_phase = DeckEditPhase.EDIT;
                        setTitleText();
                        LoadEffectManager.instance.release(() =>
                        {
                            FirstMessageManager.instance.firstMsgOpen(FirstMessageManager.Mode.DECK_EDIT);
                        }, change_time);
                    }, change_time);
                }
                else
                {
					deck_list_scr.transform.position = new Vector3(0, 480, 0);
					deck_edit_scr.setData();
					deck_edit_scr.createBag();
					deck_edit_scr.transform.position = new Vector3(0, 0, 0);
					
					_cur_phase = DeckEditPhase.EDIT;
					setTitleText();
                }
		break;
        case DeckEditPhase.EDIT:
				// From the edit screen the bag is destroyed and the weapon list built in deck
				// mode; a call in the WEAPON_LIST phase matches no case and does nothing.
				LoadEffectManager.instance.create(() => {
                    	deck_edit_scr.transform.position = new Vector3(0, 480, 0);
                    	deck_edit_scr.destoroyBag();
                    	deck_weapon_list_scr.createData(WeaponListManager.WeaponListMode.Deck, NwWeaponConfig.WeaponSortMode.GET_NEW);
                    	deck_weapon_list_scr.transform.position = new Vector3(0, 0, 0);
						deck_weapon_list_scr.scrollCameraEnable(true);
						
						// 武器リストへ移行
						_cur_phase = DeckEditPhase.WEAPON_LIST;
						setTitleText();
						LoadEffectManager.instance.release(null, change_time);
					} , change_time);
		break;
            }
    }

	/// <summary>
	/// 前のフェーズへ戻る
	/// </summary>
	public void backPhase()
    {
        switch (_cur_phase)
        {
		case DeckEditPhase.EDIT	:
			// Raid entry leaves the scene instead of returning to the list.
			if (_is_from_raid == false) {
				// リストへ戻る
				cbLoadEffectStartWait();
			}
			else {
				SceneManager.instance.loadPrevSceneAsync();
			}
			break;
		case DeckEditPhase.WEAPON_LIST :
			// Drag input and turn stats are restored before the panels swap back to the edit
			// screen.
			deck_edit_scr.activeDeckDragManager();
			cbWeaponListLoadWait();
			break;
		case DeckEditPhase.LIST :
			SceneManager.instance.loadPrevSceneAsync();
			break;
        }
    }
    #endregion

    /// <summary>
    /// ローディング完了を待つ一覧に戻り処理
    /// </summary>
    private void cbLoadEffectStartWait()
    {
        // A saved change makes the deck list reload first and then return through backDeckList;
        // otherwise the list is shown as it is.
        if (deck_edit_scr.isDeckChange() == true)
        {
            deck_list_scr.startConnect(backDeckList);
        }
        else
        {
            backDeckList();
        }
    }

    /// <summary>
    /// ローディング完了を待つ武器一覧に戻り処理
    /// </summary>
    private void cbWeaponListLoadWait()
    {
        LoadEffectManager.instance.create(() => {
            deck_edit_scr.transform.position = new Vector3(0,0,0);
            deck_weapon_list_scr.transform.position = new Vector3(0, 480, 0);
            deck_weapon_list_scr.scrollCameraEnable(false);
            deck_edit_scr.createBag();
            
            _cur_phase = DeckEditPhase.EDIT;
            setTitleText();
            // The edit screen's background colour is restored together with the bag.
            BackGroundManager.instance.changeColor(0.0f, bg_color, true);
            LoadEffectManager.instance.release(null, change_time);
        } , change_time);

    }

    /// <summary>
    /// デッキ一覧へ戻る
    /// </summary>
    private void backDeckList()
    {
        LoadEffectManager.instance.create(() => {
            deck_edit_scr.transform.position = new Vector3(0,480,0);
            deck_list_scr.transform.position = new Vector3(0,0,0);
            deck_edit_scr.destoroyBag();
            
            _cur_phase = DeckEditPhase.LIST;
            setTitleText();
            
            LoadEffectManager.instance.release(null, change_time);
        } , change_time);

    }

	/// <summary>
	/// 装備中武器スキルウィンドウ表示
	/// </summary>
	public void showDeckSkillList(NwDataWeaponData[] weapons)
	{
        // The window is created at a fixed position and, when closed, calls endSkillWindow on
        // DeckEdit by name to re-enable dragging.
        _skill_window_instance = Instantiate(skill_window,
                                            new Vector3(160, -240, -20), Quaternion.identity) as GameObject ;
        DeckSkillListWindow win = _skill_window_instance.GetComponent<DeckSkillListWindow>();
		win.setData(weapons);
        win.setEndCallBack(deck_edit_scr.gameObject, "endSkillWindow");
        win.inAnim(true);
    }

	/// <summary>
	/// 最初からデッキ作成をスタート
	/// </summary>
	public void startCreate()
	{
		// Null starts an empty deck, which requestDeckChange later sends as a create.
		deck_edit_scr.loadData(null);
	}

	/// <summary>
	/// 修正を開始する前のロード後処理
	/// </summary>
	public void changeDeckEdit(NwSDataEquipmentDeckList deckData)
	{
		deck_edit_scr.loadData(deckData);
	}
    /// <summary>
    /// レイドから遷移してきたときの処理
    /// </summary>
    /// <param name="deckData"></param>
    public void setFromRaidData(NwSDataEquipmentDeckList deckData)
    {
        // The raid flag stays set, so back from the edit screen returns to the previous scene.
        _is_from_raid = true;
        deck_edit_scr.loadData(deckData);
    }

    /// <summary>
    /// チュートリアルから遷移してきた時の処理
    /// </summary>
    /// <param name="deckData"></param>
    public void setTutorialData(NwSDataEquipmentDeckList deckData)
    {
        deck_edit_scr.loadData(deckData);
    }
    
	/// <summary>
	/// 武器一覧に遷移使用のロード処理
	/// </summary>
	public void startWeaponConnect()
	{
        // After the first successful fetch the flag skips the request and moves straight on; a
        // failed fetch leaves the flag clear, so the next call requests again.
        if (_is_weapon_connected == true)
        {
			// 多重接続の場合処理しない
			nextPhase();
            return;
        }
        NwWeaponList cmd_list = NetworkManager.instance.getNwWeaponList();
        cmd_list.setCallBack(
            () =>
            {
                // 終了処理
                _is_weapon_connected = true;
                nextPhase();
            }, 
			(err) => {
				;
			});

        // 武器データ
        cmd_list.execCmd(100, -1);
    }
    /// <summary>
    /// 現在のフェーズ取得
    /// </summary>
    /// <returns></returns>
    public DeckEditPhase getCurPhase()
    {
        return _cur_phase;
    }
    /// <summary>
    /// ヘッダータイトルセット
    /// </summary>
    private void setTitleText()
    {
        string text = string.Empty;
        switch (_cur_phase)
        {
            case DeckEditPhase.LIST:
                text = TextManager.getText("deck_title_list");
                break;
            case DeckEditPhase.EDIT :
                text = TextManager.getText("deck_title_edit");
                break;
            case DeckEditPhase.WEAPON_LIST :
                text = TextManager.getText("deck_title_weapon_list");
                break;
        }
        header.Title = text;
    }
}
