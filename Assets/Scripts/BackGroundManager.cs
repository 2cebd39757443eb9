/*
 * Keeps the current background type, tint color, texture and UV rectangle, with one hidden child
 * object shown only when a texture is present. change loads a built-in texture by type name,
 * setQuestBg gets a quest texture through AssetBundleManager, and changeColor fades the tint over
 * time. Both change and setQuestBg reset the UVs, so setUVs has to come after them.
 */
using UnityEngine;
using System.Collections;

///<summary>
/// 背景管理
/// </summary>
public class BackGroundManager : MonoBehaviour {

	public enum BgType {
		NONE,
		CLOSE,
		DEFAULT,
		LOGIN,
		Opening,
		TITLE_1,
		MENU,
		LOBBY,
		PLAIN,
		Color,
		ColorBg,
		BLACK,
		WHITE,
		YELLOW,
		BLACK_PATTERN,
		GRADIENTBLUE,
		PAPER,
		LINE,
		EARTH,
		FREQUENCY_1,
		PARTICLE,
		CURRENT_BLUR,
		BOARD_LIST,
		COOP,
		GUILD,
		GACHA,
		GET_ITEM,
		TREASURE_1,
		RAID,
		PVP,
		QUEST,
	}

	/// <summary>
	/// e.g. BgType.MENU loads "_Texture/BackGround/MENU" from Resources.
	/// </summary>
	private const string TEXTURE_PATH = "_Texture/BackGround/{0}";

	public static BackGroundManager instance { get; private set; }

	////////////////////////////////////////////////////////////

	private BgType _cur_type = BgType.NONE;
	private Color _cur_color = UnityEngine.Color.white;
	private Texture2D _cur_texture;
	private Rect _cur_uv = new Rect(0f, 0f, 1f, 1f);
	private GameObject _bg_obj;

	////////////////////////////////////////////////////////////

	public void Awake() {
		instance = this;

		_bg_obj = new GameObject("BackGround");
		_bg_obj.transform.parent = transform;
		_bg_obj.SetActive(false);
	}

	// 背景の変更（同じ背景ならforce指定時のみ変更）
	public void change(BgType bg_type, Color b = default(Color), bool force = false) {
		// Leaving b unset stores the default Color (0,0,0,0), not white.
		if (_cur_type == bg_type && !force) {
			return;
		}

		_cur_type = bg_type;
		_cur_color = b;
		_cur_uv = new Rect(0f, 0f, 1f, 1f);
		// NONE and CLOSE hide the background; any other type whose texture is missing from
		// Resources loads null and is hidden too.
		_cur_texture = (bg_type == BgType.NONE || bg_type == BgType.CLOSE) ? null : getTexture(bg_type);
		_bg_obj.SetActive(_cur_texture != null);
	}

	// 背景色の変更（time秒かけて変化、同じ色ならforce指定時のみ）
	public void changeColor(float time, Color color, bool force = false) {
		if (_cur_color == color && !force) {
			return;
		}
		if (time <= 0f) {
			_cur_color = color;
			return;
		}
		StartCoroutine(_changeColor(time, color));
	}

	// クエストの背景
	public void setQuestBg(long bgId, int imageVersion) {
		// The type is set before the texture arrives, so a later change(BgType.QUEST) without
		// force is ignored.
		_cur_type = BgType.QUEST;
		_cur_uv = new Rect(0f, 0f, 1f, 1f);
		// This GameObject is the requester, so the callback is skipped if this manager is
		// destroyed first.
		AssetBundleManager.instance.loadTexture(AssetType.QUEST_MAP_BG_TEXTURE, bgId, imageVersion, gameObject, (Texture2D tex) => {
			_cur_texture = tex;
			_bg_obj.SetActive(true);
		});
	}

	// 背景のテクスチャ
	public Texture2D getTexture(BgType bg_type) {
		return Resources.Load(string.Format(TEXTURE_PATH, bg_type), typeof(Texture2D)) as Texture2D;
	}

	// 背景のUV
	public void setUVs(Rect uv) {
		_cur_uv = uv;
	}

	////////////////////////////////////////////////////////////

	private IEnumerator _changeColor(float time, Color color) {
		Color start = _cur_color;
		float cur = 0f;
		while (cur < time) {
			cur += Time.deltaTime;
			// Clamped to 1 on the last step; e.g. time 0.5 with 0.25 seconds elapsed gives rate
			// 0.5, halfway from start to target.
			float rate = (cur < time) ? cur / time : 1f;
			_cur_color = start + (color - start) * rate;
			yield return 0;
		}
		_cur_color = color;
	}
}
