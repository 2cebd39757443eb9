/*
 * Shows the owned count against the configured weapon limit and opens the sell or send scenes.
 */
using UnityEngine;

public class InventoryControll : MonoBehaviour {
	// 所持数表示部分
	public SpriteText have_cnt;

	/// <summary>
	/// 所持数をセットする.
	/// </summary>
	/// <param name="now_cnt">Now_cnt.</param>
	public void setData(int now_cnt)
	{
		// 文言生成
		int num = NetworkManager.instance.getNwConfiguration().getData().max_weapons_count;
		string str = TextManager.getText("common_have_count");
		// At or over the limit both numbers turn red; within five of it only the count does, e.g.
		// limit 100 and 96 owned.
		if (now_cnt >= num) {
			str = str.Replace("{0}/{1}", "[#FF0000]{0}[#FFFFFF]/[#FF0000]{1}");
		} else if (now_cnt >= num - 5) {
			str = str.Replace("{0}", "[#FF0000]{0}[#FFFFFF]");
		} else {
			str = "[#FFFFFF]" + str;
		}

		// テキストに文章をセット
		have_cnt.Text = string.Format(str, now_cnt, num);
	}

	///-------------------------------------PUSH_METHOD-------------------------------------///
	
	// 買い取りに行く
	private void pushPackageSell()
	{
		SceneManager.instance.startTopConnect("PackageSell", true);
	}
	
	// 送信に行く
	private void pushPackageSend()
	{
		SceneManager.instance.startTopConnect("PackageSend", true);
	}
}
