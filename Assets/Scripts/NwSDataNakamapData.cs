/*
 * Copies three string fields, encryptedExId, iv and name, from a response table. Each missing key
 * becomes NwConfig.PARAM_NONE_STR, so no field is null after construction.
 */
using System.Collections;


public class NwSDataNakamapData
{
    public string encryptedExId;
    public string iv;
    public string name;

    public NwSDataNakamapData(Hashtable result)
    {
        encryptedExId = (result.ContainsKey("encryptedExId")) ? result["encryptedExId"].ToString() : NwConfig.PARAM_NONE_STR;
        iv = (result.ContainsKey("iv")) ? result["iv"].ToString() : NwConfig.PARAM_NONE_STR;
        name = (result.ContainsKey("name")) ? result["name"].ToString() : NwConfig.PARAM_NONE_STR;
    }
}
