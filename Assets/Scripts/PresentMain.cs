/*
 * Builds the present box screen: a scrollable list of gift entries fetched from the server, each
 * of which can be claimed one at a time, plus a claim-all request. PresentMain.Start waits for the
 * game to be ready, then either reuses the cached present list or requests it. createList then
 * spawns one PresentItemContainer per entry. A tapped container hands its record and scroll index
 * back through the CallbackPresentBtn delegate to startRecieveConnect. A successful claim removes
 * that row and lowers the count, while errors and claim-all results lead back to a fresh list
 * request.
 */
using UnityEngine;
using System.Collections;

public class PresentItemContainer : MonoBehaviour
{
    public LHSimpleSprite sprite;
    public SpriteText txt_date;
    public SpriteText txt_name;
    public SpriteText txt_description;
    public SpriteText txt_count;

    /// <summary>
    /// Display sizes per item kind, indexed by the integer value of item_kind in setTexture, so
    /// there must be an entry for every kind value that reaches it.
    /// </summary>
    public Vector2[] pict_size;

    /// <summary>
    /// The record shown by this row, kept so setTexture and touchMe can still use it after setData
    /// returns.
    /// </summary>
    NwDataPresentList _data;

    PresentMain.CallbackPresentBtn _delegate;

    public LHScrollItem scroll_item;

    public void setData(NwDataPresentList data, PresentMain.CallbackPresentBtn del)
    {
        _data = data;
        _delegate = del;

        // A null or empty expiry string means the present has no deadline, so the localized
        // unlimited text is shown instead of a formatted date.
        if (!string.IsNullOrEmpty(data.expiry_time))
        {
            txt_date.Text = TimeManager.getFormatDateTimeString(data.expiry_time, TextManager.getText("present_time_format")) ;
        }
        else
        {
            txt_date.Text = TextManager.getText("present_time_unlimited");
        }

        txt_name.Text = data.name;
        txt_description.Text = data.description;

        // Each handled kind loads its texture from a different asset bundle type, and all of them
        // end in setTexture; a kind not listed here starts no load and leaves the sprite
        // unchanged.
        if (data.item_kind == NwItemConfig.ItemKind.CARD)          // 0:カード
        {
            // カードのイメージ表示
            AssetBundleManager.instance.loadTexture(AssetType.TEXTURE_CARD_L, data.item_id, data.image_version
                                , this.gameObject, new CallbackLoadAssetBundle(setTexture));
        }
        else if (data.item_kind == NwItemConfig.ItemKind.AVATAR)         // 1:アバター
        {
            AssetBundleManager.instance.loadTexture(AssetType.TEXTURE_JOB, data.item_id, data.image_version
                                , this.gameObject, new CallbackLoadAssetBundle(setTexture));
        }
        else if (data.item_kind == NwItemConfig.ItemKind.ITEM)         // 2:アイテム
        {
            AssetBundleManager.instance.loadTexture(AssetType.TEXTURE_ITEM, data.item_id, data.image_version
                                , this.gameObject, new CallbackLoadAssetBundle(setTexture));
        }
    }

    void setTexture(Texture2D tex)
    {
        // The size is chosen by kind, not by the texture's own dimensions; for example, an entry
        // whose item_kind casts to 1 is drawn at pict_size[1].
        Vector2 size = pict_size[(int)_data.item_kind];
        sprite.SetTexture(tex, size.x, size.y);
    }

    void touchMe()
    {
        // The index is read from the scroll item when the row is tapped, so it reflects the row's
        // position at that moment rather than when it was created.
        _delegate(_data, scroll_item.item_idx);
    }
}

//プレゼントBOX
public class PresentMain : MonoBehaviour
{
    public Color bg_color;
    public LHButton btn_all;
    public PresentItemContainer present_container;
    public SpriteText have_value;
    public LHScrollList scroll_list;
    public TitleHeaderManager header;
    public PresentResult result_window;

