/*
 * Drives the title screen's login flow. Start waits for readiness, then sets music, background,
 * footer and version text, and enables the touch target once loading is released. A touch goes to
 * registration when no user name is stored. Otherwise it runs OAuth, then the configuration
 * request, then either the tutorial path or the top scene. Each step is started from the success
 * callback of the one before it.
 */
using UnityEngine;
using System.Collections;
using System;

public class LoginManager : MonoBehaviour
{
	private NwOAuth _cmd_oauth;
	private NwUserCreate _cmd_user_create;
	private NwDataUserCreate _user_create;

	public LHButton touch_screen_obj;
	public GameObject main_obj;
    public SpriteText version_text;

	public void Awake()
	{
	}

	// Use this for initialization
	public IEnumerator Start()
	{
		while(!GameController.is_ready){
			yield return 0;
		}
		
		SoundManager.instance.stopBgm();
		SoundManager.instance.playBgm( SoundManager.BgmType.Common );

		BackGroundManager.instance.change( BackGroundManager.BgType.LOGIN, default(Color));
		FooterManager.instance.hide();

        version_text.Text = TextManager.getText("common_version_text") + GlobalConfig.CLIENT_VERSION;

		LoadEffectManager.instance.absoluteRelease( ()=>{
			touch_screen_obj.setActive(true);
		});
	}


	//--- Delegate from LHButton ---
	void cbTouchScreen(){

		//--- Register Player ---
		if(String.IsNullOrEmpty(UserData.userName)){
			// With no stored user name, the Register scene is loaded behind the loading effect
			// instead of logging in.
			LoadEffectManager.instance.create( ()=>{
				SceneManager.instance.loadAsync("Register");
			});
		}
		else{
			getOauth();
		}
	}

	void getOauth(){
		_cmd_oauth = NetworkManager.instance.getNwOAuth();
		_cmd_oauth.setCallBack(
			new CmdSuccessCallBack( _getConfiguration ),
			_oauthFailed
		);
		_cmd_oauth.execCmd(null, null);
	}

	void _getConfiguration(){
		PushNotificationManager.save();
		NwConfiguration cmd=NetworkManager.instance.getNwConfiguration();
		cmd.setCallBack( new CmdSuccessCallBack(_finishConfiguration),
		                new CmdFailedCallBack((err)=>{}));
		cmd.execCmd();
	}

	void _finishConfiguration(){
		// When the tutorial has not ended, user data is fetched to store the nickname before
		// starting the tutorial scene with TutorialType.END.
		if( !TutorialManager.isEnd() ){
			_jumpTutorial();
		}
		else{
			SceneManager.instance.startTopConnect( "MyPage", true );
		}
	}
	
	void _jumpTutorial(){
		NwUserData cmd=NetworkManager.instance.getNwUserData();
		cmd.setCallBack(new CmdSuccessCallBack( ()=>{
			UserData.nickname = cmd.getData().nickname;
			TutorialManager.instance.StartScene(TutorialType.END);
		}), new CmdFailedCallBack((err)=>{
			// On failure the request is retried at once, with no limit or delay.
			_jumpTutorial();
		}));
		cmd.execCmd(-1);
	}

	void _oauthFailed(NetworkManager.NetworkError error){
	}
}
