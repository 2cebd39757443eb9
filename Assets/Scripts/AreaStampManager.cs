/*
 * Lays out the stamp row for a sub area's quest list. init hides every slot and resets its
 * material, then each stamp is centred on x 0 and given its texture, with unowned stamps tinted
 * gray. Stamps stay on the base material when none is owned and the set was never completed. The
 * label shows completion along with the first treasure's name.
 */
using UnityEngine;

public class AreaStampManager : MonoBehaviour {

	public GameObject[] stamp_objects;
	public LHSimpleSprite[] sprites;
	public SpriteText stamp_label;
	public float stamp_space;

	public Color gray_color;

	public Material base_material;

	public void setData( NwDataContinentQuest questData ){
		init();

		NwSDataStampMaterial[] stampDatas = questData.stamp_materials;
		for( int i=0, max=stampDatas.Length ;i<max;i++ ){
			sprites[i].SetMulColor( Color.white , true );

			// Centres the row; with 3 stamps and a space of 50, they sit at -50, 0 and 50.
			stamp_objects[i].transform.localPosition = new Vector3( stamp_space * (i-(max-1)*0.5f ) , 0 , -1.0f );
			stamp_objects[i].SetActive( true );

			if( ( questData.stamp_completed_count <= 0 ) && ( stampDatas[i].own_count <= 0 ) ){
				sprites[i].SetMaterial( base_material );
			} else {
				_setTexture( stampDatas[i] , sprites[i] );

				if( stampDatas[i].own_count <= 0 ){
					sprites[i].SetMulColor( gray_color , true );
				}
			}
		}

		if( questData.stamp_completed_count > 0){
			stamp_label.Text = string.Format( TextManager.getText( "area_completed" ) , questData.stamp_complete_treasure_items[0].name );
		}else{
			stamp_label.Text = string.Format( TextManager.getText( "area_not_complete" ) , questData.stamp_complete_treasure_items[0].name );
		}
	}

	private void _setTexture( NwSDataStampMaterial stampData , LHSimpleSprite sprite ){

		AssetBundleManager.instance.loadTexture( AssetType.STAMP_MATERIAL , stampData.id , stampData.image_version , this.gameObject , ( Texture2D tex ) => { 
			sprite.SetTexture( tex , sprite.width , sprite.height );
		});
	}

	public void init(){
		foreach( GameObject go in stamp_objects ){
			go.SetActive ( false );
		}

		foreach( LHSimpleSprite sprite in sprites ){
			sprite.SetMaterial( base_material );
		}
	}

}
