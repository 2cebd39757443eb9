/*
 * Award selection screen. Start waits for GameController, sets the music, footer, background and
 * header, then either requests the award list or shows the data the command already holds. setData
 * rebuilds the scroll list with one AwardItem per entry and marks the entry flagged as chosen.
 * Tapping a row moves only the selection frame and the pending id; startChangeConnect sends that
 * id, and the equipped mark moves only after the server reports success. A category picked in the
 * filter window becomes the shown filter only when setData handles the response.
 */
using UnityEngine;
using System.Collections;

public class AwardMain : MonoBehaviour
{

    public Color bg_color;

    public AwardItem award_item;

    public LHScrollList scroll_list;

    public SpriteText txt_filter;

    public SpriteText txt_get;

    public LHButton btn_decide;

    private NwAwardList _cmd_award_list;

    public Transform equip_mark;

    public Transform select_frame;

    private NwAwardConfig.AwardCategory _cur_filter_category;

    /// <summary>
    /// Category picked in the filter window and sent with the list request; it is copied into
    /// _cur_filter_category only when a response arrives, so a failed request leaves the shown
    /// filter unchanged.
    /// </summary>
    private NwAwardConfig.AwardCategory _tmp_filter_category;

    /// <summary>
    /// Id that startChangeConnect sends; it stays -1 until a row is tapped or an entry comes back
    /// flagged as chosen.
    /// </summary>
    private long _cur_mark_id = -1;

    private Transform _cur_trans;

    public TitleHeaderManager header;

    private IEnumerator Start()
    {
        while (!GameController.is_ready)
        {
            yield return 0;
        }

        SoundManager.instance.playBgm(SoundManager.BgmType.DEFAULT);
        FooterManager.instance.show();
        BackGroundManager.instance.change(bg_type: BackGroundManager.BgType.DEFAULT, b: bg_color, force: true);
        header.setHeader(title: TextManager.getText("award_title"), backPushCallback: backPhase);

        _cmd_award_list = NetworkManager.instance.getNwAwardList();
        // When isInit reports true the list is requested from the server; otherwise the data
        // already held by the command is shown directly.
        if (_cmd_award_list.isInit())
        {
            startConnect();
        }
        else
        {
            setData();
        }
    }

    public void startConnect()
    {
        // The error callback is empty, so on failure setData never runs and the list stays as it
        // was.
        _cmd_award_list.setCallBack(setData, error => { });
        _cmd_award_list.execCmd(UserData.userId, _tmp_filter_category);
    }

    public void setData()
    {
        NwDataAwardList[] datalist = _cmd_award_list.getData();

        scroll_list.clearList();

        // The mark and frame may be parented to rows of the old list, so both are detached here
        // and reattached below to the chosen row, if there is one.
        hideEquipmentMark();
        hideSelectFrame();

        _cur_filter_category = _tmp_filter_category;

        // The category enum value is used as an index into the filter label list, so the two must
        // keep the same order.
        txt_filter.Text = NwAwardConfig.getAwardFilterList()[(int)_cur_filter_category];
        txt_get.Text = string.Empty;

        if (datalist != null)
        {
            btn_decide.setActive(true);

            for (int i = 0; i < datalist.Length; i++)
            {
                AwardItem item = Instantiate(award_item) as AwardItem;

                item.setData(datalist[i], setEquipmentMark);

                // If several entries are flagged, the last one sets the description, the id and
                // the markers.
                if (datalist[i].is_choose)
                {
                    txt_get.Text = datalist[i].description;
                    _cur_mark_id = datalist[i].id;
                    _cur_trans = item.transform;
                    showEquipmentMark(_cur_trans);
                    showSelectFrame(_cur_trans);
                }

                scroll_list.addItem(item.gameObject.GetComponent<LHScrollItem>());
            }
        }
        else
        {
            btn_decide.setActive(false);
            txt_get.Text = string.Empty;
        }

        LoadEffectManager.instance.release(delegate
        {
            FirstMessageManager.instance.firstMsgOpen(FirstMessageManager.Mode.AWARD);
        });
    }

    /// <summary>
    /// Tapping a row updates only the frame, the description and the pending id; the equipped mark
    /// stays where it is until startChangeConnect succeeds.
    /// </summary>
    public void setEquipmentMark(NwDataAwardList data, Transform trans)
    {
        txt_get.Text = data.description;
        _cur_trans = trans;
        showSelectFrame(_cur_trans);
        _cur_mark_id = data.id;
    }

    public void startChangeConnect()
    {
        NwAwardChange cmd = NetworkManager.instance.getNwAwardChange();
        cmd.setCallBack(successChangeConnect, error => { });
        cmd.execCmd(_cur_mark_id);
    }

    private void successChangeConnect()
    {
        showEquipmentMark(_cur_trans);
    }

    public void showEquipmentMark(Transform parent)
    {
        equip_mark.GetComponent<Renderer>().enabled = true;
        equip_mark.transform.parent = parent;
        // The mark sits at a fixed local offset inside the row, and the frame below uses a
        // different z so the two do not share a depth.
        equip_mark.transform.localPosition = new Vector3(-156.0f, 19.0f, -1);
    }

    public void showSelectFrame(Transform parent)
    {
        select_frame.GetComponent<Renderer>().enabled = true;
        select_frame.transform.parent = parent;
        select_frame.transform.localPosition = new Vector3(0, 0, -2);
    }

    public void hideEquipmentMark()
    {
        equip_mark.GetComponent<Renderer>().enabled = false;
        equip_mark.transform.parent = null;
    }

    public void hideSelectFrame()
    {
        select_frame.GetComponent<Renderer>().enabled = false;
        select_frame.transform.parent = null;
    }

    private void showFilterWindow()
    {
        // The list stays disabled while the drop-down is open and is enabled again in
        // cbFilterWindow.
        scroll_list.is_enabled = false;
        DropAndBoxManager.instance.setItems(items: NwAwardConfig.getAwardFilterList(), del: cbFilterWindow, cur_value: (int)_cur_filter_category);
    }

    private void cbFilterWindow(int index)
    {
        scroll_list.is_enabled = true;
        _tmp_filter_category = (NwAwardConfig.AwardCategory)index;
        startConnect();
    }

    private void backPhase()
    {
        SceneManager.instance.loadPrevSceneAsync();
    }
}
