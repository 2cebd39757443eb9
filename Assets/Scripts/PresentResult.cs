/*
 * Fills a popup with the claimed present's name, inserted into the localized received message, and
 * its image, which is loaded from an asset bundle chosen by item kind and drawn at the sprite's
 * default size.
 */
using UnityEngine;

public class PresentResult : LocalPopupWindowBase
{
    public LHSimpleSprite sprite;
    public SpriteText txt_title;

    public void setData(NwDataPresentList data)
    {
        txt_title.Text = string.Format(
                            TextManager.getText("present_receive_info"),
                            data.name);

        // Kinds other than CARD and AVATAR keep this initial card texture type.
        AssetType type = AssetType.TEXTURE_CARD_L;
        switch (data.item_kind)
        {
            case NwItemConfig.ItemKind.CARD:          // 0:カード
                type = AssetType.TEXTURE_CARD_L;
                break;
            case NwItemConfig.ItemKind.AVATAR:         // 1:アバター
                type = AssetType.TEXTURE_JOB;
                break;
        }

        AssetBundleManager.instance.loadTexture(type, data.item_id, data.image_version
                                , this.gameObject, new CallbackLoadAssetBundle(setTexture));
    }

    void setTexture(Texture2D tex)
    {
        sprite.SetTexture(tex, sprite.sprite_default_size.x, sprite.sprite_default_size.y);
    }
}
