/*
 * Runs the weapon enhancement screen: the player picks a base weapon and fills the material card
 * slots, and the screen works out the gold cost, shows limit-break markers and enables the start
 * button. Start waits for GameController, then reaches successConnect, which branches on
 * _list_mode. It either sets up the top view or opens the shared weapon list for base or material
 * selection. Choices come back through cbWeaponData for the base and materialWeaponListFix for
 * materials. A composition sends the base id and material ids, plays an animation, resets the
 * slots and refetches the weapon list. The top view and the list trade places by moving between y
 * 0 and y 480.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CompositionEnhancementManager : SceneBoardBase {
    public TitleHeaderManager header;
    public WeaponListManager weapon_list;
    public BaseSelect base_select;

    public GameObject[] cards;
    public GameObject[] limitbreak_icon;

    public SpriteText need_money_text;
    public StatusBoard status_board;
    public LHButton button_start;
    public GameObject no_need_text;

    public Color bg_color;

    public Color[] need_money_color;

    public CompositionAnimManager base_anim;

    /// <summary>
    /// The setter compares the cost against _have_money, so _have_money must be current before each
    /// assignment. Color index 1 and no_need_text mark a cost the player cannot pay.
    /// </summary>
    private int NeedMoney {
        set {
            _need_money = value;
            need_money_text.Text = _need_money.ToString();

            if( _need_money > _have_money ){
                need_money_text.SetColor(need_money_color[1]);
                no_need_text.SetActive(true);
            }else{
                need_money_text.SetColor(need_money_color[0]);
                no_need_text.SetActive(false);
            }
        }
    }

    public enum CompositionMode {
        TOP,
        WEAPON_LIST,
    }

    public enum ListMode {
        START,
        BASE_SELECT,
        MATERIAL_SELECT,
    }

    /// <summary>
    /// In TOP, pushBack leaves the scene. In WEAPON_LIST, pushBack returns from the list to the top
    /// view.
    /// </summary>
    private CompositionMode _mode;
    /// <summary>
    /// Chooses which branch successConnect takes, so it must be set before weaponConnect runs.
    /// </summary>
    private ListMode _list_mode;
    /// <summary>
    /// Once true, weaponConnect skips the request and goes straight to successConnect.
    /// </summary>
    private bool _is_weaponConnect;
    private int _have_money;

    private int _need_money;

    /// <summary>
    /// Snapshot of the material slots at the moment composition starts, kept for the animation and
    /// released in compositionEndAnim.
    /// </summary>
    private List<NwDataWeaponData> _material_weapons;

    private CompositionAnimManager _anim;

    // start
    IEnumerator Start () {
        while( !GameController.is_ready ) yield return new WaitForEndOfFrame();

        SoundManager.instance.playBgm( SoundManager.BgmType.BGM_COMPOSITION );
        BackGroundManager.instance.change( BackGroundManager.BgType.PLAIN, bg_color, true );

        FooterManager.instance.show();

        header.setHeader(TextManager.getArrText("composition_title")[0], pushBack);

        _list_mode = ListMode.START;
        // When isInit() is false, successConnect runs at once, which in START mode calls setData.
        // Otherwise the scene's top connect is started by name.
        NwWeaponList cmd = NetworkManager.instance.getNwWeaponList();
        if( !cmd.isInit() ){
            this.successConnect();
        }else{
            SceneManager.instance.startTopConnect( "CompositionEnhancement" );
        }
        // Set in both branches, so later list openings make no weapon list request.
        _is_weaponConnect = true;
    }

    // データのセット
    public void setData(){
        // カードの初期化
        for( int i = 0; i < cards.Length; i++ ){
            // Each slot is emptied and its tap routed to pushMaterialSelect with its slot index.
            cards[i].GetComponent<DeckEditCard>().setData(i,null);
            cards[i].GetComponent<DeckEditCard>().setDelegate(pushMaterialSelect);
        }

        { // データの表示
            NwWeaponList list = NetworkManager.instance.getNwWeaponList();
            if( list.getViewer() == null ) LHDebug.Log( "null" );
            // _have_money is filled here, before any NeedMoney assignment compares against it.
            _have_money = list.getViewer().gold;
            header.Money = _have_money.ToString();
        }

        _mode = CompositionMode.TOP;
        button_start.setActive(false);

        if( base_select.getData() == null ){
            for( int i = 0; i < limitbreak_icon.Length; i++ ){
                limitbreak_icon[i].SetActive(false);
            }
        }
    }

    // 武器マスタ取得通信
    private void weaponConnect(){
        // The error callback only logs, so a failed request leaves the screen where it was.
        if( _is_weaponConnect ){
            this.successConnect();
        }else{
            NwWeaponList cmd = NetworkManager.instance.getNwWeaponList();
            cmd.setCallBack(
                () =>{
                    _is_weaponConnect = true;
                    this.successConnect();
                },
                ( NetworkManager.NetworkError err )=>{
                    LHDebug.Log( "Connect Error");
                }
            );
            cmd.execCmd( 100 );
        }
    }

    // 合成素材リストを削除
    private void clearMaterialList(){
        // Each filled slot is also removed from the list's selection, which keeps the list and the
        // slots in step.
        for( int i = 0; i < cards.Length; i++ ){
            DeckEditCard card = cards[i].GetComponent<DeckEditCard>();
            if( card.getData() != null ){
                weapon_list.deleteSelectListWeapon( card.getData() );
                card.setData( i, null );
                limitbreak_icon[i].SetActive( false );
            }
        }
        NeedMoney = 0;

        chkButtonActive();
    }

    // ボタンの表示判定
    private void chkButtonActive(){
        // is_level is true while the base is below max level. At max level it turns true only if
        // limit breaks remain and some slot holds a LimitBreakItem or the same weapon_id. Example:
        // level 50 of 50 with 1 of 4 limit breaks done, plus a slot holding the same weapon, gives
        // true.
        int level = 0;
        int max_level = 0;
        bool is_level = false;
        if( base_select.isCardSet){
            level = base_select.getData().level;
            max_level = base_select.getData().max_level;
            is_level = level < max_level;

            if( !is_level && base_select.getData().limitbreak_count < base_select.getData().max_limitbreak_count ){
                for( int i = 0; i < cards.Length; i++ ){
                    DeckEditCard card_data = cards[i].GetComponent<DeckEditCard>();
                    LHDebug.Log( "Card *** " + card_data.getData() );

                    if( card_data.getData() != null ){
                        LHDebug.Log( "First ");
                        if( card_data.getData().alias == "LimitBreakItem" || card_data.getData().weapon_id == base_select.getData().weapon_id ){
                            LHDebug.Log( "Alias " + card_data.getData().alias );
                            is_level = true;
                            break;
                        }
                    }
                }
            }
        }

        // The button needs a base, at least one material, enough gold and a level-up or limit
        // break to apply.
        button_start.setActive( base_select.isCardSet && searchMaterialCard() && _need_money <= _have_money && is_level);
    }

    private bool searchMaterialCard(){
        for( int i = 0; i < cards.Length; i++ ){
            if( cards[i].GetComponent<DeckEditCard>().getData() != null ){
                return true;
            }
        }
        return false;
    }

    // レア素材チェック
    private bool searchRare(){
        for( int i = 0; i < cards.Length; i++ ){
            NwDataWeaponData data = cards[i].GetComponent<DeckEditCard>().getData();
            if( data != null ){
                // Any such material makes pushStart ask for confirmation first.
                if( data.rarity >= NwWeaponConfig.min_rank_rare ) return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The cost is the base's enhancement_gold times the filled slots. Example: 300 gold with 3
    /// materials costs 900. With no base the cost is 0.
    /// </summary>
    private int searchNeedMoney(){
        int cnt = 0;
        for( int i = 0; i < cards.Length; i++ ){
            DeckEditCard card = cards[i].GetComponent<DeckEditCard>();
            if( card.getData() != null ){
                cnt++;
            }
        }

        int money = (base_select.getData()!=null) ? base_select.getData().enhancement_gold : 0;
        return money * cnt;
    }

    private void startComposition(){
        List<long> list = new List<long>();
        
        _material_weapons = new List<NwDataWeaponData>();

        // Slot order is kept in both the id list sent to the server and the animation list.
        for( int i = 0; i < cards.Length; i++ ){
            NwDataWeaponData data = cards[i].GetComponent<DeckEditCard>().getData();
            if( data != null ){
                _material_weapons.Add( data );
                list.Add( data.id );
            }
        }

        NwCompositionStrengthen cmd = NetworkManager.instance.getNwCompositionStrengthen();
        cmd.setCallBack( compositionSuccess, compositionError );
        // getData() is dereferenced here, so a base weapon must be set.
        cmd.execCmd(base_select.getData().id, list.ToArray() );
    }

    /// <summary>
    /// Inside the load effect, the screen is moved off view, the animation is created and the
    /// footer and header are hidden. After the effect is released, the animation gets the source,
    /// result and material weapons and calls compositionEndAnim when it ends.
    /// </summary>
    private void compositionSuccess(){
        NwCompositionStrengthen cmd = NetworkManager.instance.getNwCompositionStrengthen();
        LoadEffectManager.instance.create(
            delegate {
                this.transform.position = new Vector3(0,480,0);
                
                _anim = Instantiate( base_anim ) as CompositionAnimManager;
                FooterManager.instance.hide();
                header.hide();

                LoadEffectManager.instance.release(
                    delegate {
                        NwDataComposition composition_data = cmd.getData();
                        _anim.setEnhancementAnim(
                        composition_data.source_weapon, 
                        composition_data.deliverable_weapon, 
                        _material_weapons.ToArray(),
                        this.compositionEndAnim );
                    }
                );
            }
        );
    }

    private void compositionError( NetworkManager.NetworkError error ){
        // Only INCONSISTENT is handled. The popup text key is built from the lower-cased error
        // type, and closing the popup restarts the scene's connect.
        if(error == NetworkManager.NetworkError.INCONSISTENT) {
            NwCompositionStrengthen cmd = NetworkManager.instance.getNwCompositionStrengthen();
            NwCompositionBase.ErrorType type = cmd.getError();
            PopUpWindowManager.Instance.singleButtonPopup( TextManager.getText( "error_composition_" + type.ToString().ToLower()), true);
            PopUpWindowManager.Instance.setCallback( 
                delegate {
                    SceneManager.instance.startTopConnect( "CompositionEnhancement" );
                }
            );
        }
    }

    /// <summary>
    /// The result weapon becomes the new base in the selector, the status board and the list, and
    /// the header shows the gold from the response.
    /// </summary>
    private void compositionEndAnim(){
        NwCompositionStrengthen cmd = NetworkManager.instance.getNwCompositionStrengthen();
        NwDataWeaponData data = cmd.getData().deliverable_weapon;

        base_select.setData( data );
        status_board.setData( data );
        weapon_list.setBaseWeapon( data );
        header.Money = cmd.getViewer().gold.ToString();

        _material_weapons.Clear();
        _material_weapons = null;

        // pushClear empties the slots, removes them from the list selection and resets the cost to
        // 0 before the list is refetched.
        pushClear();
        this.weaponEndAnimConnect();

        if( base_select.getData() != null ){
            for( int i = 0; i < limitbreak_icon.Length; i++ ){
                limitbreak_icon[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Any error simply reissues the request, with no limit on retries.
    /// </summary>
    private void weaponEndAnimConnect(){
        NwWeaponList wp_cmd = NetworkManager.instance.getNwWeaponList();
        wp_cmd.setCallBack(
            () => {
                LoadEffectManager.instance.create(
                    delegate {
                        // The animation object is released inside the load effect, and the top
                        // view, footer and header are restored behind it.
                        _anim.animdestroy();
                        _anim = null;
                        BackGroundManager.instance.change( BackGroundManager.BgType.PLAIN, bg_color, true );
                        FooterManager.instance.show();
                        header.show();

                        this.transform.position = new Vector3(0,0,0);
                        // Gold is refreshed from this response, after pushClear has already set
                        // the cost.
                        _have_money = wp_cmd.getViewer().gold;
                        LoadEffectManager.instance.release(null);
                    }
                );
            },
            ( NetworkManager.NetworkError err )=>{
                this.weaponEndAnimConnect();
            }
        );
        wp_cmd.execCmd( 100 );
    }

    private void successConnect(){
        // START sets up the top view and shows the first-time message once the load effect is
        // released.
        if( _list_mode ==  ListMode.START ){
            this.setData();
            LoadEffectManager.instance.release(
                delegate {
                    FirstMessageManager.instance.firstMsgOpen( FirstMessageManager.Mode.COMPOSITION_ENHANCE_TOP );
                    }
                );
        } else if( _list_mode == ListMode.BASE_SELECT ) {
            // Base mode sorts by rarity ascending, and a tap returns the weapon through
            // cbWeaponData.
            weapon_list.createData( WeaponListManager.WeaponListMode.EnhansedBase, NwWeaponConfig.WeaponSortMode.RARITY_ASC );
            weapon_list.setSelectWeaponCallback( this.cbWeaponData );
            this.transform.position = new Vector3(0,480,0);
            weapon_list.transform.position = new Vector3(0,0,0);
            weapon_list.scrollCameraEnable(true);

            // materialWeaponListFix is registered in base mode as well.
            setMaterialWeaponList();
        }else{
            // The current slot weapons are passed to the list before it is built for material
            // selection, sorted by rarity descending.
            getCardsData();
            weapon_list.createData( WeaponListManager.WeaponListMode.EnhansedMaterial, NwWeaponConfig.WeaponSortMode.RARITY_DESC );
            this.transform.position = new Vector3(0,480,0);
            weapon_list.transform.position = new Vector3(0,0,0);
            weapon_list.scrollCameraEnable(true);

            setMaterialWeaponList();
        }
        // The header's gold is refreshed from the weapon list in every mode.
        header.Money = NetworkManager.instance.getNwWeaponList().getViewer().gold.ToString();
    }

    // 合成済みの武器リストをセットする
    private void getCardsData(){
        List<NwDataWeaponData> list = new List<NwDataWeaponData>();
        for( int i = 0; i < cards.Length; i++ ){
            if( cards[i].GetComponent<DeckEditCard>().getData() != null ){
                list.Add( cards[i].GetComponent<DeckEditCard>().getData() );
            }
        }
        weapon_list.getWeaponData( list );
    }

    // 素材選択関数
    private void setMaterialWeaponList(){
        weapon_list.setSelectCtrl( materialWeaponListFix );
    }

    /// <summary>
    /// Takes the list's confirmed selection. The cost is enhancement_gold × count, and every slot
    /// is reset and then refilled in list order, so the list cannot hold more entries than there
    /// are cards.
    /// </summary>
    private void materialWeaponListFix( List<NwDataWeaponData> list, int money, int count ){
        NeedMoney = ( base_select.getData() != null ) ? base_select.getData().enhancement_gold * count : 0;
        for( int i = 0; i < cards.Length; i++ ){
            cards[i].GetComponent<DeckEditCard>().setData( i, null );
            cards[i].GetComponent<DeckEditCard>().setColorDefault();

            limitbreak_icon[i].SetActive(false);
        }

        for( int i = 0; i < list.Count; i++ ){
            cards[i].GetComponent<DeckEditCard>().setData( i, list[i] );

            // レアリティA以上の武器のみ追加
            if( base_select.getData() != null ){
                // A limit-break icon shows only when the base has rarity 3 or more, has limit
                // breaks left, and the material is a LimitBreakItem or the same weapon_id.
                if( base_select.getData().rarity >= 3 ){
                    if( cards[i].GetComponent<DeckEditCard>().getData().alias == "LimitBreakItem" && 
                        base_select.getData().limitbreak_count < base_select.getData().max_limitbreak_count  ){
                        limitbreak_icon[i].SetActive(true);
                    }else if( cards[i].GetComponent<DeckEditCard>().getData().weapon_id == base_select.getData().weapon_id && 
                             base_select.getData().limitbreak_count < base_select.getData().max_limitbreak_count ){
                        limitbreak_icon[i].SetActive(true);
                    }else{
                        limitbreak_icon[i].SetActive(false);
                    }
                }else{
                    limitbreak_icon[i].SetActive(false);
                }
            }
        }

        weapon_list.deleteSelectCtrl();
        this.chkButtonActive();
        // _mode is still WEAPON_LIST here, so pushBack returns to the top view.
        this.pushBack();
    }


    // ボタンに登録した関数
    private void pushBack(){
        // Outside TOP it swaps the two views back and drops the list's selection control.
        if( _mode == CompositionMode.TOP ){
            SceneManager.instance.loadPrevSceneAsync();
        }else{
            this.transform.position = new Vector3(0,0,0);
            weapon_list.transform.position = new Vector3(0,480,0);
            BackGroundManager.instance.changeColor(0f, bg_color, true );
            weapon_list.deleteSelectCtrl();
			weapon_list.scrollCameraEnable(false);

            _mode = CompositionMode.TOP;
        }
    }

    // 合成武器選択
    private void pushBaseSelect(){
        // Both modes are set before weaponConnect because successConnect branches on them.
        _mode = CompositionMode.WEAPON_LIST;
        _list_mode = ListMode.BASE_SELECT;
        this.weaponConnect();
    }

    // 素材武器選択・削除
    private void pushMaterialSelect( int id ){
        // Tapping a filled slot removes that material and recomputes the cost, and the other slots
        // keep their positions. Tapping an empty slot opens the material list.
        if( cards[id].GetComponent<DeckEditCard>().getData() != null ){
            weapon_list.deleteSelectListWeapon( cards[id].GetComponent<DeckEditCard>().getData() );
            cards[id].GetComponent<DeckEditCard>().setData( id, null );
            NeedMoney = searchNeedMoney();
            
            chkButtonActive();

            limitbreak_icon[id].SetActive(false);
        }else{
            _mode = CompositionMode.WEAPON_LIST;
            _list_mode = ListMode.MATERIAL_SELECT;
            this.weaponConnect();
        }
    }

    // 合成スタート
    private void pushStart(){
        // With rare materials, startComposition runs only through the confirmation popup's
        // callback.
        if( this.searchRare() ){
            PopUpWindowManager.Instance.doubleButtonPopup( TextManager.getText( "composition_warning_rare_material" ), true , new Vector2( 286, 170 ));
            PopUpWindowManager.Instance.setCallback( this.startComposition );
        }else{
            this.startComposition();
        }
    }

    // クリア
    private void pushClear(){
        this.clearMaterialList();
    }

    /// <summary>
    /// Sets the new base, then checks the existing materials again against it.
    /// </summary>
    private void cbWeaponData( NwDataWeaponData data ){
        base_select.setData( data );
        status_board.setData( data );
        // The callback is cleared so that further taps in the list do nothing.
        weapon_list.setSelectWeaponCallback( null );
        this.transform.position = new Vector3(0,0,0);
        weapon_list.transform.position = new Vector3(0,480,0);
        BackGroundManager.instance.changeColor(0f, bg_color, true );

        int cnt = 0;
        for( int i = 0; i < cards.Length; i++ ){
            if( cards[i].GetComponent<DeckEditCard>().getData() != null ){
                cnt++;

                // レアリティA以上の武器のみ追加
                if( base_select.getData() != null ){
                    if( base_select.getData().rarity >= 3 ){
                        if( cards[i].GetComponent<DeckEditCard>().getData().alias == "LimitBreakItem" && 
                            base_select.getData().limitbreak_count < base_select.getData().max_limitbreak_count ){
                            limitbreak_icon[i].SetActive(true);
                        }else if( cards[i].GetComponent<DeckEditCard>().getData().weapon_id == base_select.getData().weapon_id &&
                                 base_select.getData().limitbreak_count < base_select.getData().max_limitbreak_count ){
                            limitbreak_icon[i].SetActive(true);
                        }else{
                            limitbreak_icon[i].SetActive(false);
                        }
                    }else if( cards[i].GetComponent<DeckEditCard>().getData().alias == "LimitBreakItem" ){
                        weapon_list.deleteSelectListWeapon( cards[i].GetComponent<DeckEditCard>().getData() );
                        cards[i].GetComponent<DeckEditCard>().setData( i, null );
                        limitbreak_icon[i].SetActive(false);
                        cnt--;
                    }else{
                        limitbreak_icon[i].SetActive(false);
                    }
                }
            }
        }

        // Example: with enhancement_gold 100 and 3 materials, one of them a LimitBreakItem on a
        // rarity 2 base, cnt is 2 and the cost is 200.
        NeedMoney = data.enhancement_gold * cnt;
        this.chkButtonActive();
        
        // The views were already swapped back above, so the mode is set directly instead of
        // calling pushBack.
        _mode = CompositionMode.TOP;
    }
}
