/*
 * Lets the player toggle sound and local push notifications, set BGM and SE volume with sliders,
 * and copy their transfer ID and password. _snd_active mirrors SoundManager's enabled flag and
 * decides both the button colors and whether the sliders are live. Slider values reach
 * SoundManager only on mouse release and only when they changed. The push toggle changes only
 * after the server command succeeds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OptionManager : MonoBehaviour
{
	public Color bg_color;

	public GameObject btn_snd_on;
	public GameObject btn_snd_off;
	public GameObject btn_local_push_on;
	public GameObject btn_local_push_off;

	public LHText transfer_id;
	public LHText transfer_pwd;

	public UISlider bgm_slider;
	public UISlider se_slider;
	public SpriteText bgm_text;
	public SpriteText se_text;
	
	public TitleHeaderManager header;

	/// <summary>
	/// Index 0 is used for the active state and 1 for the inactive state, so at least two entries
	/// are needed.
	/// </summary>
	public Color[] snd_onoff_text_color;
	public Color snd_disable_slider_color;

	public Color[] snd_onoff_colors;

	/// <summary>
	/// Copied from SoundManager in setButton; Update applies slider values only while this is true.
	/// </summary>
	private bool _snd_active;

	/// <summary>
	/// Last applied volumes, compared in Update so SoundManager is written only when a slider has
	/// moved.
	/// </summary>
	private float _bgm_value;
	private float _se_value;

	// 初期化
	private IEnumerator Start()
	{
		while(! GameController.is_ready) yield return 0;
		SoundManager.instance.playBgm(SoundManager.BgmType.TRADITIONAL_SONG, true, 0.5f);
		setButton();
		this._setLocalPushBtn();
		this.transfer_id.setTextValue(UserData.userName);
		this.transfer_pwd.setTextValue(UserData.password);
		FooterManager.instance.show();
		BackGroundManager.instance.change(BackGroundManager.BgType.FREQUENCY_1, this.bg_color, true);
		this.header.setHeader(TextManager.getText("option_title"),this.cbPushBack,false,"0");
		LoadEffectManager.instance.release();
	}
	
	private void Update()
	{
		// Volumes are applied on mouse button release, not while the slider is dragged.
		if(Input.GetMouseButtonUp(0) && this._snd_active == true)//音鳴らす
		{
			float temp_bgm = this.bgm_slider.Value;
			
			if(this._bgm_value != temp_bgm)
				SoundManager.instance.bgm_volume = this._bgm_value = temp_bgm;
			
			float temp_se = this.se_slider.Value;
			
			if(this._se_value != temp_se)
				SoundManager.instance.se_volume = this._se_value = temp_se;
		}
	}
	
	private void setButton()
	{
		this._snd_active = SoundManager.instance.is_sound_enabled;

		// The selected button turns blue with color 0, and the other turns light yellow with color
		// 1.
		if(this._snd_active == true)
		{
			btn_snd_on.GetComponent<LHCommonButton>().changeType(LHCommonButton.ColorType.BLUE);
			btn_snd_on.GetComponent<LHText>().setTextColor(snd_onoff_colors[0]);

			btn_snd_off.GetComponent<LHCommonButton>().changeType(LHCommonButton.ColorType.YELLOW_LIGHT);
			btn_snd_off.GetComponent<LHText>().setTextColor(snd_onoff_colors[1]);
		}
		else
		{
			btn_snd_on.GetComponent<LHCommonButton>().changeType(LHCommonButton.ColorType.YELLOW_LIGHT);
			btn_snd_on.GetComponent<LHText>().setTextColor(snd_onoff_colors[1]);

			btn_snd_off.GetComponent<LHCommonButton>().changeType(LHCommonButton.ColorType.BLUE);
			btn_snd_off.GetComponent<LHText>().setTextColor(snd_onoff_colors[0]);
		}

		// Called on every toggle so the sliders follow the new sound state.
		setSlider();
	}
	
	private void setSlider()
	{
		if(this._snd_active == true)
		{
			this.bgm_slider.SetColor( Color.gray );
			this.se_slider.SetColor( Color.gray );
			this.bgm_text.SetColor( this.snd_onoff_text_color[0] );
			this.se_text.SetColor( this.snd_onoff_text_color[0] );
			
			// Enabling restores the sliders and the cached values from SoundManager's current
			// volumes.
			this.bgm_slider.Value = this._bgm_value = SoundManager.instance.bgm_volume;
			this.se_slider.Value = this._se_value = SoundManager.instance.se_volume;
			this.bgm_slider.controlIsEnabled = this.se_slider.controlIsEnabled = true;
		}
		else
		{
			this.bgm_slider.SetColor( this.snd_disable_slider_color );
			this.se_slider.SetColor( this.snd_disable_slider_color );
			this.bgm_text.SetColor( this.snd_onoff_text_color[1] );
			this.se_text.SetColor( this.snd_onoff_text_color[1] );

			// Disabled sliders show 0, but SoundManager's volumes and the cached values are left
			// as they were.
			this.bgm_slider.Value = 0;
			this.se_slider.Value = 0;
			this.bgm_slider.controlIsEnabled = this.se_slider.controlIsEnabled = false;
		}
	}

	private void _setLocalPushBtn()
	{
		// Uses the same blue/light-yellow and color index scheme as the sound buttons.
		bool is_active = PushNotificationManager.isPushActive;
		this.btn_local_push_on.GetComponent<LHCommonButton>().changeType(is_active ? LHCommonButton.ColorType.BLUE : LHCommonButton.ColorType.YELLOW_LIGHT);
		this.btn_local_push_off.GetComponent<LHCommonButton>().changeType(is_active ? LHCommonButton.ColorType.YELLOW_LIGHT : LHCommonButton.ColorType.BLUE);
		this.btn_local_push_on.GetComponent<LHText>().setTextColor(this.snd_onoff_colors[is_active ? 0 : 1]);
		this.btn_local_push_off.GetComponent<LHText>().setTextColor(this.snd_onoff_colors[is_active ? 1 : 0]);
	}

	// 押された時の処理
	private void cbSoundOn()
	{
		SoundManager.instance.is_sound_enabled = true;
		setButton();
	}

	private void cbSoundOff()
	{
		SoundManager.instance.is_sound_enabled = false;
		setButton();
	}

	private void cbCopyID()
	{
		PluginManager.setClipBoard (this.transfer_id.Text);
	}

	private void cbCopyPwd()
	{
		PluginManager.setClipBoard (this.transfer_pwd.Text);
	}

	private void cbPushBack()
	{
		SceneManager.instance.loadPrevSceneAsync ();
	}

	private void cbLocalPushOn()
	{
		this.connectPushSettings(true);
	}
	private void cbLocalPushOff()
	{
		this.connectPushSettings(false);
	}

	private void connectPushSettings(bool flag)
	{
		NwPushSettings cmd = NetworkManager.instance.getNwPushSettings();
		cmd.setCallBack(
			delegate(){
				// The push flag and buttons change only in the success callback; on error nothing
				// is updated.
				PushNotificationManager.isPushActive = flag;
				this._setLocalPushBtn();
				PopUpWindowManager.Instance.singleButtonPopup(TextManager.getText("option_push_settings"));
			},
			delegate(NetworkManager.NetworkError err){
			}
		);
		cmd.execCmd(flag);
	}
}
