/*
 * Shows one sub area marker: a star repeated level times, a texture chosen by element index and an
 * animation named after the level. cb_pushSub passes the sub area id and story flag back through
 * the delegate given to setData.
 */
using UnityEngine;

public class AreaSubTip : MonoBehaviour {

	public Animation anim;
	public LHSimpleSprite sprite;
	public LHText text;

	private AreaTip.AreaTipSubDelegate _delegate;
	private NwSDataSubArea _sub_area_data;

	private string _anim_name( int level ){
		return string.Format( "SubAreaAnim_{0}" , level );
	}

	public void setData( NwSDataSubArea subArea , int elementId , AreaTip.AreaTipSubDelegate del ){
		_delegate = del;
		
		_sub_area_data = subArea;
		string levelText = string.Empty;
		for( int i=0;i<_sub_area_data.level;i++ ){
			levelText += TextManager.getText( "area_star" );
		}
		
		sprite.SetTexture( LoadTextureManager.getTexture( TextureType.SUB_AREA , elementId ) , 0 , 0 );
		text.setTextValue( levelText );
		
		anim.Play( _anim_name( _sub_area_data.level ) );
	}

	private void cb_pushSub(){
		_delegate( _sub_area_data.id , _sub_area_data.story_play_flg );
	}
}
