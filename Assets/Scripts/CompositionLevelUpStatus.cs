/*
 * Fills the before/after status panel shown after enhancement. Weapons with equipment area ATTACK
 * show attack and critical; anything else shows defense and avoid under the same text fields.
 * Values on the after side are wrapped in colour tags that highlight what changed.
 */
using UnityEngine;


public class CompositionLevelUpStatus : MonoBehaviour {

	//ラベル
	public SpriteText label_atk_txt;
	public SpriteText label_crt_txt;
	
	public SpriteText befor_atk_txt;
	public SpriteText befor_crt_txt;
	public SpriteText befor_lv_txt;
	
	public SpriteText after_atk_txt;
	public SpriteText after_crt_txt;
	public SpriteText after_lv_txt;

	public void setData( NwDataWeaponData befor, NwDataWeaponData after ) {

		//盾の場合はパラメータ名称を変更
		bool is_weapon = befor.equipment_area == NwWeaponConfig.WeaponEquipmentArea.ATTACK ? true : false;

		//増えたところを赤くする
		string col_level = befor.level == after.level ? "[#322828]" : "[#c80000]";
			
		//レベルのMAXは、追加合成でもちあがる事がある。
		string col_max = befor.max_level == after.max_level ? "[#322828]" : "[#c80000]";				

		// Only the attack area counts as a weapon; every other area takes the defense/avoid branch
		// and its labels.
		if( is_weapon ) {
			label_atk_txt.Text = TextManager.getText( "weapon_status_name_attack" );
			label_crt_txt.Text = TextManager.getText( "weapon_status_name_critical" );
			
			befor_lv_txt.Text = befor.level.ToString() + "/" + befor.max_level.ToString();
			befor_atk_txt.Text = befor.attack_point.ToString();
			befor_crt_txt.Text = befor.critical_rate.ToString() + "%";
			
			LHDebug.Log("bef max:" + befor.max_level.ToString() + "  aft max:" + after.max_level.ToString() + "  addcol:" + col_max);

			
			// Level gets col_level and the slash goes back to the default tag. Max level gets
			// col_max, so a max raised by extra composition is highlighted even when the level is
			// not. Attack and critical also use col_level, so they are highlighted whenever the
			// level changed.
			after_lv_txt.Text = col_level + after.level.ToString() + "[#322828]/" + col_max + after.max_level.ToString();
			after_atk_txt.Text = col_level + after.attack_point.ToString();
			after_crt_txt.Text = col_level + after.critical_rate.ToString() + "[#322828]%";
		} else {
			label_atk_txt.Text = TextManager.getText( "weapon_status_name_defense" );
			label_crt_txt.Text = TextManager.getText( "weapon_status_name_avoid" );
			
			befor_lv_txt.Text = befor.level.ToString() + "/" + befor.max_level.ToString();
			befor_atk_txt.Text = befor.defense_point.ToString();
			befor_crt_txt.Text = befor.avoid_rate.ToString() + "%";
			
			// Same layout as the attack branch, using the defense and avoid values.
			after_lv_txt.Text = col_level + after.level.ToString() + "[#322828]/" + col_max + after.max_level.ToString();
			after_atk_txt.Text = col_level + after.defense_point.ToString();
			after_crt_txt.Text = col_level + after.avoid_rate.ToString() + "[#322828]%";
		}
	}
}
