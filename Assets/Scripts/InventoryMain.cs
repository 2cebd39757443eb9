/*
 * Inventory screen controller that switches between item, material and weapon lists. Start waits
 * for GameController.is_ready, sets music, footer and background, and registers a weapon-sell
 * callback. When the cached weapon command's isInit() returns false, it builds the weapon list
 * from that data; otherwise it calls SceneManager.startTopConnect. Each tab handler skips a tab
 * that is already selected, otherwise runs a network command whose success callback calls
 * pushButton. pushButton records _cur_button, which the filter and sort handlers read to pick
 * which list to rebuild.
 */
using UnityEngine;
using System.Collections;

public class InventoryMain : MonoBehaviour {
    public Color bg_color;
    public TitleHeaderManager header;
    public InventorySupplyList supply_list_scr;
    public InventoryMaterialList material_list_scr;
    public WeaponListManager weapon_list_scr;
    public LHSpriteManager upper_frame;
    public float[] upper_frame_size;
    public GameObject btn_item;
    public GameObject btn_material;
    public GameObject btn_weapon;
    /// <summary>
    /// Starts as NONE, the enum's zero value, so the first pushButton call never returns early.
    /// </summary>
    private InventoryButton _cur_button;
    private InventoryWeaponDetailWindow _weapon_detail_window;

    /// <summary>
    /// Read only in Start, to choose between building from cached data and reconnecting.
    /// </summary>
    private NwWeaponList _cmd_weapon_list = null;	

    private IEnumerator Start()
    {
        // Waits one frame before polling, so the readiness check runs after the first frame ends.
        yield return new WaitForEndOfFrame();

        while(!GameController.is_ready)
            yield return new WaitForEndOfFrame();

        SoundManager.instance.playBgm(SoundManager.BgmType.TITLE, true, 0.5f);
        FooterManager.instance.show();
        BackGroundManager.instance.change(BackGroundManager.BgType.BLACK_PATTERN, bg_color);

        // After a sale, the header shows the new gold and the weapon list is fetched again.
        // pushButton then returns early because WEAPON is already selected, but createData still
        // rebuilds the list.
        weapon_list_scr.setSellCallback((int gold) => {
            header.Money = gold.ToString();
            startWeaponListConnect();
        });

        _cmd_weapon_list = NetworkManager.instance.getNwWeaponList();

        if(_cmd_weapon_list.isInit() == false) {
            header.setHeader(TextManager.getText("inventory_title"), SceneManager.instance.loadPrevSceneAsync, true);
            header.Money = _cmd_weapon_list.getViewer().gold.ToString();

            weapon_list_scr.setTitleHeader(header);

            // Selecting the tab first makes the pushButton inside loadEndWeaponList a no-op, so it
            // only builds the list data.
            pushButton(InventoryButton.WEAPON);
            loadEndWeaponList();

        } else {
            SceneManager.instance.startTopConnect("Inventory", true);
        }
    }

    /// <summary>
    /// Selects the weapon tab; pushButton makes this a no-op if it is already selected.
    /// </summary>
    private void successConnect() {
        pushButton(InventoryButton.WEAPON);
    }

    /// <summary>
    /// Item tab handler; the supply list is shown only after its network command succeeds.
    /// </summary>
    public void createItemList()
	{
        if(_cur_button == InventoryButton.ITEM)
			return;

        startSupplyListConnect();
	}

    public void createMaterialList() {
        if(_cur_button == InventoryButton.MATERIAL)
            return;

        startMaterialConnect();
    }

    /// <summary>
    /// On success loadMaterialList selects the material tab; nothing runs on error, so the current
    /// tab stays as it is.
    /// </summary>
    private void startMaterialConnect() {
        NwMaterialList cmd = NetworkManager.instance.getNwMaterialList();
        cmd.setCallBack(loadMaterialList, (ip) => {});
        cmd.execCmd(100);
    }

