/*
 * Displays one deck slot: setData stores the weapon and slot number, requests the weapon picture,
 * or the default picture for an empty slot, asynchronously, and toggles the sprite and card base.
 * When the texture arrives, _setCard sizes it and adds or removes a shine effect by rarity. Taps
 * and long presses are forwarded to callbacks set by the owner, passing the slot number or the
 * weapon.
 */
using UnityEngine;

public class DeckEditCard : MonoBehaviour 
{
	public enum ShinePos {
		LEFT_TOP,
		CENTER,
	}
	
	/// <summary>ドラッグ中に何かあったらコールバック呼ぶ</summary>
    public delegate void DelegateDeckItem(int id);
	private DelegateDeckItem _del;

    /// <summary>長押しで装備情報表示コールバック</summary>
    public delegate void DelegateLongPush(NwDataWeaponData data);
    private DelegateLongPush _lp_del;

    #region UnityEditor
    /// <summary>武器表示画像</summary>
	public LHSimpleSprite sprite;
	/// <summary>カード土台</summary>
    public GameObject cardBase;
    /// <summary>きらきら中央位置設定</summary>
    public ShinePos shine_center_mode;
    /// <summary>カードのサイズ</summary>
    public Vector2 picture_size = new Vector2(37, 55);
    #endregion

	/// <summary>データ</summary>
    private NwDataWeaponData _data;
    /// <summary>表示優先度</summary>
    private int _disp_priority;
	#region kirakira
	/// <summary>きらきらプレハブ</summary>
	public CardShining shining_card;
	/// <summary>きらきらインスタンス</summary>
	private CardShining _shining_card;
	#endregion
	
	public Vector2 getPictureSize()
    {
        return picture_size;
    }

    public void setData(int dispPriority, NwDataWeaponData data)
    {
        // -1 keeps the previous slot number and only changes the weapon.
        if (dispPriority != -1)
        {
            // 数値の初期化可能時
            _disp_priority = dispPriority;
        }
        _data = data;
        if (_data != null)
        {
			sprite.gameObject.renderer.enabled = true;
			AssetBundleManager.instance.loadTexture(AssetType.WEAPON_PICTURE, _data.weapon_id, _data.image_version, 
												gameObject, new CallbackLoadAssetBundle((tex) => _setCard(tex)));
            setBaseRecursively(false);
        }
        else
        {
			if (this._shining_card != null)
			{
				Destroy(this._shining_card.gameObject);
			}
			// An empty slot still loads the default image, but its sprite renderer is hidden and
			// the card base shown.
			AssetBundleManager.instance.loadTexture(AssetType.WEAPON_PICTURE, 
			                                        AssetBundleManager.DEFAULT_IMAGE_ID, 
			                                        AssetBundleManager.DEFAULT_IMAGE_VERSION,
			                                        gameObject, new CallbackLoadAssetBundle((tex) => _setCard(tex)));
            sprite.gameObject.renderer.enabled = false;
            _data = null;
            setBaseRecursively(true);
        }
    }

	private void _setCard(Texture2D tex)
	{
		sprite.SetTexture(tex, picture_size.x, picture_size.y);
		// _data is read when the texture arrives, so the shine follows the weapon set at that
		// moment.
		if (_data != null)
		{
			// Weapons at or above the configured rarity get one shine instance, created once and
			// reused on later loads.
			if (_data.rarity >= NetworkManager.instance.getNwConfiguration().getData().min_shining_rarity)
			{
				if (this._shining_card == null)
				{
					this._shining_card = Instantiate(shining_card) as CardShining;
					this._shining_card.transform.parent = this.sprite.transform;
					if (this.shine_center_mode == ShinePos.LEFT_TOP)
					{
						// LEFT_TOP offsets by half the picture size, so with the default 37 by 55
						// the shine sits at (18.5, -27.5, -1).
						this._shining_card.transform.localPosition = new Vector3(this.picture_size.x * 0.5f, -this.picture_size.y * 0.5f, -1.0f);
					}
					else
					{
						this._shining_card.transform.localPosition = new Vector3(0,0, -1.0f);
					}
					this._shining_card.sprite_size = this.picture_size;
				}
			}
			else
			{
				if (this._shining_card != null)
				{
					Destroy(this._shining_card.gameObject);
				}
			} 
		}
	}

    public void setDelegate(DelegateDeckItem del)
    {
        _del = del;
    }

    public void setLongPushDelegate(DelegateLongPush del)
    {
        _lp_del = del;
    }

    public NwDataWeaponData getData()
    {
        return _data;
    }

    public int getDispPriority()
    {
        return _disp_priority;
    }

    public void touchMe()
    {
        // setDelegate must have run first; the call passes this card's slot number.
        _del(_disp_priority);
    }

    public void pressMe()
    {
    }

    public void releaseMe()
    {
    }

    public void longPushMe()
    {
        if(_lp_del != null)
            _lp_del(_data);
    }

    public void setColorDefault()
    {
        sprite.SetMulColor(Color.white, true);
    }

    public void setColorGray()
    {
        Color tmp = sprite.mul_color;
        // Halving RGB keeps the current alpha.
        tmp.r = tmp.g = tmp.b = 0.5f;
        sprite.SetMulColor(tmp, true);
    }

    public void setBaseRecursively(bool flg)
    {
        if (cardBase != null)
            cardBase.SetActive(flg);
    }

}
