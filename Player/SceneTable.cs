// The scenes the Unity player would load: scene name -> its root objects ("Type" or "ObjectName:Type"; "Root/Name:Type" is a child
// of an earlier root), each followed by the values the scene had stored in it ("field.path=value,..."; a number in the path is an
// array element; "/Name" refers to another root, a "pref" field makes a prefab).
using System.Collections.Generic;
using System.Linq;

namespace Player;

/// <summary>
/// Builds, once at type initialization, the setup that Program.Boot copies into Host.Scenes: one
/// array of root entries per scene name. Small helpers build repeated fragments. Wire produces a
/// button's target-and-method pair, Cards repeats Wire for numbered card slots, Bar names a scroll
/// bar's two parts, Icons lists numbered icon paths, and WeaponList bundles the weapon-list wiring
/// shared by several scenes. Kinds, TopDeck and StatusText are shared values. Every fragment starts
/// with a space so it can be appended directly after a root's first token. Kinds is a static field
/// declared above Scenes, and static initializers run in declaration order, so moving it below
/// Scenes would leave it null there and the pict_size values would come out empty.
/// </summary>
public static class SceneTable
{
	// a button's link, as the scene stored it: LHButton cb_object / cb_push_method
	static string Wire(string button, string target, string method) { return " " + button + ".cb_object=" + target + " " + button + ".cb_push_method=" + method; }

	// the weapon card slots (cards=card_0,...) that call their DeckEditCard.touchMe
	static string Cards(string root, int n) { return string.Concat(Enumerable.Range(0, n).Select(i => Wire("cards." + i + ".LHButton", root + "/card_" + i, "touchMe"))); }

	// the parts a list's scroll bar reads
	static string Bar(string list) { return " " + list + ".scroll_bar.hide_anim=hide_anim " + list + ".scroll_bar.bar_sprite=bar_sprite"; }

	// a picture size for each item kind (NwItemConfig.ItemKind); zero keeps the texture's own size
	static readonly string Kinds = string.Join(",", Enumerable.Repeat("zero", 11));

	// the deck board of the battle tops (RaidTop, QuestBoss, PvPTop)
	const string TopDeck = " player_deck.base_deck=base_deck_prefab player_deck.base_deck.turn_datas=turn1,turn2,turn3,turn4,turn5 player_deck.skill_window=skill_window_prefab";

	// a bad-status board's icons in the raid battle, kept under its UI
	static string Icons(string field, string name, int n)
	{
		// This produces one assignment whose value lists absolute paths numbered from 1.
		// Icons("player_def_status.def_status_obj", "player_def", 3) gives "
		// ui_manager.buf_manager.player_def_status.def_status_obj=/RaidBattleManager/ui_manager/player_def1,…/player_def2,…/player_def3".
		// The root path is fixed to RaidBattleManager, so it fits only the RaidBattle scene, and n
		// = 0 leaves the value empty.
		return " ui_manager.buf_manager." + field + "=" + string.Join(",", Enumerable.Range(1, n).Select(i => "/RaidBattleManager/ui_manager/" + name + i));
	}

	/// <summary>
	/// These twelve names are used as status_board.status_text three times: once in
	/// CompositionEnhancement and twice in CompositionEvolution, in the evolution status board and
	/// the weapon result window. Being const, the concatenations with it are done at compile time.
	/// </summary>
	const string StatusText = "txt_level,txt_exp,txt_type,txt_element,txt_cost,txt_attack,txt_critical,txt_skill_name,txt_skill_description,txt_sell_price,txt_limitbreak_count,txt_heavy";

	// the weapon list of the inventory-like scenes (WeaponListManager at the root's field)
	static string WeaponList(string field, string root)
	{
		// field is the path to the WeaponListManager field inside the root's values, and root is
		// the absolute path of the object that holds the list parts. Each link targets root plus
		// the part's name. WeaponList("weapon_list", "/StorageManager/weapon_list") links
		// weapon_list.storage_ctrl.left_btn to /StorageManager/weapon_list/storage_ctrl with
		// pushLeft. Six scenes use it: Inventory, PackageSell, PackageSend, Storage and both
		// Composition scenes.
		return " " + field + ".weapon_list_helper.scroll_list.touch_manager=touch_manager" + Wire(field + ".select_ctrl_prefab.btn_fix.LHButton", root + "/select_ctrl_prefab", "pushFix")
			+ Wire(field + ".select_ctrl_prefab.btn_clr.LHButton", root + "/select_ctrl_prefab", "pushClear")
			+ Wire(field + ".weapon_item_prefab.WeaponListItem.sprite.LHButton", root + "/weapon_item_prefab", "touchMe")
			+ Wire(field + ".detail_window_prefab.btn_select", root + "/detail_window_prefab", "pushSelect") + Wire(field + ".detail_window_prefab.btn_close", root + "/detail_window_prefab", "closeAnim")
			+ Wire(field + ".detail_window_prefab.btn_send.LHButton", root + "/detail_window_prefab", "pushSend")
			+ Wire(field + ".storage_ctrl.left_btn", root + "/storage_ctrl", "pushLeft") + Wire(field + ".storage_ctrl.right_btn", root + "/storage_ctrl", "pushRight")
			+ Wire(field + ".storage_ctrl.btn_txt.LHButton", root + "/storage_ctrl", "pushPaging");
	}

