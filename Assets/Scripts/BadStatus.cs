/*
 * Shows one status icon. setData records the kind, activates the object and plays that kind's
 * animation. removeData hides it, stops the animation and resets the kind to -1.
 */
using UnityEngine;

/// <summary>
/// 状態異常単品.
/// </summary>
public class BadStatus : MonoBehaviour {
	// Public.
	public LHSpriteManager obj;

	// Properties.
	public NwSkillConfig.BufStatusKind set_status { get; private set; }

	// 異常状態をセット.
	public void setData(NwSkillConfig.BufStatusKind status) {
		set_status = status;

		gameObject.SetActive(true);
		obj.setAnim(0, (int)set_status);
		obj.animation.Play();
	}

	// 異常状態を消す.
	public void removeData() {
		gameObject.SetActive(false);
		set_status = (NwSkillConfig.BufStatusKind)(-1);
		obj.animation.Stop();
	}
}
