/*
 * Shows the helping friend's window. setData fills the texts and loads the friend's avatar
 * texture. When the texture arrives, _playAnim places and scales the sprite, plays the friend's
 * entry animation, lays out the weapon cards, then opens the window and enables the buttons.
 * Greeting and favorite success rewrite the texts and replay the open animation. Continue closes
 * the window, calls the stored delegate and frees the cards and avatar textures.
 */
using UnityEngine;
using System.Collections;

public class QuestFriendWindowManager : MonoBehaviour {

	public delegate void QuestAnimDelegate();

	public    MyPageCardManager       card_manager;

	public    LHSimpleSprite          friend_sprite;
	public    float                   avatar_scale;

	public    Animation               window_anim;

	public    LHButton                continue_button;
	public    LHButton                favorite_button;
	public    LHButton                greeting_button;
	public    SpriteText              award_text;
	public    SpriteText              name_text;
	public    SpriteText              main_text;
	public    SpriteText              description_text;
	public    SpriteText              sub_text;

	private QuestAnimDelegate _delegate;
	private NwDataUserData    _user_data;
	/// <summary>
	/// Assigned in _playAnim once the avatar texture has loaded; _closeWindow plays it and waits on
	/// it.
	/// </summary>
	private Animation         _friend_anim;
	private NwGreetAction     _cmd_greet_action;

	public void setData( 
		NwDataUserData data,
		QuestAnimDelegate del
	){
		_user_data = data;
		_delegate = del;

		award_text.Text = _user_data.award;
		name_text.Text  = _user_data.nickname;
		main_text.Text  = TextManager.getText("quest_friend_help");
		description_text.Text = _user_data.detail.message;
		sub_text.Text   = string.Empty;

		AssetBundleManager.instance.loadTexture( 
			AssetType.AVATOR,
			_user_data.job.avatar.id,
			_user_data.job.avatar.job_avatar_image_version,
			this.gameObject,
			( Texture2D tex ) => {
				StartCoroutine( _playAnim( tex ) );
				return;
			}
		);
	}

	protected void cb_pushGreeting() {
		// 文字列入力画面を開く

		TextFieldManager.Instance.showGreetingWindow(TextManager.getText("greet_title"), _user_data.id, cb_greetSuccess);
	}

	// greet api 成功時
	private void cb_greetSuccess(string txt) {

		// The txt argument is not read; the result comes from the greet action's stored data.
		_cmd_greet_action = NetworkManager.instance.getNwGreetAction();
		var greet_data = _cmd_greet_action.getData();
		
		// The first gacha value is added_gacha_point minus got_gacha_point, and the second is
		// added_gacha_point. For example, 30 and 20 give 10 and 30.
		main_text.Text = TextManager.getText("quest_friend_greeting");
		// 超ガチャポイント獲得数、超ガチャポイント獲得総数
		sub_text.Text = string.Format(TextManager.getText("quest_friend_gacha"),
		                              greet_data.added_gacha_point - greet_data.got_gacha_point,
		                              greet_data.added_gacha_point);
		description_text.Text = string.Empty;
		greeting_button.setActive( false );
		window_anim.Play("OpenWindow");
	}


	protected void cb_pushFavorite(){
		var cmd_favorites_regist = 
		NetworkManager.instance.getNwFavoritesRegist();

		cmd_favorites_regist.setCallBack(
			cb_favoriteRegistSuccess, 
			cb_favoriteRegistFailed
		);

		cmd_favorites_regist.execCmd( _user_data.id );
	}


	private void cb_favoriteRegistSuccess() {
		main_text.Text = TextManager.getText("quest_friend_favorite");
		description_text.Text = _user_data.detail.message;
		sub_text.Text   = string.Empty;
		favorite_button.setActive( false );
		window_anim.Play("OpenWindow");
	}

	private void cb_favoriteRegistFailed( NetworkManager.NetworkError error ) {
		// Only INCONSISTENT errors of kind ALREADY_REGISTER or OVER_LIMIT get a popup and a
		// disabled favorite button; any other failure raises a network assert.
		if( error == NetworkManager.NetworkError.INCONSISTENT ) {
			NwFavoritesRegist.ErrorType type 
				= NetworkManager.instance.getNwFavoritesRegist().getError();

			string t_key = null;

			switch( type ) {
			case NwFavoritesRegist.ErrorType.ALREADY_REGISTER:
				t_key = "warning_favorite_already";
				break;
			case NwFavoritesRegist.ErrorType.OVER_LIMIT:
				t_key = "warning_favorite_limit";
				break;
			}
			if( string.IsNullOrEmpty( t_key ) == false ) {
				PopUpWindowManager.Instance.singleButtonPopup(
					TextManager.getText( t_key ),
					true
				);

				// お気に入りボタンは、 押せなくしておく
				favorite_button.setActive( false );

				return;
			}
		}

		AssertManager.instance.setAssertType(
			AssertManager.AssertType.NETWORK
		);

		return;

	}


	protected void cb_pushContinue() {
		StartCoroutine( _closeWindow() );
	}

	// ウィンドウを閉じる
	private IEnumerator _closeWindow()
	{
		continue_button.setActive(false);
		favorite_button.setActive(false);
		greeting_button.setActive(false);

		// Both out animations start together. The delegate runs once the window animation ends,
		// before the friend animation is waited on.
		_friend_anim.Play("FriendOutAnim");
		window_anim.Play("CloseWindow");

		while( window_anim.isPlaying ) { yield return 0; }	// wait

		// With no delegate the coroutine stops after the assert, before the cards, the avatar
		// textures and the object are cleaned up.
		if( _delegate == null ) {
			AssertManager.instance.setAssertType( AssertManager.AssertType.NETWORK );
			yield break;
		} else {
			_delegate();
		}

		while( _friend_anim.isPlaying ) { yield return 0; }	// wait

		card_manager.removeCards();
		AssetBundleManager.instance.clear( AssetType.AVATOR);

		gameObject.SetActive(false);
	}

	// 味方アニメ設定
	private IEnumerator _playAnim( Texture2D tex )
	{
		// Without animation data the sprite keeps its current position.
		if( _user_data.job.avatar.animation != null ) {
			// The offset is the gap between the texture's center and the animation's center point,
			// scaled. A 200 by 300 texture with center 80, 100 and avatar_scale 0.5 gives (100 -
			// 80, 100 - 150) times 0.5, which is (10, -25).
			friend_sprite.transform.localPosition = 
				new Vector3(
					( tex.width * 0.5f ) 
					- _user_data.job.avatar.animation.center_x,
					_user_data.job.avatar.animation.center_y
					- ( tex.height * 0.5f )
				)
				* avatar_scale;
		}
		friend_sprite.SetTexture( tex, tex.width * avatar_scale, tex.height * avatar_scale );

		_friend_anim = friend_sprite.gameObject.GetComponent<Animation>();
		_friend_anim.Play("FriendInAnim");
		card_manager.setCards(_user_data.default_user_equipment_deck.weapons);

		while( _friend_anim.isPlaying ) { yield return 0; }	// wait

		window_anim.Play("OpenWindow");
		// The buttons are enabled only after the entry animation has finished.
		continue_button.setActive(true);
		favorite_button.setActive(true);
		greeting_button.setActive(true);
	}
}
