/*
 * Logs in with a password grant and stores the returned tokens in shared static NwConfig fields,
 * where other commands such as NwOAuthRefresh read them. execCmd falls back to the saved UserData
 * credentials when none are passed. makeData saves both tokens and an absolute expiry time. The
 * public is_transfer flag lets a caller keep an invalid_grant failure from raising the
 * login-failed assert, and it lasts for one request only.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// OAuthコマンド
/// </summary>
public class NwOAuth : NwCmdBase
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NwOAuth()
	{
	}
	
	/// <summary>
	/// NONE is the last enum member here, not the first, so a default ErrorType value is
	/// INVALID_CLIENT rather than NONE, which is why the field is set explicitly.
	/// </summary>
	ErrorType _error = ErrorType.NONE;

    //引き継ぎ
    public bool is_transfer;

    /// <summary>
    /// Execs the cmd.
    /// コマンドの実行
    /// </summary>
    public void execCmd(string userName = null, string password = null)
    {
        // Null or empty arguments are each replaced separately, so execCmd(null, "x") uses the
        // saved user name with the given password.
        if (string.IsNullOrEmpty(userName))
        {
            userName = UserData.userName;
        }

        if (string.IsNullOrEmpty(password))
        {
            password = UserData.password;
        }

        init();

        // Sends the standard OAuth 2.0 password grant fields, plus the client id and secret from
        // NwConfig.
        setStrParam("grant_type", "password");
        setUTF8Param("username", userName);
        setUTF8Param("password", password);

        setStrParam("client_id", NwConfig.CLIENT_ID);
		setStrParam("client_secret", NwConfig.CLIENT_SECRET);

        exec();
    }

	/// <summary>
	/// Creates the result.
	/// </summary>
	protected override void makeData()
	{
        NwConfig.refresh_token = _result["refresh_token"].ToString();
		NwConfig.access_token = _result["access_token"].ToString();
        // expires_in is a count of seconds turned into an absolute local time. For example, 3600
        // at 12:00:00 gives an expiry of 13:00:00.
        double t = double.Parse(_result["expires_in"].ToString());
        NwConfig.EXPIERD_TOKEN_TIME = System.DateTime.Now.AddSeconds(t);

        LHDebug.Log("expires_in:" + NwConfig.EXPIERD_TOKEN_TIME);

        // The flag is cleared on both success and failure, so a caller must set it again before
        // each transfer request.
        is_transfer = false;
	}

    protected override ParseError checkError(Hashtable result)
    {
        ParseError ret = ParseError.INCONSISTENT;
        string err = result["error"].ToString();

        switch (err)
        {
            case "invalid_client":
                _error = ErrorType.INVALID_CLIENT;
                break;

            case "unsupported_grant_type":
                _error = ErrorType.UNSUPPORTED_GRANT_TYPE;
                break;

            case "unauthorized_client":
                _error = ErrorType.UNAUTHORIZED_CLIENT;
                break;

            case "invalid_grant":
                // When is_transfer is false a bad grant is treated as a failed normal login and
                // reported through AssertManager. During a transfer the error is still recorded
                // but not asserted.
                if(is_transfer == false)
                    AssertManager.instance.setAssertType(AssertManager.AssertType.ERROR_LOGIN_FAILED);
               
                LHDebug.Log("Faild Invalid_grant");
                _error = ErrorType.INVALID_GRANT;
                break;

            default:
                ret = ParseError.PARSE_ERROR;
                break;
        }

        // Reset after every error path, including unrecognised codes that return PARSE_ERROR.
        is_transfer = false;
        return ret;
    }

    public ErrorType getError()
    {
        return _error;
    }

	public enum ErrorType
	{
		INVALID_CLIENT,
		INVALID_GRANT,
        UNSUPPORTED_GRANT_TYPE,
        UNAUTHORIZED_CLIENT,
        NONE
	};
}
