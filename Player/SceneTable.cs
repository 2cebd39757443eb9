// The scenes the Unity player would load: scene name -> its root objects ("Type" or "ObjectName:Type"), each followed by the
// values the scene had stored in it ("field.path=value,..."; "/Name" refers to another root, a "pref" field makes a prefab).
using System.Collections.Generic;

namespace Player;

public static class SceneTable
{
	public static readonly Dictionary<string, string[]> Scenes = new Dictionary<string, string[]>
	{
		{ "Boot", new[] { "BootManager" } },
		{ "Login", new[] { "GameController", "LoginManager" } },
		{ "Register", new[] { "RegisterManager", "TransferInputManager", "RegisterCreateNameManager" } },
		{ "Maintenance", new[] { "MaintenanceManager" } },
		{ "SelectJob", new[] { "SelectJobManager" } },
		{ "TutorialResult", new[] { "TutorialResult" } },
		{ "Notice", new[] { "NoticeManager" } },
		{ "MyPage", new[] { "MyPageManager loginbonus_manager.detail_scr.chara_board.txt_message=txt_message" } },
		{ "AreaMap", new[] { "AreaMapManager road_space=40 base_area=base_area_prefab base_area.base_sub_area=base_sub_area_prefab list_item=list_item_prefab story_prefs.left_chara.move_pos=-160,-480 story_prefs.right_chara.move_pos=160,480 story_prefs.skip_wait=0.5 stamp_manager.stamp_objects=stamp_1,stamp_2,stamp_3,stamp_4,stamp_5 stamp_manager.sprites=stamp_sprite_1,stamp_sprite_2,stamp_sprite_3,stamp_sprite_4,stamp_sprite_5" } },
		{ "Quest", new[] { "QuestManager creater=creater roulette=roulette news_stop_time=5 wait_for_start_connect=1 wait_for_min_connect=1 creater.quest_manager=/QuestManager creater.base_floor=base_floor_prefab creater.base_icon=base_icon_prefab roulette.quest_manager=/QuestManager roulette.base_dice=base_dice_prefab roulette.dice_space=60 roulette.accel_power=3000 roulette.max_power=1500 roulette.min_stop_dist=300 roulette.dice_stop_time=1 roulette.min_stop_rate=0.3 roulette.max_stop_rate=0.5 roulette.wait_for_end_anim=0.3 action_manager.quest_manager=/QuestManager action_manager.stamp_manager.stamp_objects=stamp_1,stamp_2,stamp_3,stamp_4,stamp_5 action_manager.stamp_manager.sprites=stamp_sprite_1,stamp_sprite_2,stamp_sprite_3,stamp_sprite_4,stamp_sprite_5 action_manager.battle_manager.card_move_anims=card_move_1,card_move_2,card_move_3,card_move_4 action_manager.battle_manager.card_sprite_anims=card_anim_1,card_anim_2,card_anim_3,card_anim_4 action_manager.battle_manager.card_sprites=card_sprite_1,card_sprite_2,card_sprite_3,card_sprite_4 action_manager.battle_manager.index_1=0 action_manager.battle_manager.index_2=0,1 action_manager.battle_manager.index_3=0,1,2 action_manager.battle_manager.friend_index=3 action_manager.battle_manager.particle_types=particle_bad,particle_good,particle_great,particle_excellent action_manager.levelup_anim_base=levelup_anim_prefab action_manager.detail_manager.detail_datas=detail_center,detail_get_item,detail_get_weapon,detail_levelup recovery_manager.quest_manager=/QuestManager recovery_manager.base_item=base_item_prefab" } },
		{ "QuestBoss", new[] { "QuestBossManager player_deck.base_deck.turn_datas=turn1,turn2,turn3,turn4,turn5" } },
		{ "QuestBossAnim", new[] { "QuestBossAnim" } },
		{ "QuestRaidAnim", new[] { "QuestRaidAnim" } },
		{ "QuestClear", new[] { "QuestClearManager" } },
		{ "Raid", new[] { "Raid:RaidManager" } },
		{ "RaidVS", new[] { "RaidVSManager debug_manager=debug_manager_pref" } },
		{ "PvPVS", new[] { "PvPVSManager" } },
		{ "RaidBattle", new[] { "RaidBattleManager debug_manager=debug_manager_pref skip_time_scale_rate=3 destroy_time_scale_rate=0.25 wait_for_slow=0.2 slow_time=0.4 cutin_anim.play_on_awake=False first_sel_anim.anim_logic.play_on_awake=False last_atk_anim.anim_logic.play_on_awake=False ui_manager.raid_battle_manager=/RaidBattleManager ui_manager.raid_card_manager=/RaidBattleManager/card_manager card_manager.effect_manager=/RaidBattleManager/effect_manager effect_manager.card_manager=/RaidBattleManager/card_manager buf_manager=/RaidBattleManager/ui_manager/buf_manager ui_manager.player_bar=player_bar_front,player_bar_back ui_manager.enemy_bar=enemy_bar_front,enemy_bar_back ui_manager.skill_targets=skill_target1,skill_target2,skill_target3,skill_target4 ui_manager.damage_dealts=damage_first,damage_second,damage_whole ui_manager.dealt_critical_labels=critical_first,critical_second,critical_whole ui_manager.buf_manager.buffDatas=buff1,buff2,buff3,buff4,buff5,buff6,buff7,buff8,buff9,buff10 ui_manager.buf_manager.effect_target_pos=zero,zero,zero,zero card_manager.player_cards=player_card1,player_card2,player_card3,player_card4,player_card5,player_card6,player_card7,player_card8,player_card9,player_card10 card_manager.enemy_cards=enemy_card1,enemy_card2,enemy_card3,enemy_card4,enemy_card5,enemy_card6,enemy_card7,enemy_card8,enemy_card9,enemy_card10 effect_manager.particle_types=particle_common,particle_decrease,particle_skill effect_manager.particle_elements=particle_element1,particle_element2,particle_element3,particle_element4,particle_element5,particle_element6" } },
		{ "RaidResult", new[] { "RaidResultManager debug_manager=debug_manager_pref evolve_anim=evolve_anim_pref skillup_window=skillup_window_pref boards=board_job,board_guild,board_gold,board_point top_labels=label_win,label_lose reward_window.multiple_pos=zero,zero reward_window.frame_board=frame_board1,frame_board2 reward_window.name_board=name_board1,name_board2 reward_window.label_texts=label_text1,label_text2 reward_window.name_texts=name_text1,name_text2 reward_window.item_sprites=item_sprite1,item_sprite2" } },
		{ "PvPResult", new[] { "PvPResultManager level_up_anim.play_on_awake=False rank_up_anim.play_on_awake=False" } },
		{ "GetItemAnim", new[] { "GetItemAnimManager" } },
		{ "RaidList", new[] { "RaidListManager show_list_num=3 scroll_list.orientation=VERTICAL list_item.enemy_label_sizes=zero,zero,zero,zero,zero,zero,zero relieve_timer.mode=RELIEVE" } },
		{ "RaidTop", new[] { "RaidTopManager player_deck.base_deck.turn_datas=turn1,turn2,turn3,turn4,turn5 battle_button=btn_bp1,btn_bp2,btn_bp3 recovery_button=btn_recovery1,btn_recovery2,btn_recovery3 reward_window.reward_board.multiple_pos=zero,zero reward_window.reward_board.frame_board=frame_board1,frame_board2 reward_window.reward_board.name_board=name_board1,name_board2 reward_window.reward_board.label_texts=label_text1,label_text2 reward_window.reward_board.name_texts=name_text1,name_text2 reward_window.reward_board.item_sprites=item_sprite1,item_sprite2" } },
		{ "PvPList", new[] { "PvPListManager btl_cost_star=cost_star1,cost_star2,cost_star3,cost_star4,cost_star5" } },
		{ "PvPTop", new[] { "PvPTopManager player_deck.base_deck.turn_datas=turn1,turn2,turn3,turn4,turn5" } },
		{ "Guild", new[] { "GuildTop:GuildManager _create_prefab=create_prefab:GuildCreateManager _create_prefab.btn_create.cb_object=/GuildTop/create_prefab _create_prefab.btn_create.cb_push_method=cb_create _entry_prefab=entry_prefab:GuildJoinManager _invite_list_prefab=invite_list_prefab:GuildInvitedListManager _setting_prefab=setting_prefab:GuildSettingManager _expuls_prefab=expuls_prefab:ExpulsionManager _post_prefab=post_prefab:PostListManager _member_prefab=member_prefab:GuildMemberListManager" } },
		{ "PlayerSearch", new[] { "PlayerSearchManager" } },
		{ "Shop", new[] { "ShopMain" } },
		{ "Coin", new[] { "CoinBoard" } },
		{ "Gacha", new[] { "GachaManager" } },
		{ "GachaAnim", new[] {
			"GachaAnimManager skip_time_scale=4"
			+ " result_manager.base_item.status_board.status_value=status_value"
			+ " result_manager.base_item.status_board.status_text=lv,exp,type,attribute,cost,point,critical,skill,skill_example,sell,limitbreak,heavy"
			+ " result_manager.base_item.status_board.exp_value=exp_value result_manager.base_item.status_board.exp_bar=exp_bar"
			+ " result_manager.simgle_item.status_board.status_value=status_value"
			+ " result_manager.simgle_item.status_board.status_text=lv,exp,type,attribute,cost,point,critical,skill,skill_example,sell,limitbreak,heavy"
			+ " result_manager.simgle_item.status_board.exp_value=exp_value result_manager.simgle_item.status_board.exp_bar=exp_bar",
		} },
		{ "Present", new[] { "PresentMain" } },
		{ "Inventory", new[] { "InventoryMain upper_frame_size=96,136" } },
		{ "PackageSell", new[] { "PackageSellManager" } },
		{ "PackageSend", new[] { "PackSendStorageManager" } },
		{ "Storage", new[] { "StorageManager weapon_list.weapon_list_helper.scroll_list.touch_manager=touch_manager" } },
		{ "CompositionEnhancement", new[] { "CompositionEnhancementManager cards=card_0,card_1,card_2,card_3,card_4 limitbreak_icon=limitbreak_0,limitbreak_1,limitbreak_2,limitbreak_3,limitbreak_4 need_money_color=white,gray weapon_list.weapon_list_helper.scroll_list.touch_manager=touch_manager status_board.status_text=txt_level,txt_exp,txt_type,txt_element,txt_cost,txt_attack,txt_critical,txt_skill_name,txt_skill_description,txt_sell_price,txt_limitbreak_count,txt_heavy base_anim.anim_prefs=anim base_anim.anim_prefs.anim_logic=/CompositionEnhancementManager/base_anim/anim base_anim.anim_prefs.anim_logic.play_on_awake=False base_anim.anim_prefs.anim_logic.anim_data=anim_0 base_anim.anim_prefs.left_data=obj base_anim.anim_prefs.right_data=obj base_anim.skip_time_scale=4 base_anim.levelup_time=1 base_anim.wait_for_levelup_time=0.5" } },
		{ "CompositionEvolution", new[] { "CompositonEvolutionManager money_text_color=white,gray status_board.status_text=txt_level,txt_exp,txt_type,txt_element,txt_cost,txt_attack,txt_critical,txt_skill_name,txt_skill_description,txt_sell_price,txt_limitbreak_count,txt_heavy evol_status_board.base_select.card.DeckEditCard.sprite=sprite evol_status_board.base_select.card.DeckEditCard.shining_card=shining_card weapon_result_window.GetWeaponWindow.status_board.status_text=txt_level,txt_exp,txt_type,txt_element,txt_cost,txt_attack,txt_critical,txt_skill_name,txt_skill_description,txt_sell_price,txt_limitbreak_count,txt_heavy evol_status_board.base_select.card.DeckEditCard.cardBase=cardBase evol_status_board.status_board.status_text=txt_level,txt_exp,txt_type,txt_element,txt_cost,txt_attack,txt_critical,txt_skill_name,txt_skill_description,txt_sell_price,txt_limitbreak_count,txt_heavy base_anim.anim_prefs=anim base_anim.anim_prefs.anim_logic=/CompositonEvolutionManager/base_anim/anim base_anim.anim_prefs.anim_logic.play_on_awake=False base_anim.anim_prefs.anim_logic.anim_data=anim_0 base_anim.anim_prefs.left_data=obj base_anim.anim_prefs.right_data=obj base_anim.skip_time_scale=4" } },
		{ "Deck", new[] {
			"DeckMain deck_header=/DeckHeader deck_list=/DeckList",
			"DeckHeader deck_list_scr=/DeckList deck_edit_scr=/DeckEdit deck_weapon_list_scr=/DeckWeaponList",
			"DeckList deck_header=/DeckHeader btn_delete.cb_object=/DeckList btn_delete.cb_push_method=deleteDeck deck_data=deck_data_prefab deck_data.DeckDataContainer.turn_datas=turn_0,turn_1,turn_2,turn_3,turn_4",
			"DeckEdit deck_header=/DeckHeader deck_drag_manager=/DeckEdit deck_drag_manager.deck_edit_scr=/DeckEdit deck_weapon_list_scr=/DeckWeaponList detail_window=detail_window_prefab cards=card_0,card_1,card_2,card_3,card_4,card_5,card_6,card_7,card_8,card_9 turn_status=turn_0,turn_1,turn_2,turn_3,turn_4",
			"DeckWeaponList deck_header_scr=/DeckHeader deck_edit_scr=/DeckEdit detail_window=detail_window_prefab",
		} },
		{ "Job", new[] { "JobMain detail_scr=/JobDetail", "JobDetail avatarList=/AvatarList", "AvatarList base_avatar=base_avatar_prefab" } },
		{ "Favorite", new[] { "FavoriteMain favorite_container=favorite_container_prefab favorite_container.scroll_item=/FavoriteMain/favorite_container_prefab" } },
		{ "Status", new[] {
			"StatusMain header_scr=/StatusHeader info_obj=/StatusInfo",
			"StatusHeader main_scr=/StatusMain greet_scr=/GreetList",
			"StatusInfo",
			"GreetList container_obj=container_prefab container_obj.scroll_item=/GreetList/container_prefab",
		} },
		{ "Award", new[] { "AwardMain award_item=award_item_prefab" } },
		{ "Option", new[] { "OptionManager snd_onoff_colors=white,gray snd_onoff_text_color=white,gray" } },
		{ "Album", new[] { "AlbamManager" } },
		{ "Ranking", new[] { "RankingManager" } },
		{ "Help", new[] { "HelpManager" } },
		{ "Invite", new[] { "InviteManager" } },
		{ "WebView", new string[0] },
		{ "WebViewFooter", new string[0] },
	};
}
