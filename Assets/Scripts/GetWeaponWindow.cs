/*
 * Popup showing a weapon card, its status board, its name with rarity and its description.
 * setCompleteData and setCompositionData each hide the other heading before calling setData, which
 * fills everything and plays the open animation. pushClose only forwards to the delegate.
 * windowClose plays the close animation and destroys the object once it stops, while forceClose
 * destroys it at once.
 */
using UnityEngine;
using System.Collections;

public class GetWeaponWindow : MonoBehaviour
{
	public DeckEditCard card;
	
	public GameObject composition_title; //合成見出し
	public GameObject complete_title; //合成済み見出し
	
	public LHText name_txt;
	public SpriteText weapon_example; //武器の説明文
	
	public StatusBoard status_board;
	
	public Animation anim;
	
	public Color[] rarity_color;
	
	public delegate void PushCloseDel();
	
	private PushCloseDel _del;

	public void setCompleteData(NwDataWeaponData data)
	{
		composition_title.SetActive(false);
		
		this.setData(data);
	}
	
	public void setCompositionData(NwDataWeaponData data)
	{
		complete_title.SetActive(false);
		
		this.setData(data);
	}
	
	public void setData(NwDataWeaponData data)
	{
		//データセット
		card.setData(-1, data);
		status_board.setData(data);
		
		//名前
		name_txt.setTextValue(NwWeaponConfig.getWeaponNameWithRariry(data));
		
		//説明文
		weapon_example.Text = data.description;
		
		anim.Play("OpenWindow"); //ウインドウ表示
	}
	
	public void setDelegate(PushCloseDel del)
	{
		_del = del;
	}

	public void pushClose()
	{
		// setDelegate must run before the close button is pushed.
		this._del();
	}

	public void windowClose()
	{
		//コルーチン開始
		StartCoroutine(_destroy());
	}

	private IEnumerator _destroy()
	{
		//ウインドウ閉じる
		anim.Play("CloseWindow");
		
		// Waits one frame at a time until the close animation stops, so the object is destroyed
		// only after the animation has fully played.
		while (anim.isPlaying == true)
		{
			yield return 0;
		}

		this.forceClose();
	}

	public void forceClose()
	{
		Destroy(this.gameObject);
	}
}
