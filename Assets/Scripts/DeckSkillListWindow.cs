/*
 * Popup that lists, turn by turn, the skills of a deck's weapons, taken from a priority-ordered
 * array in which each two consecutive entries form one turn.
 */
using UnityEngine;

public class DeckSkillListWindow : LocalPopupWindowBase
{
	public DeckSkillTurn	turn_panel;
	public UIScrollList		scroll_list;
	public LHSpriteManager	bg;
	public GameObject		btn_close;
	public GameObject		title_label;
	
	/// <summary>
	/// Walks the array in pairs: entries i and i+1 are turn i/2 + 1, so entries 4 and 5 are turn 3.
	/// A row is added only when a weapon of the pair has a skill; a null entry or a missing partner
	/// counts as no weapon. A null array adds nothing, but the layer is still set.
	/// </summary>
	public void setData( NwDataWeaponData[] data )
	{
		if( data != null )
		{
			for( int i = 0; i < data.Length; i += 2 )
			{
				int turn = i / 2 + 1;

				NwDataWeaponData left = null;
				if( data[i] != null )
				{
					left = data[i];
				}
				
				NwDataWeaponData right = null;
				if( ( i + 1 ) < data.Length )
				{
					if( data[i + 1] != null )
					{
						right = data[i + 1];
					}
				}
				
				if( chkWeaponHaveSkill( left ) || chkWeaponHaveSkill( right ) )
				{
					DeckSkillTurn turn_instance = Instantiate( turn_panel ) as DeckSkillTurn;
					turn_instance.setData( turn, left, right );
					turn_instance.container.UpdateCamera();
					scroll_list.AddItem( turn_instance.container );
				}
			}
		}
		
		GlobalHelper.SetLayerRecursively( gameObject, "LocalPopUp" );
	}
	
	bool chkWeaponHaveSkill( NwDataWeaponData data )
	{
		if( data != null && data.skill != null )
			return true;
		
		return false;
	}
}