	/// <summary>
	/// The keys are the names passed to Host.LoadScene, and Boot opens "Boot" first. The collection
	/// initializer calls Add, so a repeated key would throw while the type initializes. WebView and
	/// WebViewFooter map to empty arrays and load with no roots. In "Raid:RaidManager" and
	/// "GuildTop:GuildManager" the object name differs from the type. Deck, Job and Status list
	/// several roots whose values point at each other with "/Name".
	/// </summary>
	public static readonly Dictionary<string, string[]> Scenes = new Dictionary<string, string[]>
	{
		{ "Boot", new[] { "BootManager" } },
		{ "Login", new[] { "GameController", "GameController/WebviewWindowManager:WebviewWindowManager base_window=base_window_prefab"
			+ Wire("base_window.button_close", "/GameController/WebviewWindowManager/base_window_prefab", "cb_close"),
			"GameController/RenderTextureManager:RenderTextureManager base_sprite=base_sprite_prefab",
			"GameController/TutorialManager:TutorialManager message_prefab.close_button.is_tutorial_use=True" + Wire("message_prefab.close_button", "/GameController/TutorialManager/message_prefab", "cb_pushNext"),
			"GameController/FirstMessageManager:FirstMessageManager" + Wire("help_msg_prefs.close_button", "/GameController/FirstMessageManager/help_msg_prefs", "cb_pushNext"), "LoginManager" + Wire("touch_screen_obj", "/LoginManager", "cbTouchScreen") } },
		{ "Register", new[] { "RegisterManager" + Wire("touch_blocker.LHButton", "/RegisterManager", "touchBlocker") + " touch_blocker.LHButton.cb_press_method=pressBlocker touch_blocker.LHButton.cb_release_method=releaseBlocker", "TransferInputManager" + Wire("btn_transfer", "/TransferInputManager", "pushTransfer"),
			"RegisterCreateNameManager local_window=local_window_prefab" + Wire("confirm_btn", "/RegisterCreateNameManager", "pushConform") } },
		{ "Maintenance", new[] { "MaintenanceManager" } },
		{ "SelectJob", new[] { "SelectJobManager job_container=job_container_prefab" } },
		{ "TutorialResult", new[] { "TutorialResult item_num=3 base_item=base_item_prefab base_item.item=/TutorialResult/base_item_prefab touch_hand=touch_hand_prefab" } },
		{ "Notice", new[] { "NoticeManager" } },
		{ "MyPage", new[] { "MyPageManager base_badge=base_badge_prefab news_text=news_text_prefab card_manager.base_card=base_card_prefab card_manager.base_card.card_shining=card_shining_prefab"
			+ " loginbonus_manager=loginbonus_prefab loginbonus_manager.items=item_1,item_2,item_3,item_4,item_5" + Wire("loginbonus_manager.detail_button", "/MyPageManager/loginbonus_prefab", "cb_pushDetail")
			+ " loginbonus_manager.detail_scr=detail_prefab loginbonus_manager.detail_scr.chara_board.txt_message=txt_message"
			+ " loginbonus_manager.detail_scr.item_boards=board_1,board_2,board_3 loginbonus_manager.detail_scr.item_sprites=sprite_1,sprite_2,sprite_3"
			+ " loginbonus_manager.detail_scr.item_texts=text_1,text_2,text_3 loginbonus_manager.detail_scr.board_pos=zero,zero,zero"
			+ Wire("quest_button", "/MyPageManager", "cb_pushQuest") + Wire("event_quest_button", "/MyPageManager", "cb_pushEventQuest") } },
		{ "AreaMap", new[] { "AreaMapManager road_space=40 base_area=base_area_prefab base_area.base_sub_area=base_sub_area_prefab list_item=list_item_prefab list_item.item=/AreaMapManager/list_item_prefab story_prefs.left_chara.move_pos=-160,-480 story_prefs.right_chara.move_pos=160,480 story_prefs.skip_wait=0.5 stamp_manager.stamp_objects=stamp_1,stamp_2,stamp_3,stamp_4,stamp_5 stamp_manager.sprites=stamp_sprite_1,stamp_sprite_2,stamp_sprite_3,stamp_sprite_4,stamp_sprite_5"
			+ " weapon_window=weapon_window_prefab road_trans=road_trans_prefab area_label_text=area_label_text_prefab"
			+ Wire("change_button.LHButton", "/AreaMapManager", "cb_pushChangeContinent") + Wire("btn_reread", "/AreaMapManager", "pushReread") + Wire("story_prefs.next_button", "/AreaMapManager/story_prefs", "cb_pushNext")
			+ Wire("story_prefs.skip_button.LHButton", "/AreaMapManager/story_prefs", "pushSkip") + Wire("map_filter.LHButton", "/AreaMapManager", "cb_mapFilter") + Wire("btn_back.LHButton", "/AreaMapManager", "cb_backAreaSelect")
			+ Wire("base_area.main_area_sprite.LHButton", "/AreaMapManager/base_area_prefab", "cb_pushMain") + Wire("base_area.base_sub_area.sprite.LHButton", "/AreaMapManager/base_area_prefab/base_sub_area_prefab", "cb_pushSub") } },
		{ "Quest", new[] { "QuestManager creater=creater roulette=roulette news_stop_time=5 wait_for_start_connect=1 wait_for_min_connect=1 creater.quest_manager=/QuestManager creater.base_floor=base_floor_prefab creater.base_icon=base_icon_prefab roulette.quest_manager=/QuestManager roulette.base_dice=base_dice_prefab roulette.dice_space=60 roulette.accel_power=3000 roulette.max_power=1500 roulette.min_stop_dist=300 roulette.dice_stop_time=1 roulette.min_stop_rate=0.3 roulette.max_stop_rate=0.5 roulette.wait_for_end_anim=0.3 action_manager.quest_manager=/QuestManager action_manager.stamp_manager.stamp_objects=stamp_1,stamp_2,stamp_3,stamp_4,stamp_5 action_manager.stamp_manager.sprites=stamp_sprite_1,stamp_sprite_2,stamp_sprite_3,stamp_sprite_4,stamp_sprite_5 action_manager.battle_manager.card_move_anims=card_move_1,card_move_2,card_move_3,card_move_4 action_manager.battle_manager.card_sprite_anims=card_anim_1,card_anim_2,card_anim_3,card_anim_4 action_manager.battle_manager.card_sprites=card_sprite_1,card_sprite_2,card_sprite_3,card_sprite_4 action_manager.battle_manager.index_1=0 action_manager.battle_manager.index_2=0,1 action_manager.battle_manager.index_3=0,1,2 action_manager.battle_manager.friend_index=3 action_manager.battle_manager.particle_types=particle_bad,particle_good,particle_great,particle_excellent action_manager.levelup_anim_base=levelup_anim_prefab action_manager.detail_manager.detail_datas=detail_center,detail_get_item,detail_get_weapon,detail_levelup recovery_manager.quest_manager=/QuestManager recovery_manager.base_item=base_item_prefab recovery_manager.base_item.list_container=/QuestManager/recovery_manager/base_item_prefab"
			+ " news_text=news_text_prefab creater.get_material_particle=get_material_particle_prefab action_manager.stamp_manager.get_material_particle=get_material_particle_prefab"
			+ " action_manager.battle_manager.dot_particle=dot_particle_prefab action_manager.battle_manager.tex_particle=tex_particle_prefab action_manager.battle_manager.star_particle=star_particle_prefab"
			+ " action_manager.composition_manager=composition_manager_prefab action_manager.get_weapon_window=get_weapon_window_prefab action_manager.avatar_window=avatar_window_prefab"
			+ " action_manager.friend_manager.card_manager.base_card=base_card_prefab action_manager.friend_manager.card_manager.base_card.card_sprite=card_sprite"
			+ " action_manager.friend_manager.card_manager.base_card.card_shining=card_shining_prefab action_manager.friend_manager.card_manager.base_card.front_card=front_card"
			+ " action_manager.friend_manager.card_manager.base_card.back_card=back_card action_manager.friend_manager.card_manager.base_card.card_particle=card_particle"
			+ Wire("retire_button", "/QuestManager", "cb_pushRetire") + Wire("action_manager.detail_manager.delete_button", "/QuestManager/action_manager/detail_manager", "cb_pushDelete") + " action_manager.detail_manager.delete_button.is_tutorial_use=True"
			+ Wire("action_manager.friend_manager.continue_button", "/QuestManager/action_manager/friend_manager", "cb_pushContinue")
			+ Wire("action_manager.friend_manager.favorite_button", "/QuestManager/action_manager/friend_manager", "cb_pushFavorite")
			+ Wire("action_manager.friend_manager.greeting_button", "/QuestManager/action_manager/friend_manager", "cb_pushGreeting")
			+ Wire("zoom_button.LHButton", "/QuestManager", "cb_pushZoom") + Wire("news_label.LHButton", "/QuestManager", "cb_pushNotice")
			+ Wire("touch_screen.LHButton", "/QuestManager", "cb_pushQuest") + " touch_screen.LHButton.is_tutorial_use=True" + Wire("recovery_manager.positiveButtonCollider.LHButton", "/QuestManager/recovery_manager", "cb_pushYes") + Wire("recovery_manager.negativeButtonCollider.LHButton", "/QuestManager/recovery_manager", "cb_pushNo") } },
		{ "QuestBoss", new[] { "QuestBossManager touch_hand=touch_hand_prefab" + TopDeck } },
		{ "QuestBossAnim", new[] { "QuestBossAnim" } },
		{ "QuestRaidAnim", new[] { "QuestRaidAnim crack_sprite=crack_sprite_prefab" } },
		{ "QuestClear", new[] { "QuestClearManager touch_hand=touch_hand_prefab" } },
		{ "Raid", new[] { "Raid:RaidManager" } },
		{ "RaidVS", new[] { "RaidVSManager debug_manager=debug_manager_pref" } },
		{ "PvPVS", new[] { "PvPVSManager" } },
		{ "RaidBattle", new[] { "RaidBattleManager debug_manager=debug_manager_pref skip_time_scale_rate=3 destroy_time_scale_rate=0.25 wait_for_slow=0.2 slow_time=0.4 cutin_anim.play_on_awake=False first_sel_anim=first_sel_anim_prefab first_sel_anim.anim_logic.play_on_awake=False last_atk_anim=last_atk_anim_prefab last_atk_anim.damage_effect=damage_effect_prefab last_atk_anim.anim_logic.play_on_awake=False help_message=help_message_prefab ui_manager.raid_battle_manager=/RaidBattleManager ui_manager.raid_card_manager=/RaidBattleManager/card_manager card_manager.effect_manager=/RaidBattleManager/effect_manager effect_manager.card_manager=/RaidBattleManager/card_manager buf_manager=/RaidBattleManager/ui_manager/buf_manager ui_manager.buf_manager.raid_battle_manager=/RaidBattleManager ui_manager.buf_manager.cure_effect=cure_effect_prefab ui_manager.skill_label=skill_label_prefab ui_manager.player_bar=player_bar_front,player_bar_back ui_manager.enemy_bar=enemy_bar_front,enemy_bar_back ui_manager.skill_targets=skill_target1,skill_target2,skill_target3,skill_target4 ui_manager.damage_dealts=damage_first,damage_second,damage_whole ui_manager.dealt_critical_labels=critical_first,critical_second,critical_whole ui_manager.buf_manager.buffDatas=buff1,buff2,buff3,buff4,buff5,buff6,buff7,buff8,buff9,buff10 ui_manager.buf_manager.effect_target_pos=zero,zero,zero,zero card_manager.player_cards=player_card1,player_card2,player_card3,player_card4,player_card5,player_card6,player_card7,player_card8,player_card9,player_card10 card_manager.enemy_cards=enemy_card1,enemy_card2,enemy_card3,enemy_card4,enemy_card5,enemy_card6,enemy_card7,enemy_card8,enemy_card9,enemy_card10 effect_manager.particle_types=particle_common,particle_decrease,particle_skill effect_manager.particle_elements=particle_element1,particle_element2,particle_element3,particle_element4,particle_element5,particle_element6 effect_manager.dot_particle=dot_particle_prefab effect_manager.tex_particle=tex_particle_prefab effect_manager.star_particle=star_particle_prefab"
			+ " player_shake_anim=player_shake_anim player_avoid_anim=player_avoid_anim enemy_shake_anim=enemy_shake_anim enemy_wait_anims=enemy_wait_anim1,enemy_wait_anim2,enemy_wait_anim3,enemy_wait_anim4 recovery_chara_anim=recovery_chara_anim"
			+ Icons("player_bad_status.bad_status_obj", "player_bad", 4) + Icons("player_bad_status.def_status_obj", "player_def", 3)
			+ Icons("enemy_bad_status.bad_status_obj", "enemy_bad", 4) + Icons("enemy_bad_status.def_status_obj", "enemy_def", 3)
			+ Wire("skip_button.LHButton", "/RaidBattleManager", "_startSkip") + Wire("help_message.HelpMessage.close_button", "/RaidBattleManager/help_message_prefab", "cb_pushNext") } },
		{ "RaidResult", new[] { "RaidResultManager debug_manager=debug_manager_pref evolve_anim=evolve_anim_pref skillup_window=skillup_window_pref help_message=help_message_prefab boards=board_job,board_guild,board_gold,board_point top_labels=label_win,label_lose reward_window.multiple_pos=zero,zero reward_window.frame_board=frame_board1,frame_board2 reward_window.name_board=name_board1,name_board2 reward_window.label_texts=label_text1,label_text2 reward_window.name_texts=name_text1,name_text2 reward_window.item_sprites=item_sprite1,item_sprite2"
			+ " evolve_anim.evolve_first_anim.wait_time=1 evolve_anim.evolve_second_anim.wait_time=1 evolve_anim.evolve_loop_anim.wait_time=12 evolve_anim.evolve_stop_anim.wait_time=1 evolve_anim.evolve_finish_anim.wait_time=2"
			+ Wire("button_quest.LHButton", "/RaidResultManager", "cb_pushNext") + Wire("button_retry.LHButton", "/RaidResultManager", "cb_pushNext")
			+ Wire("help_message.HelpMessage.close_button", "/RaidResultManager/help_message_prefab", "cb_pushNext") } },
		{ "PvPResult", new[] { "PvPResultManager level_up_anim.play_on_awake=False rank_up_anim.play_on_awake=False" + Wire("btn_fix", "/PvPResultManager", "pushFix") } },
		{ "GetItemAnim", new[] { "GetItemAnimManager" } },
		{ "RaidList", new[] { "RaidListManager show_list_num=3 scroll_list.orientation=VERTICAL list_item=list_item_prefab list_item.item=/RaidListManager/list_item_prefab list_item.enemy_label_sizes=zero,zero,zero,zero,zero,zero,zero relieve_timer.mode=RELIEVE"
			+ " all_receive_result_window=all_receive_result_window_prefab all_receive_result_window.AllReceiveResultWindow.list_item=list_item_prefab"
			+ " all_receive_result_window.AllReceiveResultWindow.list_item.item=/RaidListManager/all_receive_result_window_prefab/list_item_prefab all_receive_result_window.AllReceiveResultWindow.list_item.pict_size=" + Kinds
			+ Wire("list_item.next_button.LHButton", "/RaidListManager/list_item_prefab", "cb_pushNext") + Wire("btn_all_receive", "/RaidListManager", "cb_pushAllRecive")
			+ Wire("list_item.player_sprite.LHButton", "/RaidListManager/list_item_prefab", "cb_pushDetail") } },
		{ "RaidTop", new[] { "RaidTopManager battle_button=btn_bp1,btn_bp2,btn_bp3 recovery_button=btn_recovery1,btn_recovery2,btn_recovery3 reward_window.reward_board.multiple_pos=zero,zero reward_window.reward_board.frame_board=frame_board1,frame_board2 reward_window.reward_board.name_board=name_board1,name_board2 reward_window.reward_board.label_texts=label_text1,label_text2 reward_window.reward_board.name_texts=name_text1,name_text2 reward_window.reward_board.item_sprites=item_sprite1,item_sprite2"
			+ TopDeck + " touch_hand=touch_hand_prefab history_manager.history_item=history_item_prefab history_manager.history_item.item=/RaidTopManager/history_manager/history_item_prefab"
			+ " greeting_manager.base_item=base_item_prefab greeting_manager.base_item.item=/RaidTopManager/greeting_manager/base_item_prefab" + Bar("history_manager.scroll_list") + Bar("greeting_manager.scroll_list")
			+ " recovery_manager.base_item=base_item_prefab recovery_manager.base_item.list_container=/RaidTopManager/recovery_manager/base_item_prefab"
			+ Wire("return_button", "/RaidTopManager", "cb_pushReturn") + Wire("reward_button", "/RaidTopManager", "cb_pushReward")
			+ Wire("battle_button.0", "/RaidTopManager", "cb_pushBp1") + Wire("battle_button.1", "/RaidTopManager", "cb_pushBp2") + Wire("battle_button.2", "/RaidTopManager", "cb_pushBp3")
			+ Wire("recovery_manager.positiveButtonCollider.LHButton", "/RaidTopManager/recovery_manager", "cb_pushYes") + Wire("recovery_manager.negativeButtonCollider.LHButton", "/RaidTopManager/recovery_manager", "cb_pushNo") } },
		{ "PvPList", new[] { "PvPListManager btl_cost_star=cost_star1,cost_star2,cost_star3,cost_star4,cost_star5 list_item=list_item_prefab" + Wire("list_item.sprite.LHButton", "/PvPListManager/list_item_prefab", "cb_pushDetail") } },
		{ "PvPTop", new[] { "PvPTopManager recovery_manager.base_item=base_item_prefab recovery_manager.base_item.list_container=/PvPTopManager/recovery_manager/base_item_prefab" + TopDeck + Wire("btn_start", "/PvPTopManager", "pushStart")
			+ Wire("recovery_manager.positiveButtonCollider.LHButton", "/PvPTopManager/recovery_manager", "cb_pushYes") + Wire("recovery_manager.negativeButtonCollider.LHButton", "/PvPTopManager/recovery_manager", "cb_pushNo") } },
		{ "Guild", new[] { "GuildTop:GuildManager _create_prefab=create_prefab:GuildCreateManager" + Wire("_create_prefab.btn_create", "/GuildTop/create_prefab", "cb_create")
			+ " _entry_prefab=entry_prefab:GuildJoinManager _entry_prefab.player_board=player_board_prefab _invite_list_prefab=invite_list_prefab:GuildInvitedListManager _invite_list_prefab.guild_board=guild_board_prefab"
			+ " _entry_prefab.player_board.scroll_item=/GuildTop/entry_prefab/player_board_prefab _invite_list_prefab.guild_board.scroll_item=/GuildTop/invite_list_prefab/guild_board_prefab"
			+ " _setting_prefab=setting_prefab:GuildSettingManager" + Wire("_setting_prefab.btn_name", "/GuildTop/setting_prefab", "cb_name_chg")
			+ Wire("_entry_prefab.btn_entry.LHButton", "/GuildTop/entry_prefab", "touchEntry") + Wire("_entry_prefab.btn_invite.LHButton", "/GuildTop/entry_prefab", "touchInvite")
			+ Wire("_invite_list_prefab.btn_entry.LHButton", "/GuildTop/invite_list_prefab", "touchEntry") + Wire("_invite_list_prefab.btn_invite.LHButton", "/GuildTop/invite_list_prefab", "touchInvite")
			+ Wire("_setting_prefab.btn_comment", "/GuildTop/setting_prefab", "cb_comment_chg") + Wire("_setting_prefab.btn_dissolve", "/GuildTop/setting_prefab", "cb_dismissal")
			+ " _expuls_prefab=expuls_prefab:ExpulsionManager _expuls_prefab.player_board=player_board_prefab _post_prefab=post_prefab:PostListManager _post_prefab.post_board=post_board_prefab"
			+ " _member_prefab=member_prefab:GuildMemberListManager _member_prefab.player_board=player_board_prefab"
			+ string.Concat(new[] { "_entry_prefab", "_invite_list_prefab", "_expuls_prefab", "_post_prefab", "_member_prefab" }.Select(p => Bar(p + ".scroll_list")))
			+ " mine_page_manager.btn_purge=/GuildTop/mine_page_manager/master_menu/btn_purge mine_page_manager.btn_setting=/GuildTop/mine_page_manager/master_menu/btn_setting mine_page_manager.btn_invite=/GuildTop/mine_page_manager/master_menu/btn_invite"
			+ Wire("mine_page_manager.btn_setting", "/GuildTop", "cb_master_cmd") + Wire("mine_page_manager.btn_invite", "/GuildTop", "cb_entry") + Wire("mine_page_manager.btn_purge", "/GuildTop", "cb_expulsion")
			+ Wire("other_page_manager.btn_entry", "/GuildTop", "cb_Subscription") } },
		{ "PlayerSearch", new[] { "PlayerSearchManager" } },
		{ "Shop", new[] { "ShopMain shop_container=shop_container_prefab shop_sp_container=shop_sp_container_prefab detail_window=detail_window_prefab"
			+ Wire("shop_container.btn_buy.LHButton", "/ShopMain/shop_container_prefab", "touchMe") + Wire("shop_sp_container.btn_buy.LHButton", "/ShopMain/shop_sp_container_prefab", "touchMe")
			+ Wire("detail_window.btn_buy.LHButton", "/ShopMain/detail_window_prefab", "touchBuy") + Wire("detail_window.btn_cancel.LHButton", "/ShopMain/detail_window_prefab", "touchCancel")
			+ Wire("detail_window.btn_ok.LHButton", "/ShopMain/detail_window_prefab", "touchCancel")
			+ Wire("btn_sp.LHButton", "/ShopMain", "touchSp") + Wire("btn_item.LHButton", "/ShopMain", "touchItem") + Wire("btn_material.LHButton", "/ShopMain", "touchMaterial")
			+ Wire("filter.LHButton", "/ShopMain", "showMaterialFilter") } },
		{ "Coin", new[] { "CoinBoard coin_container=coin_container_prefab" + Wire("coin_container.LHButton", "/CoinBoard/coin_container_prefab", "touchMe") } },
		{ "Gacha", new[] { "GachaManager" } },
		{ "GachaAnim", new[] {
			"GachaAnimManager skip_time_scale=4 result_manager.base_item=base_item_prefab result_manager.avatar_window=avatar_window_prefab"
			+ " result_manager.base_item.status_board.status_value=status_value"
			+ " result_manager.base_item.status_board.status_text=lv,exp,type,attribute,cost,point,critical,skill,skill_example,sell,limitbreak,heavy"
			+ " result_manager.base_item.status_board.exp_value=exp_value result_manager.base_item.status_board.exp_bar=exp_bar"
			+ " result_manager.simgle_item.status_board.status_value=status_value"
			+ " result_manager.simgle_item.status_board.status_text=lv,exp,type,attribute,cost,point,critical,skill,skill_example,sell,limitbreak,heavy"
			+ " result_manager.simgle_item.status_board.exp_value=exp_value result_manager.simgle_item.status_board.exp_bar=exp_bar"
			+ Bar("result_manager.scroll_list") + Wire("result_manager.continue_button", "/GachaAnimManager/result_manager", "cb_pushContinue")
			+ Wire("result_manager.return_button", "/GachaAnimManager/result_manager", "_returnGachaTop"),
		} },
		{ "Present", new[] { "PresentMain present_container=present_container_prefab result_window=result_window_prefab" + Wire("btn_all", "/PresentMain", "startAllRecieveConnect")
			+ Wire("present_container.sprite.LHButton", "/PresentMain/present_container_prefab", "touchMe") + " present_container.pict_size=" + Kinds } },
		{ "Inventory", new[] { "InventoryMain upper_frame_size=96,136 supply_list_scr.supply_item=supply_item_prefab"
			+ Wire("supply_list_scr.supply_item.InventorySupplyContainer.use_button.LHButton", "/InventoryMain/supply_list_scr/supply_item_prefab", "touchMe")
			+ " material_list_scr.main_scr=/InventoryMain material_list_scr.material_item=material_item_prefab material_list_scr.material_detail_window=material_detail_window_prefab"
			+ Wire("material_list_scr.material_detail_window.btn_sell.LHButton", "/InventoryMain/material_list_scr/material_detail_window_prefab", "showTextField")
			+ Wire("material_list_scr.material_detail_window.btn_close.LHButton", "/InventoryMain/material_list_scr/material_detail_window_prefab", "closeAnim")
			+ Wire("material_list_scr.mat_controll.left_btn", "/InventoryMain/material_list_scr/mat_controll", "pushLeft")
			+ Wire("material_list_scr.mat_controll.right_btn", "/InventoryMain/material_list_scr/mat_controll", "pushRight") + Wire("material_list_scr.mat_controll.btn_txt.LHButton", "/InventoryMain/material_list_scr/mat_controll", "pushPaging")
			+ Wire("material_list_scr.material_item.InventoryMaterialContainer.sprite.LHButton", "/InventoryMain/material_list_scr/material_item_prefab", "touchMe")
			+ Wire("btn_weapon.LHButton", "/InventoryMain", "createWeaponList") + Wire("btn_item.LHButton", "/InventoryMain", "createItemList") + Wire("btn_material.LHButton", "/InventoryMain", "createMaterialList")
			+ Bar("supply_list_scr.scroll_list") + Bar("material_list_scr.scroll_list") + WeaponList("weapon_list_scr", "/InventoryMain/weapon_list_scr") } },
		{ "PackageSell", new[] { "PackageSellManager" + WeaponList("weapon_list", "/PackageSellManager/weapon_list") } },
		{ "PackageSend", new[] { "PackSendStorageManager" + WeaponList("weapon_list", "/PackSendStorageManager/weapon_list") } },
		{ "Storage", new[] { "StorageManager" + WeaponList("weapon_list", "/StorageManager/weapon_list") } },
		{ "CompositionEnhancement", new[] { "CompositionEnhancementManager cards=card_0,card_1,card_2,card_3,card_4 limitbreak_icon=limitbreak_0,limitbreak_1,limitbreak_2,limitbreak_3,limitbreak_4 need_money_color=white,gray status_board.status_text=" + StatusText
			+ " base_anim=base_anim_prefab base_anim.anim_prefs=anim base_anim.anim_prefs.anim_logic=/CompositionEnhancementManager/base_anim_prefab/anim base_anim.anim_prefs.anim_logic.play_on_awake=False base_anim.anim_prefs.anim_logic.anim_data=anim_0 base_anim.anim_prefs.left_data=obj base_anim.anim_prefs.right_data=obj base_anim.skip_time_scale=4 base_anim.levelup_time=1 base_anim.wait_for_levelup_time=0.5"
			+ WeaponList("weapon_list", "/CompositionEnhancementManager/weapon_list") + Wire("button_start", "/CompositionEnhancementManager", "pushStart") + Cards("/CompositionEnhancementManager", 5) } },
		{ "CompositionEvolution", new[] { "CompositonEvolutionManager money_text_color=white,gray status_board.status_text=" + StatusText
			+ " evol_status_board=evol_status_board_prefab evol_status_board.base_select.card.DeckEditCard.sprite=sprite evol_status_board.base_select.card.DeckEditCard.shining_card=shining_card evol_status_board.base_select.card.DeckEditCard.cardBase=cardBase evol_status_board.status_board.status_text=" + StatusText
			+ " weapon_result_window=weapon_result_window_prefab weapon_result_window.GetWeaponWindow.status_board.status_text=" + StatusText + " avatar_result_window=avatar_result_window_prefab touch_hand=touch_hand_prefab"
			+ " material_board.material_detail_window=material_detail_window_prefab"
			+ " base_anim=base_anim_prefab base_anim.anim_prefs=anim base_anim.anim_prefs.anim_logic=/CompositonEvolutionManager/base_anim_prefab/anim base_anim.anim_prefs.anim_logic.play_on_awake=False base_anim.anim_prefs.anim_logic.anim_data=anim_0 base_anim.anim_prefs.left_data=obj base_anim.anim_prefs.right_data=obj base_anim.skip_time_scale=4"
			+ WeaponList("weapon_list_scr", "/CompositonEvolutionManager/weapon_list_scr") + Wire("start_button.LHButton", "/CompositonEvolutionManager", "pushStart")
			+ Wire("material_board.material_image.LHButton", "/CompositonEvolutionManager/material_board", "touchMaterial")
			+ Wire("material_board.material_detail_window.btn_close.LHButton", "/CompositonEvolutionManager/material_board/material_detail_window_prefab", "closeAnim") } },
		{ "Deck", new[] {
			"DeckMain deck_header=/DeckHeader deck_list=/DeckList",
			"DeckHeader deck_list_scr=/DeckList deck_edit_scr=/DeckEdit deck_weapon_list_scr=/DeckWeaponList skill_window=skill_window_prefab" + Bar("deck_weapon_list_scr.weapon_list_helper.scroll_list")
				+ Wire("deck_weapon_list_scr.weapon_item_prefab.WeaponListItem.sprite.LHButton", "/DeckWeaponList/weapon_item_prefab", "touchMe"),
			"DeckList deck_header=/DeckHeader deck_data=deck_data_prefab deck_data.DeckDataContainer.turn_datas=turn_0,turn_1,turn_2,turn_3,turn_4 deck_dot=deck_dot_prefab"
				+ Wire("btn_create", "/DeckList", "createDeck") + Wire("btn_delete", "/DeckList", "deleteDeck")
				+ Wire("btn_set_main.LHButton", "/DeckList", "setMainDeck") + Wire("btn_set_defense.LHButton", "/DeckList", "setDefenseDeck"),
			"DeckEdit deck_header=/DeckHeader deck_drag_manager=/DeckEdit deck_drag_manager.deck_edit_scr=/DeckEdit deck_weapon_list_scr=/DeckWeaponList detail_window=detail_window_prefab cards=card_0,card_1,card_2,card_3,card_4,card_5,card_6,card_7,card_8,card_9 turn_status=turn_0,turn_1,turn_2,turn_3,turn_4 touch_hand=touch_hand_prefab"
				+ Wire("save_button", "/DeckEdit", "requestDeckChange") + Cards("/DeckEdit", 10),
			"DeckWeaponList deck_header_scr=/DeckHeader deck_edit_scr=/DeckEdit detail_window=deck_detail_window_prefab weapon_item=weapon_item_prefab" + Bar("weapon_list_helper.scroll_list")
				+ Wire("detail_window.deck_set_button.LHButton", "/DeckWeaponList/deck_detail_window_prefab", "touchSet"),
		} },
		{ "Job", new[] { "JobMain detail_scr=/JobDetail job_container=job_container_prefab" + Wire("job_container.avatar_sprite.LHButton", "/JobMain/job_container_prefab", "touchMe")
			+ Wire("equip_job.avatar_sprite.LHButton", "/JobMain/equip_job", "touchMe"), "JobDetail avatarList=/AvatarList" + Wire("btn_change", "/JobDetail", "startChangeConnect"), "AvatarList base_avatar=base_avatar_prefab" } },
		{ "Favorite", new[] { "FavoriteMain favorite_container=favorite_container_prefab favorite_container.scroll_item=/FavoriteMain/favorite_container_prefab"
			+ Wire("favorite_container.sprite.LHButton", "/FavoriteMain/favorite_container_prefab", "touchDetail") } },
		{ "Status", new[] {
			"StatusMain header_scr=/StatusHeader info_obj=/StatusInfo card_manager.base_card=base_card_prefab card_manager.base_card.card_shining=card_shining_prefab" + Wire("window_touch", "/StatusMain", "pushDetail")
				+ Wire("btn_edit.LHButton", "/StatusMain", "showIntroWindow") + Wire("detail_button.LHButton", "/StatusMain", "pushDetail"),
			"StatusHeader main_scr=/StatusMain greet_scr=/GreetList",
			"StatusInfo" + Wire("favorite_button", "/StatusInfo", "touchFavorite") + Wire("btn_invite", "/StatusInfo", "touchInviteGuild") + Wire("btn_greet", "/StatusInfo", "touchGreet")
				+ Wire("btn_go_guild", "/StatusInfo", "loadGuild") + Wire("btn_battle", "/StatusInfo", "pushBattle") + Wire("btn_id_copy.LHButton", "/StatusInfo", "pushID"),
			"GreetList container_obj=container_prefab container_obj.scroll_item=/GreetList/container_prefab" + Wire("container_obj.sprite.LHButton", "/GreetList/container_prefab", "touchDetail")
				+ Wire("container_obj.btn_delete.LHButton", "/GreetList/container_prefab", "touchMe"),
		} },
		{ "Award", new[] { "AwardMain award_item=award_item_prefab" + Wire("btn_decide", "/AwardMain", "startChangeConnect") + Wire("award_item.LHButton", "/AwardMain/award_item_prefab", "touchMe") } },
		{ "Option", new[] { "OptionManager snd_onoff_colors=white,gray snd_onoff_text_color=white,gray" + Wire("btn_snd_on.LHButton", "/OptionManager", "cbSoundOn") + Wire("btn_snd_off.LHButton", "/OptionManager", "cbSoundOff")
			+ Wire("btn_local_push_on.LHButton", "/OptionManager", "cbLocalPushOn") + Wire("btn_local_push_off.LHButton", "/OptionManager", "cbLocalPushOff") } },
		{ "Album", new[] { "AlbamManager" } },
		{ "Ranking", new[] { "RankingManager" } },
		{ "Help", new[] { "HelpManager" } },
		{ "Invite", new[] { "InviteManager" } },
		{ "WebView", new string[0] },
		{ "WebViewFooter", new string[0] },
	};
}
