/*
 * Renews the access token with the refresh_token grant, using the token stored in NwConfig by
 * NwOAuth. makeData replaces NwConfig.access_token and recalculates the absolute expiry time. The
 * refresh token itself is not replaced.
 */
using UnityEngine;
using System.Collections;


/// <summary>
/// OAuthリフレッシュコマンド
/// </summary>
public class NwOAuthRefresh : NwCmdBase
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NwOAuthRefresh()
    {
    }

    /// <summary>
    /// コマンドの実行
    /// </summary>
    public void execCmd()
    {
        init();

		setStrParam("grant_type", "refresh_token");
        // This reads the static NwConfig.refresh_token, so a successful NwOAuth login must have
        // set it before this command runs.
        setStrParam("refresh_token", NwConfig.refresh_token);

		setStrParam("client_id", NwConfig.CLIENT_ID);
		setStrParam("client_secret", NwConfig.CLIENT_SECRET);
		
		exec();
    }

    /// <summary>
    /// 結果の作成
    /// </summary>
    protected override void makeData()
    {
        NwConfig.access_token = _result["access_token"].ToString();
        double t = double.Parse(_result["expires_in"].ToString());
        // The expiry is now plus expires_in seconds. A value of 1800 puts it 30 minutes ahead.
        NwConfig.EXPIERD_TOKEN_TIME = System.DateTime.Now.AddSeconds(t);
    }

    protected override ParseError checkError(Hashtable result)
    {
        // Only invalid_grant maps to OAUTH_REFRESH_FAILED. Every other error string returns
        // NO_ERROR.
        ParseError ret = ParseError.NO_ERROR;
        string err = result["error"].ToString();
        
        if (err.CompareTo("invalid_grant") == 0) {
            ret = ParseError.OAUTH_REFRESH_FAILED;
        }
        return ret;
    }
}
