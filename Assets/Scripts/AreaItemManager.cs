/*
 * Shows one quest row in an area list and routes its two buttons back to the caller. setData
 * stores the quest and two AreaItemDelegate callbacks, and writes the name, rewards, stamina cost,
 * remaining steps and the clear and boss icons. cb_pushDetail and cb_pushQuest each pass the
 * stored quest to their own delegate.
 */
using UnityEngine;

public class AreaItemManager : MonoBehaviour {

	public delegate void AreaItemDelegate(NwSDataContinentQuest quest);
	
	#region [インスペクタ]
	private AreaItemDelegate _quest_delegate;
	private AreaItemDelegate _detail_delegate;
	public LHScrollItem item;
	
	public SpriteText quest_name_text;			//クエスト名
	public SpriteText get_exp_text;				//獲得経験値
	public SpriteText get_item_text;			//獲得アイテム
	public SpriteText get_money_text;			//獲得マネー
	public SpriteText use_stamina_text;			//使用スタミナ
	public SpriteText remain_step_text;			//残りステップ
	
	public Renderer clear_icon;					//クリアアイコン
	public Renderer boss_icon;					//ボス出現アイコン
	#endregion

	#region [本処理] プロパティ
	private NwSDataContinentQuest _quest_data;		//クエストデータ
	#endregion

	#region [本処理] パブリック関数
	public void setData(NwSDataContinentQuest questData, AreaItemDelegate questDelegate, AreaItemDelegate detailDelegate){
		_quest_data = questData;
		_quest_delegate = questDelegate;
		_detail_delegate = detailDelegate;

		quest_name_text.Text = questData.name;
		get_exp_text.Text = string.Format(TextManager.getText("area_get_exp_value"), questData.exp);
		// Requires treasureItems to hold at least one entry, and only the first one is shown.
		get_item_text.Text = questData.treasureItems[0].name;

		get_money_text.Text = string.Format(TextManager.getText("area_get_money_value"), questData.min_gold, questData.max_gold);
		use_stamina_text.Text = string.Format(TextManager.getText("area_use_stamina_value"), questData.stamina_cost);
		// The remaining steps are total_step minus now_step; for example, 10 and 3 show 7.
		remain_step_text.Text = string.Format(TextManager.getText("area_remain_step"), questData.total_step - questData.now_step);
		clear_icon.enabled = (questData.completed_count >= 1);
		boss_icon.enabled = (questData.quest_enemy_emerged_flag);
	}
	#endregion

	#region [本処理] コールバック関数
	protected void cb_pushDetail() {
		_detail_delegate(_quest_data);
	}
	protected void cb_pushQuest() {
		_quest_delegate(_quest_data);
	}
	#endregion
}
