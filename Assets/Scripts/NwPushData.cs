//-----------------------------------
// プッシュ通知登録
//-----------------------------------
public class NwPushRegist : NwCmdBase
{
	/// <summary>
	/// The android URL segment is set before the token goes in as registrationId.
	/// </summary>
	public void execCmd( string token )
	{
		init ();

		setUrlParam( "android" );

		setStrParam( "registrationId", token );

		// 実行
		exec();
	}

	/// <summary>
	/// Nothing is kept from the response, and the class has no result getter.
	/// </summary>
	protected override void makeData()
	{
	}

}



//-----------------------------------
// プッシュ通知設定
//-----------------------------------
public class NwPushSettings : NwCmdBase
{
	/// <summary>
	/// Sends the on/off choice as the boolean send parameter under the android URL segment.
	/// </summary>
	public void execCmd( bool isSend )
	{
		init ();

		setUrlParam( "android" );

		// パラメータ設定
		setBoolParam( "send", isSend );

		// 実行
		exec();
	}

	protected override void makeData()
	{
	}

}
