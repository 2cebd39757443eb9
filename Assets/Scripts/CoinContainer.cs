/*
 * One product row in the coin shop. setData shows the product title and price string and keeps the
 * product and the callback; touchMe hands that product back through the callback, so setData must
 * run before any touch.
 */
using UnityEngine;

public class CoinContainer : MonoBehaviour
{
    public delegate void CoinBtnDelegate(ProductData productData);

    public SpriteText txt_jc_value;
    public SpriteText txt_yen_value;

    private CoinBtnDelegate touchCallback;

    private ProductData productData;

    public void setData(ProductData productData, CoinBtnDelegate touchCallback)
    {
        this.touchCallback = touchCallback;
        this.productData = productData;

        txt_jc_value.Text = productData.title;
        txt_yen_value.Text = productData.priceString;
    }

    public void touchMe()
    {
        touchCallback(productData);
    }
}
