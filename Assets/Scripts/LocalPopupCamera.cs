/*
 * When destroyed, removes this object's camera from UIManager's camera list if it is registered
 * there.
 */
using UnityEngine;

// ローカルポップアップ用カメラ（破棄されたらUIカメラから外す）
public class LocalPopupCamera : MonoBehaviour
{
	void OnDestroy()
	{
		int index = GlobalHelper.getUICameraIndex( camera );
		if( index >= 0 )
		{
			UIManager.instance.RemoveCamera( index );
		}
	}
}
