/*
 * Shows a character animation chosen by a Chara value and a message on a sprite text.
 */
using UnityEngine;

// キャラクターとメッセージのボード
public class CharaMsgBoard : MonoBehaviour
{
	// キャラ（スプライトのアニメ番号）
	public enum Chara
	{
		NAVI,
		SHOP
	}

	public LHSpriteManager	chara_sprite;	// キャラのスプライト
	public SpriteText		txt_message;	// メッセージ

	public void setChara( Chara chara )
	{
		// The enum value is the animation number: NAVI 0, SHOP 1.
		chara_sprite.setAnim( (int)chara, 0 );
	}

	public void setText( string text )
	{
		txt_message.Text = text;
	}
}
