/*
 * Shows the tutorial result image for its index and sizes the scroll item to the texture's pixel
 * width and height, so each row matches its image.
 */
using UnityEngine;

public class TutorialResultItem : MonoBehaviour
{
	public		LHScrollItem		item;
	public		LHSimpleSprite		sprite;

	public void setData(int index)
	{
		Texture2D tex = LoadTextureManager.getTexture( TextureType.TUTORIAL_RESULT, index );
		sprite.SetTexture( tex, 0f, 0f );
		item.item_size = new Vector2( (float)tex.width, (float)tex.height );
	}
}