    private void loadMaterialList() {
        pushButton(InventoryButton.MATERIAL);
    }

    public void createWeaponList()
    {
        if(_cur_button == InventoryButton.WEAPON)
            return;

        startWeaponListConnect();
    }

	private void startSupplyListConnect()
	{
        NwSupplyList cmd = NetworkManager.instance.getNwSupplyList();
        cmd.setCallBack(() => {
            pushButton(InventoryButton.ITEM);
        },
        (error) => {

        });
		cmd.execCmd(100);
	}

	private void startWeaponListConnect()
	{
        // Reuses the shared weapon command; loadEndWeaponList rebuilds the list when the fetch
        // completes.
        NwWeaponList cmd = NetworkManager.instance.getNwWeaponList();
        cmd.setCallBack(loadEndWeaponList, (error) => {
            
        });

		cmd.execCmd();
    }

    private void loadEndWeaponList() {
        weapon_list_scr.createData(WeaponListManager.WeaponListMode.Inventory, NwWeaponConfig.WeaponSortMode.GET_NEW);
        pushButton(InventoryButton.WEAPON);
    }

    public void backListScene(bool isAnim)
    {
		// Moves this object back to x = 0, over 0.5 seconds through iTween when animated,
		// otherwise at once.
		changeScene(isAnim, 0, 320);
    }

    private void changeScene(bool isAnim, float listPosX, float recipePosX)
    {
        float animTime = 0.5f;

        if(isAnim)
            iTween.MoveTo(gameObject, iTween.Hash("x", listPosX, "time", animTime));
        else
        {
            Vector3 pos = gameObject.transform.localPosition;
            pos.x = listPosX;
            gameObject.transform.localPosition = pos;

            pos.x = recipePosX;
        }
    }

    /// <summary>
    /// Only the material tab fills in a text key and its current filter index. Its scroll list
    /// stays disabled while the dropdown is open and is re-enabled in filterCallback.
    /// </summary>
    public void showFilterList() {
        string filterKey = string.Empty;
        int filterIndex = 0;

        if(_cur_button == InventoryButton.MATERIAL) {
            filterKey = "material_filter";
            filterIndex = material_list_scr.CurFilterIndex;
            material_list_scr.scroll_list.is_enabled = false;
        }

        string[] filters = TextManager.getArrText(filterKey);
        DropAndBoxManager.instance.setItems(filters, filterCallback, (int)filterIndex);
    }

    /// <summary>
    /// Material tab: scrolling is re-enabled first, so choosing the same index still leaves the
    /// list usable; only a changed index is stored and the list rebuilt. Weapon tab: the list is
    /// rebuilt whatever index was chosen.
    /// </summary>
    public void filterCallback(int selectedId) {
        if(_cur_button == InventoryButton.MATERIAL) {
            material_list_scr.scroll_list.is_enabled = true;

            if(selectedId == material_list_scr.CurFilterIndex) {
                return;
            }

            material_list_scr.CurFilterIndex = selectedId;
            material_list_scr.createList();
        } else if(_cur_button == InventoryButton.WEAPON) {
            weapon_list_scr.createData(WeaponListManager.WeaponListMode.Inventory, NwWeaponConfig.WeaponSortMode.GET_NEW);
        }
    }

    /// <summary>
    /// Same flow as showFilterList, but with the material sort key and CurSortIndex.
    /// </summary>
    public void showSortList() {
        string filterKey = string.Empty;
        int filterIndex = 0;

        if(_cur_button == InventoryButton.MATERIAL) {

            filterKey = "material_sort";
            filterIndex = material_list_scr.CurSortIndex;
            material_list_scr.scroll_list.is_enabled = false;
        }

        string[] filters = TextManager.getArrText(filterKey);
        DropAndBoxManager.instance.setItems(filters, sortCallback, (int)filterIndex);
    }

