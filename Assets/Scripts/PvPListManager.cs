/*
 * Builds the PvP opponent list from data the network manager already holds. PvPListManager waits
 * for the game to be ready and sets up music, background and header. It then creates one
 * PvPListItem per opponent and lights the battle cost stars. Each item shows the opponent's name,
 * level and three ranks and loads the avatar. Starting a battle stores the opponent id in the
 * static enemy config before switching to the PvP top scene, and the detail handler opens the
 * status scene for that id.
 */
using UnityEngine;
using System.Collections;

public class PvPListItem : MonoBehaviour
{
    public LHSimpleSprite sprite;
    public LHText txt_name;
    public LHText txt_level;

    public LHText txt_pvp_rank;
    public LHText txt_deck_rank;
    public LHText txt_spd_rank;
    public LHText txt_pvp_rank_value;
    public LHText txt_deck_rank_value;
    public LHText txt_spd_rank_value;

    NwDataPvPListData _data;

    public void setData(NwDataPvPListData data)
    {
        _data = data;

        txt_name.Text = data.name.ToString();
        txt_level.Text = string.Format(TextManager.getText("pvp_list_level"), data.level);
        txt_pvp_rank.Text = string.Format(TextManager.getText("pvp_list_pvp_rank"));
        txt_deck_rank.Text = string.Format(TextManager.getText("pvp_list_deck_rank"));
        txt_spd_rank.Text = string.Format(TextManager.getText("pvp_list_spead_rank"));
        txt_pvp_rank_value.Text = data.pvp_rank.ToString();
        txt_deck_rank_value.Text = data.deck_rank.ToString();
        txt_spd_rank_value.Text = data.speed_rank.ToString();

        AssetBundleManager.instance.loadTexture(AssetType.TEXTURE_AVATAR_S, _data.avater_id, _data.image_version
                                                            , gameObject, new CallbackLoadAssetBundle(setTexture));
    }

    void pushBattle()
    {
        // The static config is set before the scene switch, marking the fight as started from this
        // list rather than from a web view.
        NwEnemyConfig.cur_pvp_id = _data.id;
        NwEnemyConfig.from_webview = false;
        NwEnemyConfig.from_status = null;
        SceneManager.instance.startTopConnect("PvPTop");
    }

    void setTexture(Texture2D tex)
    {
        sprite.SetTexture(tex, sprite.width, sprite.height);
    }

    protected void cb_pushDetail()
    {
        // Opens the status scene with the opponent's id as the last argument.
        SceneManager.instance.startTopConnect("Status", true, null, null, _data.id);
    }
}

public class PvPListManager : MonoBehaviour
{
    public Color bg_color;
    public TitleHeaderManager header;
    public LHScrollList scroll_list;
    public PvPListItem list_item;
    public GameObject[] btl_cost_star;

    IEnumerator Start()
    {
        while (!GameController.is_ready)
        {
            yield return 0;
        }

        SoundManager.instance.playBgm(SoundManager.BgmType.BGM_01, true, -1f);
        BackGroundManager.instance.change(BackGroundManager.BgType.PLAIN, bg_color);
        header.setHeader(TextManager.getText("pvp_list_title"), pushBack);
        FooterManager.instance.show();
        _init();
    }

    void _init()
    {
        createList();
        _setCostStar();
        LoadEffectManager.instance.release();
    }

    void createList()
    {
        // Reads the list already fetched by the network command without making a request; null
        // data leaves the list empty.
        NwDataPvPListData[] data = NetworkManager.instance.getNwPvPList().getData();
        if (data == null)
        {
            return;
        }
        PvPListItem item;

        for (int i = 0, data_length = data.Length; i < data_length; i++)
        {
            item = Instantiate(list_item) as PvPListItem;
            item.setData(data[i]);
            scroll_list.addItem(item.GetComponent<LHScrollItem>());
        }
    }

    void _setCostStar()
    {
        NwDataPvPViewer viewer = NetworkManager.instance.getNwPvPList().getViewer();
        for (int i = 0; i < btl_cost_star.Length; i++)
        {
            // Shows the first battle_cost stars; for example, battle_cost 3 with five star objects
            // lights indices 0 to 2 and hides 3 and 4.
            btl_cost_star[i].SetActive(i < viewer.battle_cost);
        }
    }

    void pushBack()
    {
        SceneManager.instance.startTopConnect("MyPage");
    }

    void pushReload()
    {
        // Reload restarts this same scene through the top connect flow.
        SceneManager.instance.startTopConnect("PvPList");
    }
}