    /// <summary>
    /// The network commands are kept in fields so that their getData and getError can be read
    /// inside the callbacks they trigger.
    /// </summary>
    NwPresentList _cmd_present_list;
    NwPresentReceive _cmd_present_recieve;
    NwPresentReceiveAll _cmd_present_all_recieve;

    /// <summary>
    /// Record and scroll index of the present being claimed. They are overwritten on each claim, so
    /// a success removes only the latest request's row.
    /// </summary>
    NwDataPresentList _receive_data;
    int _receive_item_index;
    /// <summary>
    /// Mirrors the number shown in have_value and is changed only through setBoxCount.
    /// </summary>
    int _box_count;

    // Use this for initialization
    IEnumerator Start()
    {
        // 一段構えの準備ができるまで待機
        while (!GameController.is_ready)
        {
            // Polls once per frame until the global ready flag is set, before any manager
            // singleton is used.
            yield return 0;
        }

        SoundManager.instance.playBgm(SoundManager.BgmType.BGM_01);
        FooterManager.instance.show();
        BackGroundManager.instance.change(BackGroundManager.BgType.PLAIN, bg_color, true);
        header.setHeader(TextManager.getText("present_title"), backPhase, false, "0");

        // プレゼント一覧
        _cmd_present_list = NetworkManager.instance.getNwPresentList();
        // A list already held by the network command is reused without a new request; the server
        // is queried only when it holds no data.
        if (_cmd_present_list.getData() == null)
        {
            startListConnect();
        }
        else
        {
            createList();
        }
    }

    //一覧接続
    public void startListConnect()
    {
        // On success the list is rebuilt by createList; a failed request does nothing here.
        _cmd_present_list.setCallBack(
            createList,                                                             // 通信成功
            (NetworkManager.NetworkError error) =>
            {
            }    // 通信失敗時のコールバック
        );
        _cmd_present_list.execCmd();
    }

    void createList()
    {
        // Existing rows are cleared first, so a refresh after a claim or an error does not
        // duplicate entries.
        scroll_list.clearList();
        NwDataPresentList[] list_data = _cmd_present_list.getData();

        if (list_data != null)
        {
            btn_all.setActive(true);
            // The count comes from the server's total_results rather than the array length, so it
            // can differ from the number of rows built.
            setBoxCount((int)_cmd_present_list.total_results);
            for (int i = 0, data_length = list_data.Length; i < data_length; i++)
            {
                //コンテナ生成
                PresentItemContainer container = Instantiate(present_container) as PresentItemContainer;
                // Every row forwards its tap to startRecieveConnect with its own record and index.
                container.setData(list_data[i], (NwDataPresentList data, int index) => {
                    startRecieveConnect(data, index);
                });

                //アイテム追加
                scroll_list.addItem(container.GetComponent<LHScrollItem>());
            }

        }
        else
        {
            // With no data the count shows 0 and the claim-all button is hidden.
            setBoxCount(0);
            btn_all.setActive(false);
        }

        // The loading effect is released whether or not a list was built.
        LoadEffectManager.instance.release(null, -1);
    }

    // 所持数変更
    void setBoxCount(int count)
    {
        _box_count = count;
        have_value.Text = _box_count.ToString();
    }

    //受取接続
    void startRecieveConnect(NwDataPresentList data, int index)
    {
        _receive_data = data;
        _receive_item_index = index;

        _cmd_present_recieve = NetworkManager.instance.getNwPresentRecieve();
        _cmd_present_recieve.setCallBack(
            successReceiveConnect,                      // 通信成功
            errorReceiveConnect);

        // The present id is sent as a long, and the reply is handled by successReceiveConnect or
        // errorReceiveConnect.
        _cmd_present_recieve.execCmd((long)data.id);
    }
    void successReceiveConnect()
    {
        //ポップアップ処理
        PopUpWindowManager.Instance.singleButtonPopup(
                                    string.Format(
                                        TextManager.getText("present_receive_info"),
                                        _receive_data.name),
                                true);
        PopUpWindowManager.Instance.setCallback(
            () =>
            {
                endReceiveResult();
            });

        // Scrolling stays disabled while the popup is open and is re-enabled in endReceiveResult
        // when the popup is dismissed.
        scroll_list.is_enabled = false;
    }