    /// <summary>
    /// Same rules as filterCallback, applied to CurSortIndex.
    /// </summary>
    public void sortCallback(int selectedId) {
        if(_cur_button == InventoryButton.MATERIAL) {
            material_list_scr.scroll_list.is_enabled = true;

            if(selectedId == material_list_scr.CurSortIndex) {
                return;
            }

            material_list_scr.CurSortIndex = selectedId;
            material_list_scr.createList();
        } else if(_cur_button == InventoryButton.WEAPON) {
            weapon_list_scr.createData(WeaponListManager.WeaponListMode.Inventory, NwWeaponConfig.WeaponSortMode.GET_NEW);
        }
    }

    /// <summary>
    /// The one place that changes tabs. For example, MATERIAL shows the material list, hides the
    /// supply list, disables the weapon list, turns btn_material red, grays the item and weapon
    /// buttons and sets the frame height to upper_frame_size[0].
    /// </summary>
    private void pushButton(InventoryButton btn)
    {
        if(_cur_button == btn)
            return;

        _cur_button = btn;

        InventoryBase showBase;
        InventoryBase hideBase;
        InventoryBase hideBase2;

        GameObject showBtn = null;
        GameObject[] hideBtns = { null, null };

        switch (_cur_button) {
        case InventoryButton.ITEM:
            showBase = supply_list_scr;
            hideBase = material_list_scr;
            hideBase2 = null;
            weapon_list_scr.enable = false;

            showBtn = btn_item;
            hideBtns[0] = btn_material;
            hideBtns[1] = btn_weapon;
            break;

        case InventoryButton.MATERIAL:
            showBase = material_list_scr;
            hideBase = supply_list_scr;
            hideBase2 = null;
            weapon_list_scr.enable = false;

            showBtn = btn_material;
            hideBtns[0] = btn_item;
            hideBtns[1] = btn_weapon;
            break;

        case InventoryButton.WEAPON:
            showBase = null;
            hideBase = supply_list_scr;
            hideBase2 = material_list_scr;
            weapon_list_scr.enable = true;

            showBtn = btn_weapon;
            hideBtns[0] = btn_item;
            hideBtns[1] = btn_material;
            break;

        // NONE shows nothing and recolors no button, but still reaches the frame and effect steps
        // below.
        default:
            hideBase2 = null;
            hideBase = null;
            showBase = null;

            showBtn = hideBtns[0] = hideBtns[1] = null;
            break;
        }
                
        if(showBase)
            showBase.show();

        if(hideBase)
            hideBase.hide();

        if(hideBase2)
            hideBase2.hide();

        // Leaving the weapon tab ends its package-sell mode. upper_frame_size needs two entries:
        // index 0 for the other tabs and 1 for the weapon tab.
        if(_cur_button != InventoryButton.WEAPON) {
            weapon_list_scr.endPackageSellWepList();
            upper_frame.SetSlicedSize(320, upper_frame_size[0]);
        } else {
            upper_frame.SetSlicedSize(320, upper_frame_size[1]);
        }

        if(showBtn) {
            showBtn.GetComponent<LHCommonButton>().changeType(LHCommonButton.ColorType.RED);
            showBtn.GetComponent<LHText>().setTextColor(Color.white);
        }

        // Each tab case fills both slots; null slots come only from the default case and are
        // skipped.
        for(int i = 0; i < 2; ++i) {
            if(hideBtns[i] == null) {
                continue;
            }

            hideBtns[i].GetComponent<LHCommonButton>().changeType(LHCommonButton.ColorType.GRAY);
            hideBtns[i].GetComponent<LHText>().setTextColor(new Color(0.47f, 0.47f, 0.47f));
        }

        // Runs after every tab change that passes the early return, including those reached
        // through network callbacks.
        LoadEffectManager.instance.absoluteRelease(null);
    }

    /// <summary>
    /// NONE is the zero value and therefore the initial state of _cur_button.
    /// </summary>
    public enum InventoryButton{
        NONE,
        ITEM,
        WEAPON,
        MATERIAL
    }
}
