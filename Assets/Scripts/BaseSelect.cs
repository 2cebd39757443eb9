/*
 * Holds one weapon for a base-selection slot. setData shows the weapon's name with its rarity and
 * puts it on the attached DeckEditCard with index -1. isCardSet reports whether that card
 * currently holds data.
 */
using UnityEngine;

public class BaseSelect : MonoBehaviour
{

	public GameObject card;

	public SpriteText base_name;

	private NwDataWeaponData _data;

	public void setData(NwDataWeaponData data)
	{
		_data = data;
		base_name.Text = NwWeaponConfig.getWeaponNameWithRariry(data);
		card.GetComponent<DeckEditCard>().setData(-1, _data);
	}

	public bool isCardSet
	{
		get
		{
			return (null != card.GetComponent<DeckEditCard>().getData());
		}
	}
	
	
	public NwDataWeaponData getData()
	{
		return _data;
	}
}
