/*
 * Stores a scene name and a callback target, then loads the scene, either added to or replacing
 * the current one. It releases the input lock, then waits for SceneManager to call the named
 * method on the named object.
 */
using UnityEngine;
using System.Collections;

///<summary>
/// シーンの読み込み（SceneManager.loadAsync から使う）
/// </summary>
public class AsyncData : MonoBehaviour {

	private string _scene_name;		// 読み込むシーン名
	private string _cb_obj_name;	// 読み込み後に呼ぶオブジェクト名
	private string _cb_method;		// 読み込み後に呼ぶメソッド名

	public void init(string sceneName, string cbObjName, string cbMethod) {
		_scene_name = sceneName;
		_cb_obj_name = cbObjName;
		_cb_method = cbMethod;
	}

	public IEnumerator load(bool isAdditive) {
		if (isAdditive) {
			Application.LoadLevelAdditive(_scene_name);
		} else {
			Application.LoadLevel(_scene_name);
		}

		// シーンの切り替わりを待つ
		yield return null;

		// 遷移開始時のロックを解除
		UIManager.instance.UnlockInput();

		// 読み込み後のコールバック
		yield return StartCoroutine(SceneManager.instance.callDelegate(_cb_obj_name, _cb_method));
	}
}
