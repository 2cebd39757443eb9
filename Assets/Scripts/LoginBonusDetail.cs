/*
 * Fills the login bonus detail window with the character's welcome text, a title, and one board
 * per received treasure. Each board gets the treasure's name and a thumbnail chosen by treasure
 * kind. Boards left without a treasure are hidden, and the window animation plays. Thumbnails
 * arrive asynchronously through asset bundle manager callbacks.
 */
using UnityEngine;

public class LoginBonusDetail : MonoBehaviour {

	public Animation window_anim;
	public SpriteText title_text;

	public Transform[] item_boards;
	public LHSimpleSprite[] item_sprites;
	public SpriteText[] item_texts;

	public Vector3[] board_pos;
	public CharaMsgBoard chara_board;

	public void setData(NwSDataLoginData receiveData){

		NwSDataLoginReceivedTreasure[] receiveTreasures = receiveData.received_treasures;

		///---Set Chara Message---
		chara_board.setText( receiveData.welcome_message );

		title_text.Text = TextManager.getText("loginbonus_receive_title");
		// With no received treasures the method returns before the boards are laid out, so the
		// window animation does not play either.
		if( receiveTreasures == null ){ return; }

		int item_num = item_boards.Length;
		
		int treas_num = receiveTreasures.Length;
		// Loops over the boards, not the treasures, so treasures beyond the board count are not
		// shown; board_pos, item_sprites and item_texts are indexed in step with item_boards.
		for( int i=0; i<item_num; ++i ){
			if( i<treas_num ){
				_setTreasureSprite( receiveTreasures[i], item_sprites[i]);
				item_texts[i].Text = receiveTreasures[i].name;
				item_boards[i].localPosition = board_pos[i];
			}
			else{
				item_boards[i].gameObject.SetActive(false);
			}
		}
		window_anim.Play();
	}
	
	private void _setTreasureSprite(NwSDataLoginReceivedTreasure treasure, LHSimpleSprite sprite){
		// Any kind other than the three handled leaves the sprite untouched.
		switch(treasure.kind){
			case NwItemConfig.ItemKind.AVATAR:
				AssetBundleManager.instance.loadTexture( AssetType.AVATAR_THUMB_IMAGE,
				                                        treasure.id, treasure.image_version, gameObject,
				                                        (tex)=>{ sprite.SetTexture( tex, sprite.width, sprite.height); }
				);
			break;
			case NwItemConfig.ItemKind.WEAPON:
				AssetBundleManager.instance.loadTexture( AssetType.WEAPON_THUMB_IMAGE,
				                                        treasure.id, treasure.image_version, gameObject,
				                                        (tex)=>{ sprite.SetTexture( tex, sprite.width, sprite.height); }
				);
			break;
			case NwItemConfig.ItemKind.ITEM:
				// Items keep their aspect ratio: the sprite's width is multiplied by the texture's
				// width-to-height ratio, so a 200 by 100 texture on a sprite 50 wide becomes
				// 50*200/100 = 100 wide.
				AssetBundleManager.instance.loadTexture( AssetType.WEAPON_IMAGE,
				                                        treasure.id, treasure.image_version, gameObject,
				                                        (tex)=>{ sprite.SetTexture( tex, sprite.width * tex.width/tex.height, sprite.height); }
				);
			break;
		}
	}

}
