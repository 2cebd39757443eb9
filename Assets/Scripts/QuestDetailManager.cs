/*
 * Drives one reusable popup window. Each set method stores the close callback, picks a DetailData
 * layout from detail_datas by DetailType, sizes the window, fills the texts and sprite, and plays
 * the open animation. cb_pushDelete plays the close animation, runs the stored callback, clears
 * the texts and hides the object. _cur_detail and _delegate are shared, so opening a new window
 * replaces the previous layout and callback.
 */
using UnityEngine;
using System.Collections;

public class QuestDetailManager : MonoBehaviour {

	/// <summary>
	/// Values are used as indexes into detail_datas, so that array must hold at least four entries
	/// in this order.
	/// </summary>
	public enum DetailType {
		CENTER	= 0,		// 中央ウィンドウ
		GET_ITEM,			// アイテムゲット演出ウィンドウ
		GET_WEAPON,			// 武器・進化素材ゲット演出ウィンドウ
		LEVELUP,			// レベルアップ演出ウィンドウ
	}

	// 演出の詳細データ
	[System.Serializable]
	public class DetailData {
		public DetailType type;
		public Vector2 title_text_pos;
		public Vector2 sub_text_pos;
		public Vector2 sprite_size;
		public Vector2 window_size;
	}

	public delegate void QuestDetailDelegate();

	/// <summary>
	/// Run once the close animation ends; each set method overwrites it.
	/// </summary>
	private QuestDetailDelegate _delegate;

	public Animation anim;
	public LHSpriteManager window;
	public LHSimpleSprite sprite;
	public SpriteText title_text;
	public SpriteText sub_text;

	public DetailData[] detail_datas;

	public Texture2D money_texture;
	public Texture2D bp_recovery_texture;
	public Texture2D stamina_recovery_texture;
	public Texture2D weapon_load_tex;
	public Texture2D supplies_load_tex;
	public Texture2D material_load_tex;

	public LHButton delete_button;

	private DetailData _cur_detail;

	public void setCenterWindow( string titleMessage, QuestDetailDelegate del ) {
		_delegate = del;
		// The center window does not set the sub text or sprite. Whatever is shown stays, and the
		// sub text is empty if a previous window was closed through _reset.
		_cur_detail = detail_datas[(int)DetailType.CENTER];

		window.SetSlicedSize(_cur_detail.window_size.x, _cur_detail.window_size.y);
		_setTitleText( titleMessage );

		StartCoroutine( _openWindow() );
	}

	// アイテムゲット演出ウィンドウ
	public void setGetItemWindow( NwSDataQuestTreasure treasure, QuestDetailDelegate del ) {
		_delegate = del;
		// Starts with the GET_ITEM layout, and only weapons switch to GET_WEAPON below. Item kinds
		// not listed get an empty title and sub text and keep the current sprite.
		_cur_detail = detail_datas[(int)DetailType.GET_ITEM];

		string title = string.Empty;
		string sub = string.Empty;

		switch( treasure.item.kind ) {
		case NwItemConfig.ItemKind.WEAPON:
			_cur_detail = detail_datas[(int)DetailType.GET_WEAPON];
			title = string.Format(TextManager.getText("quest_get_weapon_title"), treasure.item.name);
			sub = TextManager.getText("quest_get_weapon_sub_title");
			// A placeholder texture is shown at the layout size first; loadTexture later calls
			// _setSprite with the real texture.
			sprite.SetTexture(weapon_load_tex, _cur_detail.sprite_size.x, _cur_detail.sprite_size.y);
			AssetBundleManager.instance.loadTexture(
				AssetType.WEAPON,
				treasure.item.id,
				treasure.item.image_version,
				base.gameObject,
				_setSprite
			);
			break;
		case NwItemConfig.ItemKind.SUPPLY:
			title = string.Format(TextManager.getText("quest_get_item_title"), treasure.item.name, treasure.item.count);
			sub = string.Format(TextManager.getText("quest_get_item_sub"), treasure.before, treasure.after);
			sprite.SetTexture(supplies_load_tex, _cur_detail.sprite_size.x, _cur_detail.sprite_size.y);
			AssetBundleManager.instance.loadTexture(
				AssetType.ITEM_ICON_2,
				treasure.item.id,
				treasure.item.image_version,
				base.gameObject,
				_setSprite
			);
			break;
		case NwItemConfig.ItemKind.EVOLUTION:
			title = string.Format(TextManager.getText("quest_get_item_title"), treasure.item.name, treasure.item.count);
			sub = string.Format(TextManager.getText("quest_get_item_sub"), treasure.before, treasure.after);
			sprite.SetTexture(material_load_tex, _cur_detail.sprite_size.x, _cur_detail.sprite_size.y);
			AssetBundleManager.instance.loadTexture(
				AssetType.EVO_METIRIAL_ICON,
				treasure.item.id,
				treasure.item.image_version,
				base.gameObject,
				_setSprite
			);
			break;
		}

		// The window is sized after the switch because the weapon case changes _cur_detail.
		window.SetSlicedSize(_cur_detail.window_size.x, _cur_detail.window_size.y);
		_setTitleText(title);
		_setSubText(sub);

		StartCoroutine( _openWindow() );
	}