    void endReceiveResult()
    {

        scroll_list.is_enabled = true;
        // The row is removed only after the popup closes, using the index stored by
        // startRecieveConnect.
        removeItem();
    }

    void errorReceiveConnect(NetworkManager.NetworkError error)
    {

        // Only the INCONSISTENT error produces a popup here; other network errors get no handling
        // in this method.
        if (error == NetworkManager.NetworkError.INCONSISTENT)
        {
            scroll_list.is_enabled = false;

            NwPresentReceive.ErrorType type = _cmd_present_recieve.getError();
            // The message key is built from the error type name in lower case; for example,
            // OVER_STOCK_LIMIT looks up error_present_over_stock_limit.
            string body = TextManager.getText("error_present_" + type.ToString().ToLower());
            bool is_refresh = true;
             
            switch (type)
            {
                case NwPresentReceive.ErrorType.NONE:       // NONE
                    break;
                case NwPresentReceive.ErrorType.OVER_STOCK_LIMIT:      // 所持数上限
                    // When the stock limit is hit the list is kept as it is; for the other types
                    // the list is fetched again after the popup closes.
                    is_refresh = false;
                    break;
                case NwPresentReceive.ErrorType.OVER_TIME_LIMIT:    // 無効・期限切れ
                    break;
            }

            PopUpWindowManager.Instance.singleButtonPopup(body, true);
            PopUpWindowManager.Instance.setCallback(
                () =>
                {
                    if (is_refresh)
                    {
                        startListConnect();
                    }
                    scroll_list.is_enabled = true;
                });
        }
    }

    //一括接続
    void startAllRecieveConnect()
    {
        _cmd_present_all_recieve = NetworkManager.instance.getNwPresentRecieveAll();
        _cmd_present_all_recieve.setCallBack(
            successAllReceiveConnect,                      // 通信成功
            (NetworkManager.NetworkError error) =>
            {
            }
        );

        _cmd_present_all_recieve.execCmd();
    }
    void successAllReceiveConnect()
    {
        NwDataPresentRecieveAll[] list_data = _cmd_present_all_recieve.getData();
        // A null reply counts as zero received presents.
        int length = list_data == null ? 0 : list_data.Length;

        // The popup shows how many presents were received, and closing it fetches the list again
        // so the rows match the server.
        if (length > 0)
        {
            
            //ポップアップ処理
            PopUpWindowManager.Instance.singleButtonPopup(
                                        string.Format(
                                            TextManager.getText("present_all_receive_info"),
                                        list_data.Length),
                                    true);
            PopUpWindowManager.Instance.setCallback(
                () =>
                {
                    startListConnect();
                });
        }
        else
        {
            // Nothing was received, so an error message is shown and the list is left unchanged.
            PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText("error_present_all_receive"), true);
        }
    }

    public void removeItem()
    {
        scroll_list.removeItem(_receive_item_index);
        // For example, with 5 presents counted, a successful claim leaves 4.
        setBoxCount(_box_count - 1);
    }

    public void removeAllItem()
    {
        scroll_list.clearList();
        // Empties the rows and sets the count to 0 without making a server request.
        setBoxCount(0);
    }

    public void backPhase()
    {
        // Passed to the header in Start as the back button handler.
        SceneManager.instance.loadPrevSceneAsync();
    }

    /// <summary>
    /// Signature of the callback each PresentItemContainer calls when tapped: the present record
    /// and its current scroll index.
    /// </summary>
    public delegate void CallbackPresentBtn(NwDataPresentList data, int index);
}
