/*
 * Wraps a login bonus response into two optional NwSDataLoginData parts, main and event, built
 * from the tables under those keys.
 */
using UnityEngine;
using System.Collections;

public class NwDataLoginBonusReceive
{
    public NwSDataLoginData main_data;
    public NwSDataLoginData event_data;

    public NwDataLoginBonusReceive(Hashtable result)
    {
        // When a key is missing the field is null, so callers must check main_data and event_data
        // for null before use.
        if (result.ContainsKey("main")) {
            main_data = new NwSDataLoginData(result["main"] as Hashtable);
        } else {
            main_data = null;
        }

        if (result.ContainsKey("event")) {
            event_data = new NwSDataLoginData(result["event"] as Hashtable);
        } else {
            event_data = null;
        }
    }
}
