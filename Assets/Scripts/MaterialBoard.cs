/*
 * Shows the single material an evolution needs. setData records it, sets isMake only when the
 * owned count covers the required count, greys the image otherwise, fills the texts and loads the
 * texture asynchronously. The image becomes active only when the texture arrives. touchMaterial
 * opens a detail window outside the tutorial.
 */
using UnityEngine;
/**
 * 素材ボード
 */
public class MaterialBoard : MonoBehaviour 
{
	public Vector2 item_size = new Vector2(30f, 40f);
	public LHSimpleSprite material_image;
	public SpriteText name_text;
	public SpriteText count_text;
	public SpriteText have_label;
	public SpriteText have_count_text;
	
	public bool isMake {get; private set;}
	
	private NwDataMaterial _data;
	public InventoryMaterialDetailWindow material_detail_window;
	
	public void setData(NwDataMaterial data)
	{
		_data = data;
		isMake = true;
		// Needing 3 while owning 2 clears isMake; owning exactly 3 keeps it set.
		if(data.count > data.own_count){
			isMake = false;
		}
		setImageColor(isMake);
		name_text.Text = data.name;
		count_text.Text = string.Format(TextManager.getText("composition_material_count"), data.count.ToString());
		have_count_text.Text = string.Format(TextManager.getText("composition_material_count"), data.own_count.ToString());
		have_label.Text = TextManager.getText("composition_material_label");
		AssetBundleManager.instance.loadTexture(AssetType.MATERIAL, data.id, data.image_version, gameObject, delegate(Texture2D tex) {
        	material_image.SetTexture(tex, item_size.x, item_size.y);
        	material_image.gameObject.SetActive(true);
        });
	}
	
	private void setImageColor(bool flg)
	{
		Color color = material_image.mul_color;
		if(!flg){
			// Greying keeps the current alpha, while the white branch also resets alpha to 1.
			color.r = color.g = color.b = 0.5f;
		}else{
			color = Color.white;
		}
		material_image.SetMulColor(color);
	}
	
	private void touchMaterial()
	{
		if(!GameController.is_tutorial_flag){
			NwSDataMaterial mat_data = _data.convertMaterialData();
			InventoryMaterialDetailWindow win = Instantiate(material_detail_window) as InventoryMaterialDetailWindow;
			win.setData(mat_data);
			win.setEvolutionMode();
			win.inAnim(true);
		}
    }
}
