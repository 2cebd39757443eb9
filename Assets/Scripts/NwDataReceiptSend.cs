/*
 * Holds the coin count from a receipt send response, or NwConfig.PARAM_NONE_INT when addedCoin is
 * absent.
 */
using UnityEngine;
using System.Collections;

public class NwDataReceiptSend
{
    public int added_coin;

    public NwDataReceiptSend(Hashtable result)
    {
        added_coin = (result.ContainsKey("addedCoin")) ? int.Parse(result["addedCoin"].ToString()) : NwConfig.PARAM_NONE_INT;
    }
}
