using UnityEngine;

/// <summary>
/// レイド戦闘前のBP回復所持アイテムウィンドウ内容;
/// </summary>

public class RaidTopRecoveryItem : MonoBehaviour {
	
	//PUBLIC==========
	//情報持たせるスクロールリストに必要のオブジェクト;
	public UIListItemContainer list_container;
	//リストに表示するスプライト画像変更;
	public LHSimpleSprite sprite;
	
	//取ってきたアイテムデータをセット;
	public void setData (NwSDataRecoveryItem item) {
		//回復アイテムの画像ダウンロード、貼りつけ
		AssetBundleManager.instance.loadTexture(AssetType.RECOVERY_ITEM, item.item_id, item.image_version,gameObject,delegate(Texture2D tex) {
			//アセットバンドルがなければこっち;
			sprite.SetTexture(tex, (int)sprite.width, (int)sprite.height);
		} );
	}
}