	// 進化素材を獲得した時のウインドウ
	public void setGetMaterialWindow( NwSDataStampMaterial material, int num, QuestDetailDelegate del ) {
		_delegate = del;
		_cur_detail = detail_datas[(int)DetailType.GET_ITEM];
		window.SetSlicedSize(_cur_detail.window_size.x, _cur_detail.window_size.y);
		
		string title
			= string.Format(TextManager.getText("quest_material_title"), material.name);
		string sub
			= string.Format(TextManager.getText("quest_material_sub"), num );
		
		
		sprite.SetTexture(material_load_tex, _cur_detail.sprite_size.x, _cur_detail.sprite_size.y);
		AssetBundleManager.instance.loadTexture(
			AssetType.EVO_METIRIAL_ICON,
			material.id,
			material.image_version,
			base.gameObject,
			_setSprite
			);
		
		_setTitleText(title);
		_setSubText(sub);
		
		StartCoroutine( _openWindow() );
		
	}
	

	// スタミナ回復ウィンドウ
	public void setStaminaRecoveryWindow( string titleMessage, string subMessage, QuestDetailDelegate del ) {
		_delegate = del;
		_cur_detail = detail_datas[(int)DetailType.GET_ITEM];

		window.SetSlicedSize(_cur_detail.window_size.x, _cur_detail.window_size.y);
		_setTitleText( titleMessage );
		_setSubText( subMessage );
		_setSprite(stamina_recovery_texture);

		StartCoroutine( _openWindow() );
	}
	
	// BP回復ウィンドウ
	public void setBpRecoveryWindow( string titleMessage, string subMessage, QuestDetailDelegate del ) {
		_delegate = del;
		_cur_detail = detail_datas[(int)DetailType.GET_ITEM];

		window.SetSlicedSize(_cur_detail.window_size.x, _cur_detail.window_size.y);
		_setTitleText( titleMessage );
		_setSubText( subMessage );
		_setSprite(bp_recovery_texture);

		StartCoroutine( _openWindow() );
	}

	// マネー獲得ウィンドウ
	public void setMoneyWindow( string titleMessage, string subMessage, QuestDetailDelegate del ) {
		_delegate = del;
		_cur_detail = detail_datas[(int)DetailType.GET_ITEM];

		window.SetSlicedSize(_cur_detail.window_size.x, _cur_detail.window_size.y);
		_setTitleText( titleMessage );
		_setSubText( subMessage );
		_setSprite(money_texture);

		StartCoroutine( _openWindow() );
	}

	// レベルアップウィンドウ(最大レベルを超えた場合)
	public void setLevelupWindow( string titleMessage, string subMessage, QuestDetailDelegate del ) {
		_delegate = del;
		_cur_detail = detail_datas[(int)DetailType.LEVELUP];

		window.SetSlicedSize(_cur_detail.window_size.x, _cur_detail.window_size.y);
		_setTitleText( titleMessage );
		_setSubText( subMessage );

		StartCoroutine( _openWindow() );
	}

	// タイトルテキスト設定
	private void _setTitleText( string message ) {
		// Every set method calls this before starting _openWindow. Activating the object here lets
		// that coroutine start, since Unity cannot start a coroutine on an inactive object.
		this.gameObject.SetActive(true);

		title_text.Text = message;
		title_text.transform.localPosition = new Vector3(_cur_detail.title_text_pos.x, _cur_detail.title_text_pos.y ,-1);
	}

	// サブテキスト設定
	private void _setSubText( string message ) {
		sub_text.Text = message;
		sub_text.transform.localPosition = new Vector3(_cur_detail.sub_text_pos.x, _cur_detail.sub_text_pos.y ,-1);
	}

	// スプライト表示
	private void _setSprite( Texture2D tex ){
		// Uses the layout that is current when the call arrives. A texture that loads after
		// another window has been opened is therefore sized for that newer layout.
		sprite.SetTexture(tex, _cur_detail.sprite_size.x, _cur_detail.sprite_size.y);
	}

	// ウィンドウオープンアニメ終了待ち
	private IEnumerator _openWindow() {
		// The close button stays disabled until the open animation has finished, so the window
		// cannot start closing halfway through opening.
		delete_button.setActive(false);
		
		anim.Play("OpenWindow");
		while(anim.isPlaying)
			yield return 0;

		delete_button.setActive(true);
	}

	protected void cb_pushDelete() {
		// Disabling the button first stops a second press from starting another close.
		delete_button.setActive(false);

		StartCoroutine( _closeWindow() );
	}

	private IEnumerator _closeWindow() {
		anim.Play("CloseWindow");
		while(anim.isPlaying)
			yield return 0;

		// The callback runs before the texts are cleared and the object is hidden. If the callback
		// opens this window again at once, the next two steps clear that window's texts and hide
		// it.
		if( _delegate != null ) {
			_delegate();
		}
		_reset();
		this.gameObject.SetActive(false);

	}

	// テキストをリセット
	private void _reset() {
		title_text.Text = string.Empty;
		sub_text.Text = string.Empty;
	}

}
