/*
 * Holds the ten-slot deck being edited and keeps three slot-keyed dictionaries, the running totals
 * in deck_paramater and the card visuals in step. loadData stores the incoming deck and asks
 * DeckHeader to advance; the header then calls setData, which rebuilds everything through
 * createDeckList. Tapping a card records its slot in _select_id and asks the header to load the
 * weapon list, and addDeck later places a weapon in that recorded slot, while swapDeck and
 * removeDeck rearrange or empty slots. requestDeckChange checks cost and emptiness before sending
 * the slot-to-weapon-id map as a create or an update, and a successful save sets the flag that
 * isDeckChange reports to the header.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DeckEdit : SceneBoardBase
{
	/// <summary>デッキヘッダー</summary>
	public DeckHeader deck_header;
    /// <summary>ドラッグマネージャー</summary>
    public DeckDragManager deck_drag_manager;
    /// <summary>武器一覧スクリプト</summary>
    public WeaponListManager deck_weapon_list_scr;
    /// <summary>メインデッキマーク</summary>
    public LHSpriteManager mark_main;
    public DispDeckParamater disp_deck_paramater;
    /// <summary>防衛隊デッキマーク</summary>
    public LHSpriteManager mark_defense;
    /// <summary>武器詳細ウィンドウ</summary>
    public WeaponDetailWindow detail_window;
	/// <summary>保存ボタン</summary>
	public LHButton save_button;

	/// <summary>デッキデータ</summary>
    private NwSDataEquipmentDeckList _deck_data;
    /// <summary>デッキ推薦コマンドAPI</summary>
    private NwEquipmentDeckRecommend _cmd_deck_recommend;
	/// <summary>チュートリアル結果</summary>
	private bool _is_change = false;
	/// <summary>選択中のデッキ位置</summary>
	private int _select_id;

	/// <summary>デッキの最大枠数</summary>
	private static readonly int DECK_MAX = 10;

	#region misc
	/// <summary>ターンステータス用内部クラス</summary>
	[System.Serializable]
	public class DeckTurnStatus {
		/// <summary>アタック</summary>
		public SpriteText atteck_txt;
		/// <summary>ディフェンス</summary>
		public SpriteText defense_txt;
	}
	#endregion

	#region UnityEditor
	/// <summary>デッキカード</summary>
	public DeckEditCard[] cards;
	/// <summary>ターンステータス</summary>
	public DeckTurnStatus[] turn_status;
    /// <summary>デッキランク</summary>
    public LHSimpleSprite deck_rank_txt;
	/// <summary>デッキスピード</summary>
	public SpriteText deck_speed_txt;
	#endregion

	#region deck_param
	/// <summary>
	/// Running totals for the deck on screen: createDeckList rebuilds them from scratch, addDeck
	/// and removeDeck adjust them by one weapon, and isEquipOver compares the cost total with the
	/// cap stored here.
	/// </summary>
	[HideInInspector]
	public DeckParamater deck_paramater;

    /// <summary>スキル一覧生成済みフラグ</summary>
    private bool _is_make_skill_list = false;
	/// <summary>
	/// Scale applied to the rank texture's own size, so a 100 by 40 texture is drawn at 70 by 28.
	/// </summary>
	private float rank_text_scale = 0.7f;
    /// <summary>ランク計算ポイント</summary>
    private int _rank_grade_point;
	/// <summary>スピード計算ポイント</summary>
	private int _speed_grade_point;
	#endregion

	#region hand_patrts
	/// <summary>バッグプレハブ</summary>
	public GameObject inventory_bag_prefs;
	/// <summary>バッグの座標</summary>
	public Vector3 inventory_bag_pos;
	/// <summary>バッグ</summary>
	private GameObject _inventory_bag;

	/// <summary>手のプレハブ</summary>
	public GameObject touch_hand;
	/// <summary>手の座標</summary>
	public Vector3 touch_hand_pos;
	/// <summary>手のアニメ</summary>
	public AnimationClip touch_animation_clip;
	/// <summary>手のインスタンス</summary>
	private GameObject touch_hand_instance;

	/// <summary>保存ボタンActiveになった後の手の座標</summary>
	public Vector3 touch_hand_pos_ok;
	/// <summary>保存ボタンActiveになった後の手アニメ</summary>
	public AnimationClip touch_animation_clip_ok;
	#endregion

	#region デッキデータ
    /// <summary>装備武器のIDリスト</summary>
    private Dictionary<int, long> _set_weapon_ids = new Dictionary<int, long>();
    /// <summary>装備武器ディクショナリ</summary>
    private Dictionary<int, NwDataWeaponData> _deck_weapon_data = new Dictionary<int, NwDataWeaponData>();
    /// <summary>装備武器スキルディクショナリ</summary>
    private Dictionary<long, NwSDataSkill> _skill_list_data = new Dictionary<long, NwSDataSkill>();
	#endregion

    #region API method
    void Awake()
    {
        // Zeroes the four totals before any deck is loaded; the equipment cap is left as it is.
        resetDeckParam();
    }
    
    /// <summary>
    /// 装備武器IDリスト取得
    /// </summary>
    public List<long> getSetWeaponIds() 
    {
        // Returns a new list built from the dictionary's values, so callers can change it without
        // touching the deck's own id map.
        List<long> result = new List<long>(_set_weapon_ids.Values);

        return result;
    }

    /// <summary>
    /// デッキデータロード
    /// </summary>
    /// <param name="deckData">デッキデータ</param>
    public void loadData(NwSDataEquipmentDeckList deckData) 
    {
		// リセット
		_is_change = false;

        // Null means a new deck: setData then shows ten empty slots and requestDeckChange sends a
        // create instead of an update.
        _deck_data = deckData;
                
        // 次のフェーズにセットアップするのでデッキリストに戻る
        deck_header.nextPhase();
    }
    #endregion

    /// <summary>
    /// 推薦デッキデータ取得
    /// </summary>
    public void requestDeckRecommend()
    {
        _cmd_deck_recommend = NetworkManager.instance.getNwEquipmentDeckRecommend();
        _cmd_deck_recommend.setCallBack(new CmdSuccessCallBack(successConnectRecommend), new CmdFailedCallBack(
            (err) => {
                ;
            }));
        _cmd_deck_recommend.execCmd();
    }
    private void successConnectRecommend()
    {
        // Clearing the flag lets createSkillList rebuild the skill list from the recommended
        // weapons instead of returning early.
        _is_make_skill_list = false;
        NwDataEquipmentDeckRecommend data = _cmd_deck_recommend.getData();
        // The recommendation replaces the whole deck, clearing slot ids and totals; each weapon's
        // priority still decides its slot.
        createDeckList(data.weapons, 0);
        createSkillList(data.weapons);
    }

    /// <summary>
    /// デッキを変更する旨のデータを送信
    /// </summary>
    public void requestDeckChange()
    {
        // Checks run in order: an over-cost deck is refused first, then an empty one, and only a
        // deck passing both is sent, keyed by slot, as a create or an update.
        if (isEquipOver())
        {
            PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText("deck_cost_over"), true);
        }
        else if (isDeckEmpty())
        {
            PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText("deck_empty_deck"), true);
        }
        else if (_deck_data == null)
        {
            // 新規作成
            NwEquipmentDeckCreate cmd_create_deck = NetworkManager.instance.getNwEquipmentDeckCreate();
            cmd_create_deck.setCallBack(new CmdSuccessCallBack(successDeckChangeConnect), new CmdFailedCallBack(
                (err) => {
                    ;
                }));
            cmd_create_deck.execCmd(_set_weapon_ids);
        }
        else
        {
            // 更新
            NwEquipmentChangeDeck cmd_change_deck = NetworkManager.instance.getNwEquipmentChangeDeck();
			cmd_change_deck.setCallBack(new CmdSuccessCallBack(successDeckChangeConnect), new CmdFailedCallBack(
                (err) => {
                    ;
                }));
            cmd_change_deck.execCmd(_deck_data.id, _set_weapon_ids);
        }
    }

    /// <summary>
    /// デッキ変更に関してロード処理
    /// </summary>
    private void successDeckChangeConnect()
    {
        string txt_message = string.Empty;
        // _deck_data is not replaced after a save, so a newly created deck is still null here and
        // gets the creation message.
        if (_deck_data == null)
        {
            txt_message = TextManager.getText("deck_create_result");
        }
        else
        {
            txt_message = TextManager.getText("deck_change_result");
        }
        // The popup's close callback is registered before the popup is shown: after the tutorial
        // it returns to the previous phase, during it the next tutorial scene starts. The flag set
        // at the end makes DeckHeader reload the deck list when leaving the edit screen.
        if (TutorialManager.isEnd() == true)
        {
            PopUpWindowManager.Instance.setCallback(() => deck_header.backPhase(), null);
        }
        else
        {
            PopUpWindowManager.Instance.setCallback(() => TutorialManager.instance.StartScene(TutorialType.QUEST_2), null);
        }
        PopUpWindowManager.Instance.singleButtonPopup(txt_message, true);
        // チュートリアル用フラグON
        _is_change = true;
    }

    /// <summary>
    /// デッキデータ反映
    /// </summary>
    public void setData()
    {
        NwDataWeaponData[] weapons = null;
        int equip_slot = 0;
        // The server's speed rank and grade are shown first, but setTurnState, run by
        // createDeckList and again below, recomputes both from the cards and overwrites them
        // whenever a configuration entry matches.
        if (_deck_data != null)
        {
            mark_main.renderer.enabled = _deck_data.default_flag;
            weapons = _deck_data.weapons;
            deck_speed_txt.Text = _deck_data.speed_rank;
            mark_defense.renderer.enabled = _deck_data.pvp_defense_flag;

            // ランクテキスト表示
			var tex = RankTextureManager.GetTextureSmall(_deck_data.grade);
			deck_rank_txt.SetTexture(tex, tex.width * rank_text_scale, tex.height * rank_text_scale);
        }
        else
        {
            mark_main.renderer.enabled = false;
            resetDeckParam();
            // An empty deck gets its cap here because createDeckList only copies EquipmentMaxCost
            // when it receives weapons; without this line the cap would stay at its previous
            // value.
            deck_paramater._max_equip_cost = deck_header.EquipmentMaxCost;
            mark_defense.renderer.enabled = false;
        }
        createDeckList(weapons, equip_slot);
        createSkillList(weapons);
        // ターンステータス調整
        setTurnState();
    }

    /// <summary>
    /// ターンステータスセットアップ
    /// </summary>
    public void setTurnState()
    {
        // Each turn row sums two neighbouring cards, so cards must hold at least twice as many
        // entries as turn_status; empty slots add 0.
        int index = 0;
        int disp_atk = 0;
        int disp_def = 0;
		int base_atk;
		int base_def;
        NwDataWeaponData data1;
        NwDataWeaponData data2;
		for (int i = 0; i < turn_status.Length; i++)
		{
			// Turn i uses cards 2i and 2i+1; for example turn 1 reads cards 2 and 3, and attacks
			// of 30 and 20 show as 50.
			index = i * 2;
			data1 = cards[index].getData();
			data2 = cards[index + 1].getData();
			base_atk = (data1 != null) ? data1.attack_point : 0;
			base_def = (data1 != null) ? data1.defense_point : 0;
			int re_base_atk = (data2 != null) ? data2.attack_point : 0;
			int re_base_def = (data2 != null) ? data2.defense_point : 0;
			disp_atk = base_atk + re_base_atk;
			disp_def = base_def + re_base_def;
			turn_status[i].atteck_txt.Text = disp_atk.ToString();
			turn_status[i].defense_txt.Text = disp_def.ToString();
		}
        // デッキランク
        setDeckRank();
        setDeckSpeedRank();
    }

    private void resetDeckData()
    {
        // Emptying all three dictionaries before a rebuild keeps the Add calls in createDeckList
        // from throwing on keys left from the previous deck.
        _deck_weapon_data.Clear();
        _skill_list_data.Clear();
        _set_weapon_ids.Clear();
    }

    private void createDeckList(NwDataWeaponData[] weaponDatas, int equipSlot)
    {
        resetDeckData();

        // The skill-list flag is cleared so the createSkillList call that follows a rebuild
        // actually runs.
        _is_make_skill_list = false;
        resetDeckParam();

        if (weaponDatas != null)
        {
            int mx_weapon = weaponDatas.Length;
            for (int i = 0; i < mx_weapon; ++i)
            {
                // Server priorities are 1-based, so priority 1 fills slot 0; two weapons with the
                // same priority make Dictionary.Add throw.
                _deck_weapon_data.Add(weaponDatas[i].priority - 1, weaponDatas[i]);
                _set_weapon_ids.Add(weaponDatas[i].priority - 1, weaponDatas[i].id);
                deck_paramater._total_attack_point += weaponDatas[i].attack_point;
                deck_paramater._total_defense_point += weaponDatas[i].defense_point;
                deck_paramater._total_equip_cost += weaponDatas[i].equipment_cost;
                deck_paramater._total_speed_point += weaponDatas[i].weight;
            }
            // The cap is refreshed from the header each time weapons are loaded.
            deck_paramater._max_equip_cost = deck_header.EquipmentMaxCost;
			List<NwDataConfiguration.SpeedRank> speed_list = new List<NwDataConfiguration.SpeedRank>(NetworkManager.instance.getNwConfiguration().getData().speed_rank);
			// Speed rank defaults to the last configured entry; the loop then takes the first
			// entry whose grade_point is at least the weight total. With thresholds 10, 20, 30 a
			// total of 25 gives the third entry, and 40 matches none and keeps the last.
			deck_paramater._total_speed_rank = speed_list[speed_list.Count - 1].name;
			for (int i = 0; i < speed_list.Count; i++)
			{
				if (speed_list[i].grade_point >= deck_paramater._total_speed_point)
				{
					deck_paramater._total_speed_rank = speed_list[i].name;
					break;
				}
			}
            // Every slot from 0 to DECK_MAX-1 gets a dictionary key, null for empty ones, so later
            // indexing by slot in addDeck, removeDeck and swapDeck finds a key.
            for (int i = 0; i < DECK_MAX; ++i)
            {
                if (_deck_weapon_data.ContainsKey(i))
                {
                    cards[i].setData(i, _deck_weapon_data[i]);
                }
                else
                {
                    _deck_weapon_data.Add(i, null);
                    cards[i].setData(i, null);
                }
                // Taps open the weapon list for that slot; long presses show the weapon's details.
                cards[i].setDelegate(toWeaponList);
                cards[i].setLongPushDelegate(openDetailWindow);
            }
        }
        else
        {
            for (int i = 0; i < DECK_MAX; ++i)
            {
                _deck_weapon_data.Add(i, null);
                cards[i].setData(i, null);
                cards[i].setDelegate(toWeaponList);
                // With no weapons the long-press callback is cleared, so DeckEditCard.longPushMe
                // does nothing.
                cards[i].setLongPushDelegate(null);
            }
        }
        // ターンステータス調整
        setTurnState();
        // deck parameter
       refreshDeckParam();
    }

    /// <summary>
    /// データを足す
    /// </summary>
    private void addDeckParam(NwDataWeaponData data)
    {
        // Adds one weapon's cost, attack, defense and weight; subDeckParam is its exact inverse,
        // so adding and then removing the same weapon leaves the totals unchanged.
        deck_paramater._total_equip_cost += data.equipment_cost;
        deck_paramater._total_attack_point += data.attack_point;
        deck_paramater._total_defense_point += data.defense_point;
        deck_paramater._total_speed_point += data.weight;
    }

    /// <summary>
    /// データを減らす
    /// </summary>
    private void subDeckParam(NwDataWeaponData data)
    {
        deck_paramater._total_equip_cost -= data.equipment_cost;
        deck_paramater._total_attack_point -= data.attack_point;
        deck_paramater._total_defense_point -= data.defense_point;
        deck_paramater._total_speed_point -= data.weight;
    }

	/// <summary>
    /// デッキに追加
    /// </summary>
    public void addDeck(NwDataWeaponData data)
    {
        // Targets the slot recorded by toWeaponList. An occupied slot is emptied first, which
        // subtracts the old weapon and frees its id key; otherwise the Add on _set_weapon_ids
        // would throw on a duplicate key.
        if (_deck_weapon_data[_select_id] != null)
            removeDeck(_select_id);
        addDeckParam(data);
        _deck_weapon_data[_select_id] = data;
        refreshDeckParam();
        _set_weapon_ids.Add(_select_id, data.id);
        // Only this card is redrawn; turn rows and ranks are recomputed later, for example when
        // activeDeckDragManager runs.
        cards[_select_id].setData(_select_id, data);
    }
    
    /// <summary>
    /// デッキから外す
    /// </summary>
    public void removeDeck(int dispPriority)
    {
        // data in weapon ids list
        _set_weapon_ids.Remove(dispPriority);
        // param
        NwDataWeaponData data = _deck_weapon_data[dispPriority];
        // The slot is read before being cleared because the totals need the outgoing weapon; the
        // slot must hold a weapon, since subDeckParam reads its fields.
        subDeckParam(data);
        _deck_weapon_data[dispPriority] = null;
        refreshDeckParam();
    }

    /// <summary>
    /// デッキの中身をスワップ(ドラッグ＆ドロップ中)
    /// </summary>
    public void swapDeck(int targetPriority, int dragPriority)
    {
        // When the target slot already has an id the two ids trade places; otherwise the dragged
        // id moves to the target key, so dragging slot 3 onto empty slot 5 removes key 3 and adds
        // key 5.
        if (_set_weapon_ids.ContainsKey(targetPriority))
        {
            long s = _set_weapon_ids[targetPriority];
            // The dragged slot must hold a weapon, since its id is read.
            _set_weapon_ids[targetPriority] = _deck_weapon_data[dragPriority].id;
            _set_weapon_ids[dragPriority] = s;

        }
        else
        {
        _set_weapon_ids.Remove(dragPriority);
            _set_weapon_ids.Add(targetPriority, _deck_weapon_data[dragPriority].id);
        }

        // Cards and the weapon dictionary are swapped the same way; totals are not touched because
        // the set of weapons is unchanged.
        NwDataWeaponData temp = _deck_weapon_data[targetPriority];
        cards[targetPriority].setData(targetPriority, _deck_weapon_data[dragPriority]);
        cards[dragPriority].setData(dragPriority, temp);
        _deck_weapon_data[targetPriority] = _deck_weapon_data[dragPriority];
        _deck_weapon_data[dragPriority] = temp;
    }

    /// <summary>
    /// 装備可能コスト以上に装備しているかどうか
    /// </summary>
    /// <returns>true:装備過多</returns>
    public bool isEquipOver()
    {
        // Strictly greater, so a deck whose cost equals the cap, for example 50 of 50, may still
        // be saved.
        return deck_paramater._total_equip_cost > deck_paramater._max_equip_cost;
    }

    /// <summary>
    /// デッキが空っぽの場合
    /// </summary>
    public bool isDeckEmpty()
    {
        // Counts slot ids rather than weapon data, because empty slots keep null entries in
        // _deck_weapon_data.
        return _set_weapon_ids.Count == 0;
    }

	/// <summary>
	/// デッキ編成に変更があったかどうか
	/// </summary>
	public bool isDeckChange()
	{
		// True only after a save has succeeded since the last loadData; DeckHeader uses it to
		// decide whether to reload the deck list.
		return _is_change;
	}

	#region deck_param
	/// <summary>
	/// パラメータ表示更新
	/// </summary>
	private void refreshDeckParam()
	{
		disp_deck_paramater.refreshParam(this.deck_paramater);
	}

    /// <summary>
    /// デッキランク設定
    /// </summary>
    private void setDeckRank()
    {
		// The grade total of all cards picks the first configured rank whose grade_point is at
		// most the total, so the result depends on the configuration's order: with thresholds 300,
		// 200, 100 and a total of 250 the second entry is drawn. If none matches, the texture
		// stays as it was.
		List<NwDataConfiguration.Rank> ranks = new List<NwDataConfiguration.Rank>(NetworkManager.instance.getNwConfiguration().getData().rank);

		_rank_grade_point = 0;
		foreach(DeckEditCard card in cards)
		{
			NwDataWeaponData data = card.getData();
			if (data != null) {
				_rank_grade_point += data.grade_point;
			}
		}
		
		for(int i=0; i<ranks.Count; i++) {
			if (ranks[i].grade_point <= _rank_grade_point) {
				Texture2D tex = RankTextureManager.GetTextureSmall(ranks[i].name);
				deck_rank_txt.SetTexture(tex, tex.width * rank_text_scale, tex.height * rank_text_scale);
				break;
			}
		}
    }
	
	/// <summary>
	/// デッキスピードランク設定
	/// </summary>
	private void setDeckSpeedRank()
	{
		// The first speed rank whose grade_point is at least the total weight is shown; unlike
		// createDeckList there is no fallback, so a total above every threshold leaves the old
		// text.
		List<NwDataConfiguration.SpeedRank> ranks = new List<NwDataConfiguration.SpeedRank>(NetworkManager.instance.getNwConfiguration().getData().speed_rank);
		
		_speed_grade_point = 0;
		foreach(DeckEditCard card in cards)
		{
			NwDataWeaponData data = card.getData();
			if (data != null) {
				_speed_grade_point += data.weight;
			}
		}
		
		for(int i=0; i<ranks.Count; i++) {
			if (ranks[i].grade_point >= _speed_grade_point) {
				deck_speed_txt.Text = ranks[i].name;
				break;
			}
		}
	}
    
    /// <summary>
    /// パラメータを初期化
    /// </summary>
    public void resetDeckParam()
    {
        // _max_equip_cost is not reset here; callers set the cap separately.
        deck_paramater._total_equip_cost = 0;
        deck_paramater._total_attack_point = 0;
        deck_paramater._total_defense_point = 0;
        deck_paramater._total_speed_point = 0;
	}
	
	/// <summary>
	/// 各種デッキ情報データをセット
	/// </summary>
	public void setDeckParam(int cost, int maxCost, int attackPoint, int defensePoint, int speedPoint)
	{
        deck_paramater._total_equip_cost = cost;
        deck_paramater._max_equip_cost = maxCost;
        deck_paramater._total_attack_point = attackPoint;
        deck_paramater._total_defense_point = defensePoint;
        deck_paramater._total_speed_point = speedPoint;
    }

    /// <summary>
    /// デッキリスト取得
    /// </summary>
    /// <returns>デッキリスト</returns>
    public DeckParamater getDeckParam()
    {
        return deck_paramater;
    }
    #endregion

    #region デッキスキルウィンドウ
    /// <summary>
    /// スキル表示ウィンドウ呼び出し
    /// </summary>
    private void pushSkill()
    {
        // Builds an array indexed by slot, with null for empty slots, which works because
        // _deck_weapon_data holds a key for every slot.
        NwDataWeaponData[] send_data = new NwDataWeaponData[DECK_MAX];
        foreach (KeyValuePair<int, NwDataWeaponData> d_data in _deck_weapon_data)
        {
            send_data[d_data.Key] = d_data.Value;
        }
        deck_header.showDeckSkillList(send_data);
        // Dragging is turned off while the skill window is open; endSkillWindow turns it back on.
        gameObject.GetComponent<DeckDragManager>().enabled = false;
    }

    /// <summary>
    /// スキルウィンドウが消えたときのコールバック
    /// </summary>
    private void endSkillWindow()
    {
        // Invoked by name from the skill window set up in DeckHeader.showDeckSkillList, so
        // renaming it breaks that callback.
        gameObject.GetComponent<DeckDragManager>().enabled = true;
    }

    /// <summary>
    /// スキルリスト取得
    /// </summary>
    /// <returns>スキルリスト</returns>
    public Dictionary<long, NwSDataSkill> getSkillData()
    {
        return _skill_list_data;
    }

    /// <summary>
    /// スキルリスト作成
    /// </summary>
    public void createSkillList(NwDataWeaponData[] weaponDatas)
    {
        // すでに生成済み
        if (_is_make_skill_list)
            return;
        // The flag is set before the null check, so even a cleared list counts as built until
        // createDeckList or a recommendation resets it.
        _is_make_skill_list = true;

        if (weaponDatas == null)
        {
            _skill_list_data.Clear();
            return;
        }
        int mx_skill = weaponDatas.Length;
        for (int i = 0; i < mx_skill; ++i)
        {
            // Skills are keyed by id, so two weapons sharing a skill add it only once; weapons
            // without a skill are skipped.
            if (weaponDatas[i].skill != null &&
                !_skill_list_data.ContainsKey(weaponDatas[i].skill.id))

                _skill_list_data.Add(weaponDatas[i].skill.id, weaponDatas[i].skill);
        }
    }

    /// <summary>
    /// このスキルをセットしましょう
    /// </summary>
    /// <param name="data"></param>
    public void setSkill(NwSDataSkill data)
    {
        // The display is refreshed only when the set actually changes; adding an id already
        // present is ignored.
        if (!_skill_list_data.ContainsKey(data.id))
        {
            _skill_list_data.Add(data.id, data);
            refreshDeckParam();
        }
    }

    public void unsetSkill(NwSDataSkill data)
    {
        if (_skill_list_data.ContainsKey(data.id))
        {
            _skill_list_data.Remove(data.id);
            refreshDeckParam();
        }
    }

    public bool isSetSkill(int skillId)
    {
        // The int id widens to the dictionary's long key.
        return _skill_list_data.ContainsKey(skillId);
    }

    #endregion

    #region weapon_list
    /// <summary>
    /// 武器詳細一へ
    /// </summary>
    public void toWeaponList(int id)
    {
        // The slot is stored for addDeck before the header starts loading the weapon list.
        _select_id = id;
        SoundManager.instance.playSe(SoundManager.SeType.MENU_SELECT);
        cbWeaponListLoadEffectWait();
    }
    
    private void cbWeaponListLoadEffectWait()
    {
        deck_header.startWeaponConnect();
    }
    #endregion

    /// <summary>
    /// ドラッグマネージャーをアクティブにする
    /// </summary>
    public void activeDeckDragManager()
    {
        // Called by DeckHeader when returning from the weapon list; touches are re-enabled and
        // turn rows, rank and speed are recomputed from the cards.
        deck_drag_manager.touchEnabled(true);
        // ターンステータス調整
        setTurnState();
    }

	#region hand_parts
	/// <summary>
	/// バッグ生成
	/// </summary>
	public void createBag()
	{
		// The bag is parented to this object, placed at inventory_bag_pos in local space and then
		// initialised; openBagAnim and closeBagAnim need it to exist.
		this._inventory_bag = Instantiate(this.inventory_bag_prefs) as GameObject;
		this._inventory_bag.transform.parent = gameObject.transform;
		this._inventory_bag.transform.localPosition = inventory_bag_pos;
		_inventory_bag.GetComponent<InventoryBagManager>().init();
	}

	/// <summary>
	/// 破棄
	/// </summary>
	public void destoroyBag()
	{
		if (this._inventory_bag == null) return;
		Destroy(this._inventory_bag);
		
	}

	/// <summary>
	/// オブジェクトopen
	/// </summary>
    public void openBagAnim()
    {
		_inventory_bag.GetComponent<InventoryBagManager>().bagOpen();
    }
	
	/// <summary>
	/// オブジェクトclose
	/// </summary>
	public void closeBagAnim()
    {
		_inventory_bag.GetComponent<InventoryBagManager>().bagClose();
	}

	/// <summary>
	/// 保存ボタンを使えるように
	/// </summary>
	public void saveButtonEnabled()
	{
		// showHandObject must have run first, since its hand instance is moved here to play the
		// second clip at the new spot.
		save_button.is_tutorial_use = true;
		// 手のオブジェクトを動かす
		touch_hand_instance.transform.position = touch_hand_pos_ok;
		// Without an Animation in the hand's children only the position changes.
		Animation tmp_anim = touch_hand_instance.GetComponentInChildren<Animation>();
		if (tmp_anim != null)
		{
			tmp_anim.Stop();
			tmp_anim.clip = touch_animation_clip_ok;
			tmp_anim.Play();
		}
	}

	/// <summary>
	/// 手オブジェクト生成
	/// </summary>
	public void showHandObject()
	{
		// Instantiate
		touch_hand_instance = Instantiate(touch_hand) as GameObject;
		
		// pos
		touch_hand_instance.transform.position = touch_hand_pos;
		
		// anim
		Animation tmp_anim = touch_hand_instance.GetComponentInChildren<Animation>();
		if (tmp_anim != null)
		{
			tmp_anim.Stop();
			tmp_anim.clip = touch_animation_clip;
			tmp_anim.Play();
		}
	}

	private void openDetailWindow(NwDataWeaponData data)
	{
		// Dragging is disabled and the bag closed while the detail window is open; the window
		// calls closeDetailWindow on this object by name when it ends.
		WeaponDetailWindow win = Instantiate(detail_window) as WeaponDetailWindow;
		win.setData(data);
		win.setDeckDetail(null);
		win.inAnim(true);
		win.setEndCallBack(gameObject, "closeDetailWindow");
		deck_drag_manager.enabled = false;
		closeBagAnim();
	}
	
	private void closeDetailWindow()
	{
		deck_drag_manager.enabled = true;
	}
	#endregion

}
