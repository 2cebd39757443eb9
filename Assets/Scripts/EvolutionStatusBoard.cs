/*
 * Represents one evolution target in the scroll list: setData fills its own base and status
 * boards, setCardActive greys or restores its card, and setNoMoneyTextRecursively toggles the
 * shortage label.
 */
using UnityEngine;
/**
 * 進化先ステータスボード
 */
public class EvolutionStatusBoard : MonoBehaviour 
{
	public UIListItemContainer container;
	public BaseSelect base_select;
	public StatusBoard status_board;
	
	public DeckEditCard card;
	
	public void setData(NwDataWeaponData data)
	{
		base_select.setData(data);
		status_board.setData(data);
	}
	
	public void setCardActive(bool isActive)
	{
		if(isActive){
			card.setColorDefault();
		}else{
			card.setColorGray();
		}
	}
	
	public void setNoMoneyTextRecursively(bool isActive)
	{
		status_board.no_money_text.SetActive(isActive);
	}
}
