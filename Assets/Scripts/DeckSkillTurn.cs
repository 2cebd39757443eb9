/*
 * Builds one turn's row from the localized turn label and a stacked DeckSkillPanel for each of the
 * left and right weapons that has a skill.
 */
using UnityEngine;

public class DeckSkillTurn : MonoBehaviour
{
	public UIListItemContainer container;
	public SpriteText turn_name;
	public DeckSkillPanel skill_panel;
	
	int set_cnt = 0;
	
	public void setData( int turn, NwDataWeaponData left, NwDataWeaponData right )
	{
		turn_name.Text = string.Format( TextManager.getText( "deck_skill_turn" ), turn );
		
		if( left != null )
		{
			createSkillPanel( turn, left );
		}
		
		if( right != null )
		{
			createSkillPanel( turn, right );
		}
	}
	
	/// <summary>
	/// Panels stack downward 58 units apart by set_cnt, which counts only weapons that produced a
	/// panel, so a lone right-hand skill takes the top place. Activity is checked for this turn
	/// number.
	/// </summary>
	void createSkillPanel( int turn, NwDataWeaponData data )
	{
		if( data.skill != null )
		{
			DeckSkillPanel spanel = Instantiate( skill_panel ) as DeckSkillPanel;
			spanel.transform.parent = gameObject.transform;
			Vector3 pos = spanel.transform.localPosition;
			pos.y -= 58 * set_cnt;
			spanel.transform.localPosition = pos;
			spanel.setData( data, data.skill.isActive( turn ) );
			set_cnt++;
		}
	}
}
