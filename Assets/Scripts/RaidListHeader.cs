/*
 * Writes the composition rank into a localized format string and shows money as its plain decimal
 * value.
 */
using UnityEngine;

public class RaidListHeader : MonoBehaviour
{
	public SpriteText composition_text;

	public SpriteText money_text;

	public void setData (int compositionRank, int money)
	{
		composition_text.Text = string.Format (TextManager.getText ("raid_list_header_composition"), compositionRank);
		money_text.Text = money.ToString ();
	}
}
