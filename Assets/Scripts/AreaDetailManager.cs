/*
 * Fills a quest detail window from one NwSDataContinentQuest and plays its opening animation.
 * setData writes the texts and the clear label, then fills the enemy and weapon slots; a slot is
 * shown only when the quest has an entry at that index. Images load asynchronously through
 * AssetBundleManager and are applied in callbacks. The buttons stay inactive until the OpenWindow
 * clip finishes, and cb_pushQuest hands the stored quest to the delegate given to setData.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AreaDetailManager : MonoBehaviour {

	#region [インスペクタ]
	private AreaItemManager.AreaItemDelegate _delegate;
	public LHSimpleSprite[] weapon_sprites;
	public LHSimpleSprite[] monster_sprites;
	public Animation window_anim;							// ウィンドウのアニメーション
	public LHButton quest_button;
	public LHButton return_button;

	public SpriteText quest_name_text;			//クエスト名
	public SpriteText get_exp_text;				//獲得経験値
	public SpriteText get_item_text;			//獲得アイテム
	public SpriteText get_money_text;			//獲得マネー
	public SpriteText use_stamina_text;			//使用スタミナ
	public SpriteText[] weapon_name_texts;
	public SpriteText[] monster_name_texts;

	public Renderer clear_label;				//クリアラベル
	#endregion

	#region [本処理] プロパティ
	private NwSDataContinentQuest _quest_data;		//クエストデータ
	#endregion
	
	#region [本処理] インスペクタ
	// もろもろ
	public Texture2D loading_tex;
	#endregion

	#region [本処理] パブリック関数
	public void setData(NwSDataContinentQuest questData, AreaItemManager.AreaItemDelegate del){
		_quest_data = questData;
		_delegate = del;
		
		quest_name_text.Text = questData.name;
		get_exp_text.Text = string.Format(TextManager.getText("area_get_exp_value"), questData.exp);
		// Requires treasureItems to hold at least one entry, and only the first one is shown.
		get_item_text.Text = questData.treasureItems[0].name;

		get_money_text.Text = string.Format(TextManager.getText("area_get_money_value"), questData.min_gold, questData.max_gold);
		use_stamina_text.Text = string.Format(TextManager.getText("area_use_stamina_value"), questData.stamina_cost);
		// The clear label appears once the quest has been completed at least once.
		clear_label.enabled = (questData.completed_count >= 1);

		_setEnemys();
		_setItems();
		
		StartCoroutine(_openWindow());
	}
	private void _setEnemys() {
		NwSDataViewerRaidEnemy[] enemyDatas = _quest_data.raid_enemies;
		// The loop runs over the sprite slots, not the enemy data, so enemies beyond the slot
		// count are ignored and unused slots are hidden with blank names; monster_name_texts must
		// be at least as long as monster_sprites.
		for (int i = 0; i < monster_sprites.Length; i++) {
			if (enemyDatas != null && enemyDatas.Length > i) {
				_setRaidEnemyTexture(enemyDatas[i], monster_sprites[i]);
				monster_sprites[i].gameObject.SetActive(true);
				monster_name_texts[i].Text = enemyDatas[i].name;
			} else {
				monster_sprites[i].gameObject.SetActive(false);
				monster_name_texts[i].Text = string.Empty;
			}
		}
	}
	private void _setRaidEnemyTexture(NwSDataViewerRaidEnemy enemyData, LHSimpleSprite sprite) {
		// The enemy sprite shows half the texture's width and height, cropped around the enemy's
		// animation centre.
		float dispRate = 0.5f;			// 表示するテクスチャの倍率
		
		// テクスチャ仮読み込み
		sprite.SetTexture(loading_tex, 70, 70);
		AssetBundleManager.instance.loadTexture(AssetType.RAID_ENEMY, enemyData.raid_enemy_id, enemyData.image_version, base.gameObject, (Texture2D tex) => {
			// UVを決める
			float originX = Mathf.Clamp(enemyData.animation.center_x - (tex.width * dispRate) * 0.5f, 0, tex.width * (1f - dispRate));
			float originY = Mathf.Clamp(tex.height - enemyData.animation.center_y - (tex.height * dispRate) * 0.5f, 0, tex.height * (1f - dispRate));
			sprite.SetTexture(tex, sprite.width, sprite.height);
			Rect uv = new Rect(originX / tex.width, originY / tex.height, dispRate, dispRate);
			sprite.SetUVs(uv);
		});
	}
	private void _setItems() {
		NwSDataQuestWeapon[] weaponDatas = _quest_data.weapons;
		for (int i = 0; i < weapon_sprites.Length; i++) {
			if (weaponDatas != null && weaponDatas.Length > i) {
				_setItemTexture(weaponDatas[i], weapon_sprites[i]);
				weapon_sprites[i].gameObject.SetActive(true);
				weapon_name_texts[i].Text = weaponDatas[i].name;
			} else {
				weapon_sprites[i].gameObject.SetActive(false);
				weapon_name_texts[i].Text = string.Empty;
			}
		}
	}
	private void _setItemTexture(NwSDataQuestWeapon weaponData, LHSimpleSprite sprite) {
		// テクスチャ仮読み込み
		sprite.renderer.enabled = false;
		AssetBundleManager.instance.loadTexture(AssetType.WEAPON, weaponData.weapon_id, weaponData.image_version, base.gameObject, (Texture2D tex) => {
			sprite.SetTexture(tex, sprite.width, sprite.height);
			sprite.renderer.enabled = true;
		});
	}
	private IEnumerator _openWindow(){
		// Both buttons are inactive while the window animates, so neither can be pressed during
		// the opening.
		quest_button.setActive(false);
		return_button.setActive(false);

		window_anim.Play("OpenWindow");
		while (window_anim.isPlaying) { yield return 0; }

		quest_button.setActive(true);
		return_button.setActive(true);
	}
	#endregion

	#region [本処理] コールバック関数
	/// <summary>
	/// Sends the quest stored by setData to the delegate passed with it.
	/// </summary>
	protected void cb_pushQuest() {
		_delegate(_quest_data);
	}
	#endregion
}
