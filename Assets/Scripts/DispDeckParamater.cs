/*
 * Writes a deck's attack, defense, cost and speed into text fields, using inline color tags to
 * highlight the cost when it exceeds the maximum.
 */
using UnityEngine;

public class DispDeckParamater : MonoBehaviour
{
	public SpriteText	txt_cost;
	public SpriteText	txt_attack;
	public SpriteText	txt_defense;
	public SpriteText	txt_speed;
	
	public void refreshParam( DeckParamater param )
	{
		string normal_color = "[#322828]";
		string ragne_over_color;
		
		// Only a total strictly above the max is highlighted. The tag after the total switches
		// back to normal, so for total 52 and max 50 only 52 is highlighted.
		if( param._total_equip_cost > param._max_equip_cost )
			ragne_over_color = "[#FF0000]";
		else
			ragne_over_color = normal_color;

		txt_attack.Text = param._total_attack_point.ToString();
		txt_defense.Text = param._total_defense_point.ToString();
		txt_cost.Text = ragne_over_color + param._total_equip_cost + normal_color + "/" + param._max_equip_cost;

		// A null speed rank is shown as the fixed text SSS.
		if( param._total_speed_rank == null )
		{
			txt_speed.Text = "SSS";
		}
		else
		{
			txt_speed.Text = param._total_speed_rank;
		}
	}
}
