/*
 * One day cell of the login bonus board: shows a placeholder at 50 by 50 while the day's image
 * loads, then the image at half its pixel size, and shows the received stamp for days already
 * claimed.
 */
using UnityEngine;

public class LoginBonusItem : MonoBehaviour
{
	public LHSimpleSprite sprite;
	public LHSpriteManager stamp;
	
	public Texture2D loading_tex;
	Vector2 def_size = new Vector2( 50, 50);
	
	public void setData( string imageId, int imageVersion, bool isReceived)
	{
		// A null imageId, meaning no treasure for that day, leaves the sprite as it is.
		if( imageId != null){
			sprite.SetTexture( loading_tex, def_size.x, def_size.y );
			AssetBundleManager.instance.loadTexture(
				AssetType.LOGIN_BONUS_IMAGE, imageId, imageVersion,
				this.gameObject,
				(tex)=>{
					sprite.SetTexture( tex, tex.width * 0.5f, tex.height * 0.5f );	///強制的に半分の大きさにする
				}
			);
		}
		
		// This only turns the stamp on; an unreceived cell keeps whatever stamp state the prefab
		// gave it.
		if(isReceived){
			stamp.transform.localScale = Vector3.one;
            stamp.SetMulColor(Color.white, true);
            stamp.renderer.enabled = true;
        }

	}
	
	public Animation getStampAnimation(){
		return stamp.gameObject.GetComponent<Animation>();
	}
}
