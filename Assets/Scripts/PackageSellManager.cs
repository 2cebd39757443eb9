/*
 * Opens the weapon list in package-sell mode, as the package-send screen does, but the header also
 * shows the player's gold. If isInit is false the list is built at once; otherwise the weapon-list
 * command runs with 100 and the list is built in its success callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class PackageSellManager : MonoBehaviour {
	
	public TitleHeaderManager header;
	public WeaponListManager weapon_list;
	
	public Color bg_color;
	
	private NwWeaponList _cmd;
	
	private IEnumerator Start()
	{
		while(!GameController.is_ready) yield return new WaitForEndOfFrame ();
		
		SoundManager.instance.playBgm(SoundManager.BgmType.TRADITIONAL_SONG, true, 0.5f);
		BackGroundManager.instance.change(BackGroundManager.BgType.FREQUENCY_1, this.bg_color, true);
		FooterManager.instance.show();
		
		this.header.setHeader(TextManager.getText("Inventory_package_sell_button"),this.pushBack,true,"0");
		
		this._cmd = NetworkManager.instance.getNwWeaponList();
		// Gold is read from the command's viewer before any request in this method runs.
		this.header.Money = this._cmd.getViewer().gold.ToString();

		if(!this._cmd.isInit()) {
			this.createList();
		} else {
			this._cmd.setCallBack(this.createList,delegate(NetworkManager.NetworkError error){});
			this._cmd.execCmd(100);
		}	
	}
	
	private void createList()
	{
		this.weapon_list.createData(WeaponListManager.WeaponListMode.PackageSell,NwWeaponConfig.WeaponSortMode.LEVEL_DESC);
		this.weapon_list.setPackageSellMode();
		this.weapon_list.setTitleHeader(this.header);
		
		// Released only after the list is built, on either path.
		LoadEffectManager.instance.release();
		
	}
	
	private void pushBack()
	{
		SceneManager.instance.loadPrevSceneAsync();
	}
	
}
