/*
 * Writes a weapon's stats into SpriteText labels, or shows the empty placeholder when given null.
 * setData loads label prefixes for BASE or EVOL mode, then fills each non-null status_text[i]
 * using the Status value with the same index, so the inspector array order must follow the enum.
 * EXP drives the bar and percent text instead of adding to its label, and the limit-break label is
 * shown or hidden by weapon id and rarity.
 */
using UnityEngine;
/**
 * ステータスボードメソッド
 */
public class StatusBoard : MonoBehaviour 
{
	public GameObject empty_text;
	//武器ステータス
	public GameObject status_value;
	public UIProgressBar exp_bar;
	//ジョブクリチカル、スキルの内訳見本
	public SpriteText[] status_text;
	//経験値テキスト
	public LHText exp_value;
	//進化先のステータスを表示するときにEVOLを指定
	public BoardMode board_mode = BoardMode.BASE;
	//資金不足時のテキスト表示
	public GameObject no_money_text;
	/// <summary>
	/// Label prefixes indexed by Status; loaded by setData before any switchStatusValue call reads
	/// them.
	/// </summary>
	private string[] _str;
	
	public enum BoardMode 
	{
		BASE,
		EVOL,
	}
	
	public enum Status 
	{
		LEVEL = 0,
		EXP,
		TYPE,
		ATTRIBUTE,
		COST,
		POINT,
		CRITICAL,
		SKILL,
		SKILL_EXAMPLE,
		SELL_VALUE,
		LIMITBREAK_COUNT,
		HEAVY,
	}
	
	public void setData(NwDataWeaponData data)
	{
		if(data != null)
		{
			if(empty_text != null){
				empty_text.SetActive(false);
			}
			status_value.SetActive(true);
			if(board_mode == BoardMode.BASE){
				_str = TextManager.getArrText("weapon_status_names");
			}else{
				_str = TextManager.getArrText("weapon_status_names_evol");
			}
			// Entries past the end of status_text are never filled, but the limit-break lines
			// below index status_text directly at LIMITBREAK_COUNT.
			for(int i = 0; i < status_text.Length; i++)
			{
				if(status_text[i] == null){
					continue;
				}
				status_text[i].Text = switchStatusValue((Status)i, data);
			}
			//LH1(属性武器)の場合は、レアリティが3以上で限界突破回数の表示をするようにする
			if(data.weapon_id < 20000){
				// Rarity 3 or more shows the limit-break count; rarity 2 hides it.
				if(data.rarity >= 3){
					status_text[(int)Status.LIMITBREAK_COUNT].gameObject.SetActive(true);
				}else{
					status_text[(int)Status.LIMITBREAK_COUNT].gameObject.SetActive(false);
				}
			}else{
				//LH2の場合は非表示
				status_text[(int)Status.LIMITBREAK_COUNT].gameObject.SetActive(false);
			}
		}else{
			if(empty_text != null){
				empty_text.SetActive(true);
			}
			status_value.SetActive(false);
		}
		// In EVOL mode the shortage text is made fully transparent on every setData call.
		if(board_mode == BoardMode.EVOL){
			no_money_text.GetComponent<LHText>().setTextColor(Color.clear);
		}
	}
	
	private string switchStatusValue(Status idx, NwDataWeaponData data)
	{
		// Cases with no branch, and EXP, return the prefix alone; POINT and CRITICAL replace it
		// with a string built from their own prefix.
		string str = _str[(int)idx];
		switch(idx)
		{
		case Status.LEVEL:
			str = str + data.level.ToString() + "/" + data.max_level.ToString();
			break;
		case Status.EXP:
			setExpValue(data.exp_percentage);
			break;
		case Status.TYPE:
			str = str + NwWeaponConfig.getWeaponDispName(data.kind);
			break;
		case Status.ATTRIBUTE:
			str = str + NwWeaponConfig.getElementDispName(data.element);
			break;
		case Status.COST:
			str = str + data.equipment_cost.ToString();
			break;
		case Status.POINT:
			str = getADString(data);
			break;
		case Status.CRITICAL:
			str = getCAString(data);
			break;
		case Status.SKILL:
			str = str + ((data.skill != null) ? data.skill.name : TextManager.getText("weapon_no_skill"));
			break;
		case Status.SKILL_EXAMPLE:
			str = str + ((data.skill != null) ? setSkillDescription(data.skill.description) : string.Empty);
			break;
		case Status.LIMITBREAK_COUNT:
			str = str + data.limitbreak_count.ToString() + "/" + data.max_limitbreak_count.ToString();
			break;
		case Status.HEAVY:
			str = str + data.weight_rank.ToString();
			break;
		}
		return str;
	}
	
	private string getADString(NwDataWeaponData data)
	{
		string str = _str[(int)Status.POINT];
		//attack属性なのでattack
		if(data.equipment_area == NwWeaponConfig.WeaponEquipmentArea.ATTACK){
			str = str + data.attack_point.ToString();
		}else{
			//true -> attack_point
			//false -> defense_point
			str = str.Replace(TextManager.getText("weapon_status_name_attack"), TextManager.getText("weapon_status_name_defense"));
			str = str + data.defense_point.ToString();
		}
		return str;
	}
	
	private string getCAString(NwDataWeaponData data)
	{
		string str = _str[(int)Status.CRITICAL];
		if(data.equipment_area == NwWeaponConfig.WeaponEquipmentArea.ATTACK){
			str = str + data.critical_rate.ToString() + "%";
		}else{
			//true -> critical
			//false -> avoid
			str = str.Replace(TextManager.getText("weapon_status_name_critical"), TextManager.getText("weapon_status_name_avoid"));
			// The same swap as getADString, turning the critical word into the avoid word before
			// avoid_rate is appended.
			str = str + data.avoid_rate.ToString() + "%";
		}
		return str;
	}
	
	//進化先表示時は[#000000]を[#FAFAE6]に置き換える
	private string setSkillDescription(string txt)
	{
		if(board_mode == BoardMode.EVOL){
			txt = txt.Replace("[#000000]", "[#FAFAE6]");
		}
		return txt;
	}
	
	private void setExpValue(int exp)
	{
		exp_value.setTextValue(exp.ToString() + "%");
		// exp is a percentage: 75 shows "75%" and fills the bar to 0.75.
		exp_bar.Value = exp * 0.01f;
	}
}
