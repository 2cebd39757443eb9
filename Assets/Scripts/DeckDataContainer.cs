/*
 * DeckTurnData holds two weapon ids and versions plus attack and defense totals for one turn.
 * setCardSprite copies the five turns into the matching DeckTurnUIData texts and loads a card
 * texture for each non-zero weapon id.
 */
using UnityEngine;

public class DeckTurnData{

	public DeckTurnData(){
		weapon_id = new long[2];
		weapon_version = new int[2];
	}
	
	public long[] weapon_id;
	public int[] weapon_version;
	public int attack_point = 0;
	public int defense_point = 0;
}

public class DeckDataContainer : MonoBehaviour {
	/// <summary>
	/// setCardSprite reads indexes 0 to 4 of both datas and turn_datas, so each needs at least five
	/// entries.
	/// </summary>
	private readonly int TURN_MAX = 5;
	//カードサイズ
	public Vector2 card_size = new Vector2(45,66);
	//キャラ設定
	public DeckTurnUIData[] turn_datas;
	
	public void setCardSprite(DeckTurnData[] datas){

		for(int i=0; i<TURN_MAX; i++){
			
			//テキスト設定
			turn_datas[i].txt_attack.Text = datas[i].attack_point.ToString();
			turn_datas[i].txt_defense.Text = datas[i].defense_point.ToString();
			
			//カード画像設定
			if( datas[i].weapon_id[0] != 0 ){
				//武器１
				setCard( turn_datas[i].weapon_1, datas[i].weapon_id[0], datas[i].weapon_version[0] );
			}
			
			//カード画像設定
			if( datas[i].weapon_id[1] != 0 ){
				// An id of 0 means an empty slot. Its sprite is left as it was, not cleared.
				setCard( turn_datas[i].weapon_2, datas[i].weapon_id[1], datas[i].weapon_version[1] );
			}
		}
	}
	
	//スプライト画像設定
	private void setCard( LHSimpleSprite sprite, long id, int version ){
		//カードSPを取得
		AssetBundleManager.instance.loadTexture( 
			AssetType.WEAPON, 
			id, 
			version, 
			gameObject,
			delegate(Texture2D tex) {
				// Runs when the texture has loaded and sizes the sprite to card_size.
				sprite.SetTexture( tex, card_size.x, card_size.y );
			}
		);
	}
	
	
	[System.Serializable]
	public class DeckTurnUIData{
		//各ターンのUI
		public LHSimpleSprite weapon_1;
		public LHSimpleSprite weapon_2;
		public SpriteText txt_attack;
		public SpriteText txt_defense;
	}
	
}
