/*
 * Reads the per-item selling price from a sell result; sellingPrice must be present.
 */
using System.Collections;

//売却結果情報
public class NwSDataSellItem
{
    public int selling_price;	// 1個あたりの売却価格

    public NwSDataSellItem( Hashtable data )
    {
        this.selling_price = int.Parse( data["sellingPrice"].ToString() );
    }
}
