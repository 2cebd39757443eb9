/*
 * Coin shop screen. Start registers OnPurchased with Purchase before waiting for GameController,
 * then builds one CoinContainer per product, shows the coin balance and header, and queries the
 * store inventory. Tapping a product stores it, creates an indicator, re-initializes
 * PaymentManager and queries the inventory again; the purchase starts only when that query calls
 * back. OnPurchased refreshes the balance, looks up the bought product for a result popup, and
 * closing the popup destroys it and calls startTopConnect with "Coin".
 */
using System.Collections;
using UnityEngine;

public class CoinBoard : SceneBoardBase
{
    public Color bg_color;
    public LHScrollList scroll_list;
    [SerializeField]
    private CoinContainer coin_container;
    public SpriteText txt_jc;
    public SpriteText txt_exception;

    public TitleHeaderManager header;

    private ProductData curProductData;

    private IEnumerator Start()
    {
        LHDebug.Log("coin board - start! ");
        // Registering before the wait means a purchase callback that arrives during startup still
        // reaches this board.
        Purchase.Instance.setPurchaseCallBack(OnPurchased);
        while (!GameController.is_ready)
        {
            LHDebug.Log("GameControllerの初期化中...");
            yield return 0;
        }
        createList();
        FooterManager.instance.show();
        BackGroundManager.instance.change(bg_type: BackGroundManager.BgType.DEFAULT, b: bg_color, force: true);
        header.setHeader(
            title: TextManager.getText("shop_button_coin_buy"),
            backPushCallback: backPhase);
        txt_exception.Text = TextManager.getText("coin_text_example");
        LoadEffectManager.instance.release(null);
        PaymentManager.Instance.queryInventory(null);
    }

    private void createList()
    {
        LHDebug.Log("CoinBoard::createList");
        // With no product data the list is left as it is and the coin balance text is not set.
        if (null == ProductDataManager.ProductDatas)
        {
            return;
        }

        var datas = ProductDataManager.ProductDatas.ToArray();

        txt_jc.Text = PaymentManager.Instance.cur_coin.ToString();

        scroll_list.clearList();
        for (int i = 0, m = datas.Length; i < m; i++)
        {
            CoinContainer obj = Instantiate(coin_container) as CoinContainer;
            obj.setData(productData: datas[i], touchCallback: showConfirmWindow);
            scroll_list.addItem(obj.GetComponent<LHScrollItem>());
        }
    }

    private void OnPurchased(string productId)
    {
        LHDebug.Log("CoinBoard::OnPurchased!!!!!!!!!!!!!!!!!!!! -> " + productId);
        txt_jc.Text = PaymentManager.Instance.cur_coin.ToString();

        string title = string.Empty;
        string price = string.Empty;

        // If no product matches productId, the title and price stay empty and the popup is shown
        // with blank fields.
        var datas = ProductDataManager.ProductDatas.ToArray();
        foreach (ProductData data in datas)
        {
            LHDebug.Log(string.Format("data.price = {0}\ndata.num = {1}\n\n", data.price, data.num));
            if (productId.Equals(data.productId))
            {
                title = data.title;
                price = data.price.ToString();
                break;
            }
        }

        LHDebug.Log(string.Format("cur_coin = {0}\nadded_coin = {1}\n\n", PaymentManager.Instance.cur_coin, PaymentManager.Instance.added_coin));

        // The result text is a format string that takes the product title as {0} and its price as
        // {1}.
        string message = string.Format(TextManager.getText("shop_buy_coin_result"), title, price);

        PopUpWindowManager.Instance.singleButtonPopup(message);
        PopUpWindowManager.Instance.setCallback(closeConfirmWindow);
    }

    public void showConfirmWindow(ProductData productData)
    {
        LHDebug.Log("CoinBoard::showConfirmWindow");
        // curProductData is read later inside the inventory callback, so a second tap before that
        // callback fires changes which product is bought.
        curProductData = productData;
        startPurchase();
    }

    private void startPurchase()
    {
        LHDebug.Log("CoinBoard::startPurchase");
        IndicatorManager.instance.create();
        PaymentManager.Instance.reInitialize();
        PaymentManager.Instance.queryInventory(() =>
        {
            PaymentManager.Instance.purchase(curProductData, curProductData.productId);
        });
    }

    private void closeConfirmWindow()
    {
        LHDebug.Log("CoinBoard::closeConfirmWindow");
        scroll_list.is_enabled = true;
        PopUpWindowManager.Instance.windowDestroy(null);
        SceneManager.instance.startTopConnect("Coin", true, null, null, -1, false);
    }

    private void backPhase()
    {
        LHDebug.Log("CoinBoard::backPhase");
        SceneManager.instance.loadPrevSceneAsync();
    }
}
