/*
 * Sets up the storage screen. Once GameController is ready, it sets the BGM, background, footer
 * and a header whose back button returns to the previous scene, then builds the weapon list in
 * storage mode. When the storage list command's isInit returns false, the list is built
 * immediately; otherwise the command fetches again and builds the list on success.
 */
using UnityEngine;
using System.Collections;

public class StorageManager : MonoBehaviour
{
	public TitleHeaderManager header;
	public WeaponListManager weapon_list;
	public Color bg_color; 

	NwStorageList _cmd;

	//接続
	IEnumerator Start () {
		while (!GameController.is_ready) {
			yield return new WaitForEndOfFrame();
		}
		
		SoundManager.instance.playBgm(SoundManager.BgmType.SOUND_CUE_FLAG);
		BackGroundManager.instance.change(BackGroundManager.BgType.Color,bg_color);
		FooterManager.instance.show();
		
		header.setHeader(TextManager.getText("storage_title_text"),pushBack,false,"0");

		_cmd = NetworkManager.instance.getNwStorageList();

		if(!_cmd.isInit()) {
			createList();
		} else {
			//取得
			_cmd.setCallBack(createList,(NetworkManager.NetworkError error) => { return; } );
			_cmd.execCmd(100);
		}
	}

	void createList()
	{
		weapon_list.createData(WeaponListManager.WeaponListMode.Storage,NwWeaponConfig.WeaponSortMode.GET_NEW);
		weapon_list.setStorageMode();
		weapon_list.setTitleHeader(header);
		// The load effect is released only after the weapon list and its header link are set up.
		LoadEffectManager.instance.release();
	}

	void pushBack ()
	{
		SceneManager.instance.loadPrevSceneAsync();
	}
}
