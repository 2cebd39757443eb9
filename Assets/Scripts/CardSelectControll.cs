/*
 * Footer bar for card selection lists, with a money label, a count shown against a fixed maximum
 * of 10, and fix and clear buttons. By default the buttons call the delegates passed to
 * setDelegate. setPackageSellMode and setPackageSendMode relabel the buttons and point the clear
 * button at pushBack, which goes to the previous scene. Send mode also hides the money value,
 * moves its title left and shows the storage stock count in it, which updateStorageStock refreshes
 * later.
 */
using UnityEngine;

public class CardSelectControll : MonoBehaviour
{

    public delegate void selectFix();

    public delegate void selectClear();

    private selectFix _fix_del;

    private selectClear _clr_del;

    public SpriteText money;

    public SpriteText count;

    public SpriteText money_title;

    public LHCommonButton btn_fix;

    public LHCommonButton btn_clr;

    /// <summary>
    /// Used only as the denominator in setCountText, so "3" is shown as "3/10"; nothing here
    /// enforces the limit.
    /// </summary>
    private int _cnt_max = 10;

    public bool FixBtnEnable
    {
        set { btn_fix.setActive(value); }
    }


    public void setDelegate(selectFix fdel, selectClear cdel)
    {
        _fix_del = fdel;
        _clr_del = cdel;
    }

    public void setMoneyText(string mny)
    {
        money.Text = mny;
    }

    public void setCountText(string cnt)
    {
        count.Text = (cnt + "/" + _cnt_max.ToString());
    }

    /// <summary>
    /// setDelegate must have been called before the fix or clear button is pushed.
    /// </summary>
    private void pushFix()
    {
        this._fix_del();
    }

    private void pushClear()
    {
        this._clr_del();
    }

    public void setPackageSellMode()
    {
        money_title.Text = TextManager.getText("Inventory_package_sell_money_title");
        btn_fix.setTextValue(TextManager.getText("inventory_button_buy"));
        btn_clr.setTextValue(TextManager.getText("Inventory_send_clr_btn_text"));

        btn_clr.gameObject.GetComponent<LHButton>().cb_push_method = string.Empty;
        btn_clr.gameObject.GetComponent<LHButton>().setPushDelegate(pushBack);
    }

    public void setPackageSendMode(int cnt)
    {
        btn_fix.changeType(LHCommonButton.ColorType.BLUE);
        btn_fix.setTextValue(TextManager.getText("Inventory_send_fix_btn_text"));
        btn_clr.setTextValue(TextManager.getText("Inventory_send_clr_btn_text"));

        btn_clr.gameObject.GetComponent<LHButton>().cb_push_method = string.Empty;
        btn_clr.gameObject.GetComponent<LHButton>().setPushDelegate(pushBack);

        // The localized title is a format string whose {0} receives the stock count;
        // updateStorageStock uses the same text.
        money_title.Text = string.Format(TextManager.getText("Inventory_package_send_money_title"), cnt);
        money.gameObject.SetActive(false);

        Vector3 v = money_title.transform.localPosition;
        // With the money value hidden, the title is moved to x -49 and turned white.
        v.x = -49.0f;
        money_title.transform.localPosition = v;

        money_title.SetColor(Color.white);
    }

    //ストレージストックの数を更新
    public void updateStorageStock(int cnt)
    {
        money_title.Text = string.Format(TextManager.getText("Inventory_package_send_money_title"), cnt);
    }


    private void pushBack(LHButton btn)
    {
        LHDebug.Log("push back");
        SceneManager.instance.loadPrevSceneAsync();
    }
}
