/*
 * Entry point of the deck scene. It waits for the game controller, starts the system background
 * music, background and footer, then decides what the deck header shows. Until the tutorial ends
 * it shows the first cached deck for the tutorial. After that, a one-shot flag set before entering
 * picks a deck from raid, boss or PvP data at NwWeaponConfig.cur_deck_index. With no flag, the
 * deck list is initialized, or the scene restarts through the top connect when the list command is
 * already initialized. When setup continues, the load effect is released and the deck-list
 * first-time message opens.
 */
using UnityEngine;
using System.Collections;

public class DeckMain : MonoBehaviour
{
	public Color bg_color;
	public DeckHeader deck_header;
	public DeckList deck_list;
	
	IEnumerator Start()
	{
		// Polls at each frame end until the game controller reports ready.
		while( !GameController.is_ready )
		{
			yield return new WaitForEndOfFrame();
		}
		
		SoundManager.instance.playBgm( SoundManager.BgmType.SYSTEM );
		
		BackGroundManager.instance.change( BackGroundManager.BgType.BOARD_LIST , bg_color,true );
        FooterManager.instance.show();
		
		_init();
	}
	
	void _init()
	{
		// During the tutorial the cached deck list is used without a request, and its first deck
		// is read directly.
		if( !TutorialManager.isEnd() )
		{
			NwDataEquipmentDeckList list_data = NetworkManager.instance.getNwEquipmentDeckList().getData();
			deck_header.EquipmentMaxCost = list_data.max_equipment_cost;
			deck_header.setTutorialData( list_data.equipment_decks[0] );
			
			LoadEffectManager.instance.release( delegate()
			{
				TutorialManager.instance.checkMsg( 20, 0f, deck_header.deck_edit_scr.showHandObject );
			} );
			return;
		}
		
		if( UserData.is_from_raid_deck )
		{
			// Each from-flag is cleared before use so the next visit to this scene takes the
			// normal path.
			UserData.is_from_raid_deck = false;
			NwDataRaidEnemyData enemy_data = NetworkManager.instance.getNwRaidEnemyData().getData();

			if( enemy_data != null )
			{
				deck_header.EquipmentMaxCost = enemy_data.user.max_equipment_cost;
				deck_header.setFromRaidData( enemy_data.user.equipments[NwWeaponConfig.cur_deck_index] );
			}
			else
			{
				// Missing data raises a negotiation error and returns before the load effect is
				// released.
				AssertManager.instance.setAssertType( AssertManager.AssertType.NEGOTIATION_ERROR );
				return;
			}
		}
		else if( UserData.is_from_boss_deck )
		{
			UserData.is_from_boss_deck = false;
			NwDataQuestBossData list_data = NetworkManager.instance.getNwQuestBossData().getData();
			if( list_data != null )
			{
				deck_header.EquipmentMaxCost = list_data.user.max_equipment_cost;
				deck_header.setFromRaidData( list_data.user.equipments[NwWeaponConfig.cur_deck_index] );
			}
			else
			{
				AssertManager.instance.setAssertType( AssertManager.AssertType.NEGOTIATION_ERROR );
				return;
			}
		}
		else if( UserData.is_from_pvp_deck )
		{
			UserData.is_from_pvp_deck = false;
			NwDataPvPData pvp_data = NetworkManager.instance.getNwPvPData().getData();
			if( pvp_data != null )
			{
				deck_header.EquipmentMaxCost = pvp_data.user.max_equipment_cost;
				deck_header.setFromRaidData( pvp_data.user.equipments[NwWeaponConfig.cur_deck_index] );
			}
			else
			{
				AssertManager.instance.setAssertType( AssertManager.AssertType.NEGOTIATION_ERROR );
			}
		}
		else
		{
			NwEquipmentDeckList deck_list_cmd = NetworkManager.instance.getNwEquipmentDeckList();
			// deck_list.init runs only when the command reports not initialized; otherwise the
			// scene restarts through the top connect and returns without releasing the load effect
			// here.
			if( !deck_list_cmd.isInit() )
			{
				deck_list.init();
			}
			else
			{
				SceneManager.instance.startTopConnect( "Deck", true, null, null, -1L, false );
				return;
			}
		}
		LoadEffectManager.instance.release( delegate()
		{	
			FirstMessageManager.instance.firstMsgOpen( FirstMessageManager.Mode.DECK_LIST );
		} );
	}
}
