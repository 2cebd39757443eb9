/*
 * Static helpers shared by the UI: comparers for sorting, conversion from screen pixels to the
 * 640x960 UI space, size and label lookups, searches in UIManager's camera list, and setters that
 * walk a GameObject and its children.
 */
using UnityEngine;

// 共通の便利関数
public class GlobalHelper {

	public static readonly float WINDOW_SIZE_WIDTH = GlobalConfig.WINDOW_SIZE_WIDTH;
	public static readonly float WINDOW_SIZE_HEIGHT = GlobalConfig.WINDOW_SIZE_HEIGHT;

	// レアリティの表示名
	private static readonly string[] _rarity_labels = { "D", "C", "B", "A", "S", "SS" };

	// バッジのサイズ
	private static readonly float _badge_base_width = 22f;
	private static readonly float _badge_digit_width = 6f;
	private static readonly float _badge_height = 22f;
	private static readonly int _badge_max_num = 9999;

	// 昇順比較（同値ならサブキーの昇順）
	public static int sortAsc(long a, long b, long subA, long subB) {
		// Sub keys break ties, so equal main keys still get a fixed order.
		if (a != b) {
			return (a < b) ? -1 : 1;
		}
		return subA.CompareTo(subB);
	}

	// 降順比較（同値ならサブキーの昇順）
	public static int sortDesc(long a, long b, long subA, long subB) {
		// e.g. sortDesc(5, 3, 0, 0) returns -1 so 5 comes first; on ties the sub key still sorts
		// ascending.
		if (a != b) {
			return (a > b) ? -1 : 1;
		}
		return subA.CompareTo(subB);
	}

	// 座標が矩形内かどうか
	public static bool CheckJudgePos(Vector2 pos, Rect rect) {
		// Points on the edges count as inside.
		return (pos.x >= rect.x && pos.x <= rect.x + rect.width
		        && pos.y >= rect.y && pos.y <= rect.y + rect.height);
	}

	// スクリーン座標（左下原点）をUI座標（左上原点、下がマイナス）に変換
	public static Vector2 FormatScreenSize(Vector2 pos) {
		// e.g. on a 1280x1920 screen, pixel (640, 1920) maps to (320, 0) and (640, 0) maps to
		// (320, -960).
		float x = pos.x * WINDOW_SIZE_WIDTH / Screen.width;
		float y = (pos.y - Screen.height) * WINDOW_SIZE_HEIGHT / Screen.height;
		return new Vector2(x, y);
	}

	// 所持数バッジのサイズ（桁数で横幅が伸びる）
	public static Vector2 getBadgeSize(int num) {
		// Clamped to 9999 first; e.g. 5 gives width 22, 123 gives 34 and 50000 gives 40. A minus
		// sign counts as a digit.
		int digits = Mathf.Min(num, _badge_max_num).ToString().Length;
		return new Vector2(_badge_base_width + (digits - 1) * _badge_digit_width, _badge_height);
	}

	// レアリティの表示名
	public static string getRarityLabel(int rarity) {
		// Out-of-range values clamp to the ends: -1 gives "D", 10 gives "SS".
		int idx = Mathf.Clamp(rarity, 0, _rarity_labels.Length - 1);
		return _rarity_labels[idx];
	}

	// UIManagerに登録されているカメラの番号（無ければ-1）
	public static int getUICameraIndex(Camera cam) {
		var cameras = UIManager.instance.uiCameras;
		for (int i = 0; i < cameras.Length; i++) {
			if (cameras[i].camera == cam) {
				return i;
			}
		}
		return -1;
	}

	// UIManagerに登録されているカメラかどうか
	public static bool isExistUICamera(Camera cam) {
		return getUICameraIndex(cam) >= 0;
	}

	// 子も含めてレイヤーを変更
	public static void SetLayerRecursively(GameObject obj, string layerName) {
		int layer = LayerMask.NameToLayer(layerName);
		// GetComponentsInChildren includes obj itself but skips inactive children.
		foreach (Transform tran in obj.GetComponentsInChildren<Transform>()) {
			tran.gameObject.layer = layer;
		}
	}

	// 子も含めてレンダラーの表示を切り替え
	public static void SetRendererRecursively(GameObject obj, bool isEnabled) {
		// As with the layer setter, inactive children are skipped.
		foreach (Renderer rend in obj.GetComponentsInChildren<Renderer>()) {
			rend.enabled = isEnabled;
		}
	}

	// 子も含めてパーティクルの放出を切り替え
	public static void SetParticleEmitters(GameObject obj, bool isEmit) {
		foreach (ParticleEmitter emitter in obj.GetComponentsInChildren<ParticleEmitter>()) {
			emitter.emit = isEmit;
		}
	}
}
