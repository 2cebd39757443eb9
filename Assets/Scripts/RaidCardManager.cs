/*
 * Drives the card visuals of a raid battle, where each player or enemy card slot is indexed by its
 * weapon priority minus one. One of the init overloads must run first: it fills the priority-keyed
 * weapon dictionaries, colours each slot by element and destroys slots that have no weapon. The
 * intro coroutines then fade in the board and animate the cards in. Each turn, setTurnData records
 * up to four acting cards, and the attack, defense, release and rotation methods play named
 * Animation clips on those slots. Player cards switch between a normal sprite and a light sprite,
 * and is_light_card records which one is showing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RaidCardManager : MonoBehaviour
{
	/// <summary>
	/// Indices into _turn_cards: each side has a right card (the log's first weapon) and a left
	/// card (its second). NUM sizes the array at four.
	/// </summary>
	public enum TurnCard {
		PLAYER_RIGHT,
		PLAYER_LEFT,
		ENEMY_RIGHT,
		ENEMY_LEFT,
		NUM
	}

	/// <summary>
	/// Set in init from the shared AnimeManager instance; every fade, move and colour coroutine
	/// goes through it, so no coroutine may run before init.
	/// </summary>
	private AnimeManager _anim;
	public RaidBattleEffectManager effect_manager;

	public BattlePlayerCard[] player_cards;
	public BattleEnemyCard[] enemy_cards;

	public LHSpriteManager card_board;
	public Color card_board_color;

	public Animation player_shield_anim;
	public Animation enemy_shield_anim;

	public Vector2 card_size;
	public Vector3 init_card_position;
	public Vector2 init_card_spacing;
	public float move_front_distance;
	public float top_move_distance;
	public float under_move_distance;
	public Vector3 card_gather_position;

	/// <summary>
	/// Slot counts copied from the array-length properties in setPlayerCard and setEnemyCard; the
	/// bounds checks in the light and normal card coroutines compare against these.
	/// </summary>
	private int _player_card_num;
	private int _enemy_card_num;
	/// <summary>
	/// Keyed by priority minus one, which is the slot index, so ContainsKey(i) tells whether slot i
	/// still has a card object.
	/// </summary>
	private Dictionary<int, NwDataWeaponData> _player_weapon_datas;
	private Dictionary<int, NwDataWeaponData> _enemy_weapon_datas;
	/// <summary>
	/// Filled by setPlayerCard and then replaced by setEnemyCard, so after the NwDataWeaponData
	/// overload of init it holds enemy elements; getElement reads whichever array is present.
	/// </summary>
	private NwWeaponConfig.ElementKind[] _weapon_elements;

	/// <summary>
	/// Turn counters wrap within 1.._one_rotate_turn. The enemy counter starts at 0 and is advanced
	/// locally, while the user counter is taken from the log.
	/// </summary>
	private int _cur_user_turn;
	private int _max_user_turn;
	private int _cur_enemy_turn;
	private int _max_enemy_turn;
	private int _one_rotate_turn = 5;
	/// <summary>
	/// Null until the first setTurnData call, so the is_exist properties and every per-turn method
	/// need that call first.
	/// </summary>
	private NwSDataRaidScriptLogWeapon[] _turn_cards;

	[System.Serializable]
	public class BattlePlayerCard
	{
		public GameObject card_object;
		public LHSpriteManager light_card;
		public LHSimpleSprite normal_card;
		public ParticleEmitter emitter;
		public Vector3 diff_move;
		public Animation anim_data;
		public Animation light_anim;
		public bool is_light_card;
	}

	[System.Serializable]
	public class BattleEnemyCard
	{
		public GameObject card_object;
		public LHSpriteManager light_card;
		public ParticleEmitter emitter;
		public Animation anim_data;
		public Animation light_anim;
	}

	/// <summary>
	/// Length of the serialized slot array, counting slots whose objects may already have been
	/// destroyed.
	/// </summary>
	public int player_card_num
	{
		get {
			return player_cards != null ?	player_cards.Length : 0;
		}	
	}
	
	public int enemy_card_num
	{
		get {
			return enemy_cards != null ?	enemy_cards.Length : 0;
		}
	}

	public bool is_exist_player_attack_card {
		get {
			return isAttackCard(_turn_cards[(int)TurnCard.PLAYER_LEFT]) || isAttackCard(_turn_cards[(int)TurnCard.PLAYER_RIGHT]); 
		}
	}

	public bool is_exist_player_defense_card {
		get {
			return isDefenseCard(_turn_cards[(int)TurnCard.PLAYER_LEFT]) || isDefenseCard(_turn_cards[(int)TurnCard.PLAYER_RIGHT]); 
		}
	}

	public bool is_exist_enemy_attack_card {
		get {
			return isAttackCard(_turn_cards[(int)TurnCard.ENEMY_LEFT]) || isAttackCard(_turn_cards[(int)TurnCard.ENEMY_RIGHT]); 
		}
	}

	public bool is_exist_enemy_defense_card {
		get {
			return isDefenseCard(_turn_cards[(int)TurnCard.ENEMY_LEFT]) || isDefenseCard(_turn_cards[(int)TurnCard.ENEMY_RIGHT]); 
		}
	}

	public bool isAttackCard(NwSDataRaidScriptLogWeapon weapon)
	{
		return weapon != null && weapon.equipment_area == NwWeaponConfig.WeaponEquipmentArea.ATTACK;
	}
	
	/// <summary>
	/// Any non-null weapon whose area is not ATTACK counts as defense, so a non-null card is always
	/// exactly one of attack or defense.
	/// </summary>
	public bool isDefenseCard(NwSDataRaidScriptLogWeapon weapon)
	{
		return weapon != null && weapon.equipment_area != NwWeaponConfig.WeaponEquipmentArea.ATTACK;
	}

	private string _player_card_in_anim_name()
	{
		return "PlayerCardIn";
	}

	private string _player_slide_anim_name(int index)
	{
		// Clip suffixes are one-based, so index 0 selects "PlayerCardSlide_1".
		return string.Format("PlayerCardSlide_{0}", index + 1);
	}

	private string _player_attack_set_anim_name(int index)
	{
		return string.Format("PlayerCardAttackset_{0}", index + 1);
	}

	private string _player_attack_anim_name(int index)
	{
		return string.Format("PlayerCardAttack_{0}", index + 1);
	}

	private string _player_move_anim_name(int index)
	{
		// For index 0 the clip is "PlayerCardMove_3-1", and for index 2 it is
		// "PlayerCardMove_5-3".
		return string.Format("PlayerCardMove_{0}-{1}", index + 3, index + 1);
	}

	private string _player_defense_anim_name(int index)
	{
		return string.Format("PlayerCardDefense_{0}", index + 1);
	}

	private string _raid_card_in_anim_name(int index)
	{
		// Alternates between two clips: even indices use "RaidCardIn_1" and odd indices use
		// "RaidCardIn_2".
		return string.Format("RaidCardIn_{0}", index % 2 + 1);
	}

	private string _raid_slide_anim_name(int index)
	{
		return string.Format("RaidCardSlide_{0}", index + 1);
	}

	private string _raid_attack_anim_name(int index)
	{
		return string.Format("RaidCardAttack_{0}", index + 1);
	}

	private string _raid_move_anim_name(int index)
	{
		return string.Format("RaidCardMove_{0}-{1}", index + 3, index + 1);
	}

	private string _raid_defense_anim_name(int index)
	{
		return string.Format("RaidCardDefense_{0}", index + 1);
	}

	/// <summary>
	/// Overload for raid enemy weapons. Dictionary.Add throws if two weapons share a priority. Only
	/// the first min(weapons, slots) enemy slots are kept, and their element is taken by array
	/// position rather than by priority. This overload leaves _weapon_elements holding player
	/// elements.
	/// </summary>
	public void init(NwDataWeaponData[] playerWeapons, NwSDataRaidEnemyWeapon[] enemyWeapons)
	{
		_anim = AnimeManager.instance;

		setPlayerCard(playerWeapons);

		_enemy_card_num = enemyWeapons != null ? Mathf.Min(enemyWeapons.Length, enemy_card_num) : 0;
		_max_enemy_turn = _one_rotate_turn;
		_enemy_weapon_datas = new Dictionary<int, NwDataWeaponData>();
		for(int i = 0; enemyWeapons != null && i < enemyWeapons.Length; i++) {
			_enemy_weapon_datas.Add(enemyWeapons[i].priority - 1, enemyWeapons[i].converWeaponData());
		}

		for (int i = 0; i < enemy_card_num; i++) {
			if(_enemy_card_num > i) {
				enemy_cards[i].light_card.setAnim(0, (int)enemyWeapons[i].element);
				effect_manager.setAnimationColor(enemy_cards[i].emitter.gameObject, enemyWeapons[i].element);
			}
			else {
				Destroy(enemy_cards[i].card_object);
			}
		}
	}

	public void init(NwDataWeaponData[] playerWeapons, NwDataWeaponData[] enemyWeapons)
	{
		_anim = AnimeManager.instance;
		
		setPlayerCard(playerWeapons);
		
		setEnemyCard(enemyWeapons);
	}

	/// <summary>
	/// playerWeapons must be non-null because its Length is read. A slot with no weapon of matching
	/// priority is destroyed. The weapon texture arrives asynchronously through _setPlayerCard, so
	/// the slot first shows its element light animation.
	/// </summary>
	private void setPlayerCard(NwDataWeaponData[] playerWeapons)
	{
		_player_card_num = player_card_num;
		_max_user_turn = _one_rotate_turn;
		_player_weapon_datas = new Dictionary<int, NwDataWeaponData>();
		for(int i = 0; i < playerWeapons.Length; i++) {
			_player_weapon_datas.Add(playerWeapons[i].priority - 1, playerWeapons[i]);
		}

		_weapon_elements = new NwWeaponConfig.ElementKind[_player_card_num];
		for (int i = 0; i < player_card_num; i++) {
			if(_player_weapon_datas.ContainsKey(i)) {
				_setPlayerCard(i,_player_weapon_datas[i].weapon_id, _player_weapon_datas[i].image_version);
				_weapon_elements[i] = _player_weapon_datas[i].element;
				player_cards[i].light_card.setAnim(0, (int)_weapon_elements[i]);
				effect_manager.setAnimationColor(player_cards[i].emitter.gameObject, _weapon_elements[i]);
			}
			else {
				Destroy(player_cards[i].card_object);
			}
		}
	}

	/// <summary>
	/// Mirrors setPlayerCard for enemy slots, except that no texture is loaded. It overwrites
	/// _weapon_elements with enemy elements, which is why it runs after setPlayerCard in init.
	/// </summary>
	private void setEnemyCard(NwDataWeaponData[] enemyWeapons)
	{
		_enemy_card_num = enemy_card_num;
		_max_enemy_turn = _one_rotate_turn;
		_enemy_weapon_datas = new Dictionary<int, NwDataWeaponData>();
		for(int i = 0; i < enemyWeapons.Length; i++) {
			_enemy_weapon_datas.Add(enemyWeapons[i].priority - 1, enemyWeapons[i]);
		}
		
		_weapon_elements = new NwWeaponConfig.ElementKind[_enemy_card_num];
		for (int i = 0; i < _enemy_card_num; i++) {
			if(_enemy_weapon_datas.ContainsKey(i)) {
				_weapon_elements[i] = _enemy_weapon_datas[i].element;
				enemy_cards[i].light_card.setAnim(0, (int)_weapon_elements[i]);
				effect_manager.setAnimationColor(enemy_cards[i].emitter.gameObject, _weapon_elements[i]);
			}
			else {
				Destroy(enemy_cards[i].card_object);
			}
		}
	}

	/// <summary>
	/// Only attack cards carry an element; defense and null weapons yield NOTHING. Priority 3 reads
	/// _weapon_elements[2].
	/// </summary>
	public NwWeaponConfig.ElementKind getElement(NwSDataRaidScriptLogWeapon weapon)
	{
		NwWeaponConfig.ElementKind element = NwWeaponConfig.ElementKind.NOTHING;
		if (weapon != null && weapon.equipment_area == NwWeaponConfig.WeaponEquipmentArea.ATTACK) {
			element = _weapon_elements[weapon.priority - 1];
		}
		return element;
	}
	
	/// <summary>
	/// Skips out-of-range slots and negative weapon ids, and falls back to the default image
	/// version when none is given. The texture is applied later in the load callback, not on
	/// return.
	/// </summary>
	private void _setPlayerCard(int index, long weaponId, int imageVersion = -1)
	{
		if (_player_card_num <= index) {
			return;
		}
		if (weaponId < 0) {
			return;
		}
		if (imageVersion < 0) {
			imageVersion = AssetBundleManager.DEFAULT_IMAGE_VERSION;
		}
		
		AssetBundleManager.instance.loadTexture(AssetType.WeaponIcon, weaponId, imageVersion, gameObject, delegate(Texture2D tex) {
			_setCardTexture(index, tex);
		});
	}

	/// <summary>
	/// Once the texture is set, the light sprite is hidden so that the normal weapon image shows.
	/// </summary>
	private void _setCardTexture(int index, Texture2D cardTex)
	{
		player_cards[index].normal_card.SetTexture(cardTex, card_size.x, card_size.y);
		player_cards[index].light_card.renderer.enabled = false;
	}

	/// <summary>
	/// Waits for the board fade-in to finish first. The card moves then start together and run in
	/// parallel, and a single wait of cardMoveTime covers all of them.
	/// </summary>
	public IEnumerator firstMove(float cardBoardInTime, float cardMoveTime)
	{
		card_board.renderer.enabled = true;
		yield return StartCoroutine(_anim.FadeIn(card_board, cardBoardInTime, card_board_color, false));

		for (int i = 0; i < _player_card_num; i++) {
			if (!_player_weapon_datas.ContainsKey(i)) {
				continue;
			}

			StartCoroutine(_anim.SimpleMove(player_cards[i].card_object.transform, cardMoveTime, default(Vector3), default(Vector3), player_cards[i].diff_move));
		}
		yield return new WaitForSeconds(cardMoveTime);
	}

	/// <summary>
	/// priorities are one-based, so slot i is compared against i + 1. Chosen cards fade to half
	/// alpha and move forward by move_front_distance on z; every other existing card is dimmed to
	/// dark grey. moveBack reverses both effects.
	/// </summary>
	public IEnumerator moveFront(int[] priorities, float moveFrontInTime)
	{
		for (int i = 0; i < _player_card_num; i++) {
			if (!_player_weapon_datas.ContainsKey(i)) {
				continue;
			}

			if (priorities != null && System.Array.IndexOf(priorities, i + 1) >= 0) {
				StartCoroutine(_anim.ChangeColor(player_cards[i].normal_card, moveFrontInTime, Color.white * 0.5f, new Color(1f, 1f, 1f, 0.5f), true));
				StartCoroutine(_anim.SimpleMove(player_cards[i].card_object.transform, moveFrontInTime, default(Vector3), default(Vector3), new Vector3(0, 0, move_front_distance)));
			}
			else {
				StartCoroutine(_anim.ChangeColor(player_cards[i].normal_card, moveFrontInTime, Color.white, new Color(0.2f, 0.2f, 0.2f, 1f), false));
			}
		}
		yield return new WaitForSeconds(moveFrontInTime);
	}

	/// <summary>
	/// Must pair with moveFront using the same priorities; otherwise cards end up offset on z or
	/// stay dimmed.
	/// </summary>
	public IEnumerator moveBack(int[] priorities, float moveFrontOutTime)
	{
		for (int i = 0; i < _player_card_num; i++) {
			if (!_player_weapon_datas.ContainsKey(i)) {
				continue;
			}

			if (priorities != null && System.Array.IndexOf(priorities, i + 1) >= 0) {
				StartCoroutine(_anim.ChangeColor(player_cards[i].normal_card, moveFrontOutTime, new Color(1f, 1f, 1f, 0.5f), Color.white * 0.5f, true));
				StartCoroutine(_anim.SimpleMove(player_cards[i].card_object.transform, moveFrontOutTime, default(Vector3), default(Vector3), new Vector3(0, 0, -move_front_distance)));
			}
			else {
				StartCoroutine(_anim.ChangeColor(player_cards[i].normal_card, moveFrontOutTime, new Color(0.2f, 0.2f, 0.2f, 1f), Color.white, false));
			}
		}
		yield return new WaitForSeconds(moveFrontOutTime);
	}

	/// <summary>
	/// Each card slides to card_gather_position while switching to its light sprite. After the
	/// wait, the board fade-out is started but not awaited.
	/// </summary>
	public IEnumerator gather(float cardBoardOutTime, float cardGatherTime)
	{
		for (int i = 0; i < _player_card_num; i++) {
			if (!_player_weapon_datas.ContainsKey(i)) {
				continue;
			}

			StartCoroutine(_anim.SimpleMove(player_cards[i].card_object.transform, cardGatherTime, default(Vector3), card_gather_position, default(Vector3)));
			StartCoroutine(changeLightCard(i, cardGatherTime));
		}
		yield return new WaitForSeconds(cardGatherTime);
		StartCoroutine(_anim.FadeOut(card_board, cardBoardOutTime, card_board_color, false));
		card_board.renderer.enabled = false;
	}

	/// <summary>
	/// Starts the in-clip on each existing card, spaced by spaceTime, and then waits on the clip of
	/// the last card started. index stays -1 when no card exists, which skips the wait.
	/// </summary>
	public IEnumerator playerCardInAnimation(float spaceTime)
	{
		SoundManager.instance.playSe(SoundManager.SeType.RaidPlStraightIn, false);
		int index = -1;
		for (int i = 0; i < _player_card_num; i++) {
			if (!_player_weapon_datas.ContainsKey(i)) {
				continue;
			}

			player_cards[i].anim_data.Play(_player_card_in_anim_name());
			yield return new WaitForSeconds(spaceTime);
			index = i;
		}
		
		if (index >= 0) {
			while (player_cards[index].anim_data.isPlaying) {
				yield return 0;
			}
		}
		
		yield return StartCoroutine(_playerCardBindAnimation(spaceTime));
	}
	
	/// <summary>
	/// Only slots 0 to 4 are shown; any higher slot that has a card is deactivated until a rotation
	/// brings it in. Each shown card appears in its light state, slides in, and starts its light
	/// animation spaceTime later.
	/// </summary>
	private IEnumerator _playerCardBindAnimation(float spaceTime)
	{
		SoundManager.instance.playSe(SoundManager.SeType.RaidPlSlideIn, false);
		for (int i = 0; i < _player_card_num; i++) {
			if (!_player_weapon_datas.ContainsKey(i)) {
				continue;
			}
			if (4 < i) {
				player_cards[i].card_object.SetActive(false);
				continue;
			}

			_appearCard(i);
			
			player_cards[i].anim_data.Play(_player_slide_anim_name(i));
			yield return new WaitForSeconds(spaceTime);
			player_cards[i].light_anim.Play();
		} 
	}

	/// <summary>
	/// Destroyed slots compare equal to null under Unity's object equality and are skipped. Cards
	/// enter at half-spaceTime intervals. index starts at 0, so the wait falls on slot 0 when no
	/// later card exists.
	/// </summary>
	public IEnumerator enemyCardInAnimation(float spaceTime)
	{
		int index = 0;
		for (int i = 0; i < enemy_card_num; i++) {
			if (enemy_cards[i].card_object == null) {
				continue;
			}

			enemy_cards[i].light_card.renderer.enabled = true;
			enemy_cards[i].anim_data.Play(_raid_card_in_anim_name(i));
			yield return new WaitForSeconds(spaceTime * 0.5f);
			index = i;
		}
		
		while (enemy_cards[index].anim_data.isPlaying) {
			yield return 0;
		}

		yield return StartCoroutine(_enemyCardBindAnimation(spaceTime));
	}
	
	/// <summary>
	/// Covers slots 0 to 5 only. The wait follows only odd indices, so cards slide in pairs: 0 and
	/// 1 together, then 2 and 3, then 4 and 5.
	/// </summary>
	private IEnumerator _enemyCardBindAnimation(float spaceTime)
	{
		for (int i = 0; i < enemy_card_num; i++) {
			if (5 < i) {
				yield break;
			}

			if (enemy_cards[i].card_object == null) {
				continue;
			}
			
			visibleEnemyLightCard(i);
			
			enemy_cards[i].anim_data.Play(_raid_slide_anim_name(i));
			if(i % 2 != 0) {
				yield return new WaitForSeconds(spaceTime);
			}
			enemy_cards[i].light_anim.Play();
		} 
	}

	/// <summary>
	/// The user turn wraps log.turn into 1..5: turn 7 gives (6 % 5) + 1 = 2. The enemy turn counts
	/// calls instead: the first call gives 1, and the sixth wraps back to 1. _turn_cards is rebuilt
	/// so cards from the previous turn do not carry over.
	/// </summary>
	public void setTurnData(NwSDataRaidScriptLog log)
	{
		_cur_user_turn = log.turn;
		_cur_enemy_turn++;

		_cur_user_turn = (_cur_user_turn - 1) % _max_user_turn + 1;
		_cur_enemy_turn = (_cur_enemy_turn - 1) % _max_enemy_turn + 1;
		_turn_cards = new NwSDataRaidScriptLogWeapon[(int)TurnCard.NUM];

		_setUserTurnData(log.user);
		_setEnemyTurnData(log.enemy);
	}

	/// <summary>
	/// A missing side or a weapon with priority 0 or below leaves that entry null, and null entries
	/// are ignored by the attack and defense checks.
	/// </summary>
	private void _setUserTurnData(NwSDataRaidScriptLogContent userLog)
	{
		if (userLog == null) {
			return;
		}

		if (userLog.first != null && userLog.first.priority > 0) {
			_turn_cards[(int)TurnCard.PLAYER_RIGHT] = userLog.first;
		}
		if (userLog.second != null && userLog.second.priority > 0) {
			_turn_cards[(int)TurnCard.PLAYER_LEFT] = userLog.second;
		}
	}

	private void _setEnemyTurnData(NwSDataRaidScriptLogContent enemyLog)
	{
		if (enemyLog == null) {
			return;
		}

		if (enemyLog.first != null && enemyLog.first.priority > 0) {
			_turn_cards[(int)TurnCard.ENEMY_RIGHT] = enemyLog.first;
		}
		if (enemyLog.second != null && enemyLog.second.priority > 0) {
			_turn_cards[(int)TurnCard.ENEMY_LEFT] = enemyLog.second;
		}
	}

	/// <summary>
	/// The right card plays set clip 1 and the left card plays clip 2. Each one stops its light
	/// animation, recentres the light sprite and fades back to its normal sprite. The wait follows
	/// the last card handled, which is the left one when both are present.
	/// </summary>
	public IEnumerator playerAttackSet(float changeTime)
	{
		int priority = -1;
		if (_turn_cards[(int)TurnCard.PLAYER_RIGHT] != null) {
			priority = _turn_cards[(int)TurnCard.PLAYER_RIGHT].priority - 1;
			if (_player_weapon_datas.ContainsKey(priority)) {
				player_cards[priority].anim_data.Play(_player_attack_set_anim_name(0));
				player_cards[priority].light_anim.Stop();
				player_cards[priority].light_card.transform.localPosition = Vector3.zero;
				StartCoroutine(changeNormalCard(priority, changeTime));
			}
		}

		if (_turn_cards[(int)TurnCard.PLAYER_LEFT] != null) {
			priority = _turn_cards[(int)TurnCard.PLAYER_LEFT].priority - 1;
			if (_player_weapon_datas.ContainsKey(priority)) {
				player_cards[priority].anim_data.Play(_player_attack_set_anim_name(1));
				player_cards[priority].light_anim.Stop();
				player_cards[priority].light_card.transform.localPosition = Vector3.zero;
				StartCoroutine(changeNormalCard(priority, changeTime));
			}
		}

		if (priority >= 0) {
			while (player_cards[priority].anim_data.isPlaying) {
				yield return 0;
			}
		}
	}

	/// <summary>
	/// Only attack cards animate. Each switches to its light sprite while its attack clip plays,
	/// and the method waits on the last card started.
	/// </summary>
	public IEnumerator playerAttack(float changeTime)
	{
		int priority = -1;
		if (isAttackCard(_turn_cards[(int)TurnCard.PLAYER_RIGHT])) {
			priority = _turn_cards[(int)TurnCard.PLAYER_RIGHT].priority - 1;
			if (_player_weapon_datas.ContainsKey(priority)) {
				player_cards[priority].anim_data.Play(_player_attack_anim_name(0));
				StartCoroutine(changeLightCard(priority, changeTime));
			}
		}
		
		if (isAttackCard(_turn_cards[(int)TurnCard.PLAYER_LEFT])) {
			priority = _turn_cards[(int)TurnCard.PLAYER_LEFT].priority - 1;
			if (_player_weapon_datas.ContainsKey(priority)) {
				player_cards[priority].anim_data.Play(_player_attack_anim_name(1));
				StartCoroutine(changeLightCard(priority, changeTime));
			}
		}
		
		if (priority >= 0) {
			while (player_cards[priority].anim_data.isPlaying) {
				yield return 0;
			}
		}
	}

	/// <summary>
	/// On the last turn of a cycle, the first five cards are bound again instead. Otherwise the
	/// window i = 2t..2t+4 is processed. For t = 1, cards 2 to 4 play "PlayerCardMove_3-1" through
	/// "_5-3", and cards 5 and 6 appear with "PlayerCardSlide_4" and "_5".
	/// </summary>
	public IEnumerator playerRotation(float spaceTime)
	{
		if (_cur_user_turn == _max_user_turn) {
			yield return StartCoroutine(_playerCardBindAnimation(spaceTime));
			yield break;
		}
		int index = -1;
		for (int i = 0; i < _player_card_num; i++) {
			if (!_player_weapon_datas.ContainsKey(i)) {
				continue;
			}
			if (i < _cur_user_turn * 2 || _cur_user_turn * 2 + 4 < i) {
				continue;
			}
			if (i <= _cur_user_turn * 2 + 2) {
				player_cards[i].anim_data.Play(_player_move_anim_name(i - _cur_user_turn * 2));
				player_cards[i].light_anim.Play();
			}
			else {
				_appearCard(i);

				player_cards[i].anim_data.Play(_player_slide_anim_name(i - _cur_user_turn * 2));
				player_cards[i].light_anim.Play();
			}
			index = i;
		}
		
		// The window starts at index 2 or above, so index > 0 still detects that a card was
		// animated.
		if (index > 0) {
			while (player_cards[index].anim_data.isPlaying) {
				yield return 0;
			}
		}
	}
	
	/// <summary>
	/// Switches defense cards to their light sprite and restarts their light animation without
	/// waiting; playerAttackReady does the same for attack cards.
	/// </summary>
	public void playerDefenseReady(float changeTime)
	{
		int priority = -1;
		if (isDefenseCard(_turn_cards[(int)TurnCard.PLAYER_RIGHT])) {
			priority = _turn_cards[(int)TurnCard.PLAYER_RIGHT].priority - 1;
			if (_player_weapon_datas.ContainsKey(priority)) {
				StartCoroutine(changeLightCard(priority, changeTime));
				player_cards[priority].light_anim.Play();
			}
		}
		if (isDefenseCard(_turn_cards[(int)TurnCard.PLAYER_LEFT])) {
			priority = _turn_cards[(int)TurnCard.PLAYER_LEFT].priority - 1;
			if (_player_weapon_datas.ContainsKey(priority)) {
				StartCoroutine(changeLightCard(priority, changeTime));
				player_cards[priority].light_anim.Play();
			}
		}
	}
	
	public void playerAttackReady(float changeTime)
	{
		int priority = -1;
		if (isAttackCard(_turn_cards[(int)TurnCard.PLAYER_RIGHT])) {
			priority = _turn_cards[(int)TurnCard.PLAYER_RIGHT].priority - 1;
			if (_player_weapon_datas.ContainsKey(priority)) {
				StartCoroutine(changeLightCard(priority, changeTime));
				player_cards[priority].light_anim.Play();
			}
		}
		
		if (isAttackCard(_turn_cards[(int)TurnCard.PLAYER_LEFT])) {
			priority = _turn_cards[(int)TurnCard.PLAYER_LEFT].priority - 1;
			if (_player_weapon_datas.ContainsKey(priority)) {
				StartCoroutine(changeLightCard(priority, changeTime));
				player_cards[priority].light_anim.Play();
			}
		}
	}

	/// <summary>
	/// Right defense cards play defense clip 1 and left ones play clip 2. Nothing is awaited.
	/// </summary>
	public void playerDefenseMove()
	{
		int priority = -1;
		if (isDefenseCard(_turn_cards[(int)TurnCard.PLAYER_RIGHT])) {
			priority = _turn_cards[(int)TurnCard.PLAYER_RIGHT].priority - 1;
			if (_player_weapon_datas.ContainsKey(priority)) {
				player_cards[priority].anim_data.Play(_player_defense_anim_name(0));
			}
		}
		if (isDefenseCard(_turn_cards[(int)TurnCard.PLAYER_LEFT])) {
			priority = _turn_cards[(int)TurnCard.PLAYER_LEFT].priority - 1;
			if (_player_weapon_datas.ContainsKey(priority)) {
				player_cards[priority].anim_data.Play(_player_defense_anim_name(1));
			}
		}
	}
	
	/// <summary>
	/// Starts fading the light sprite of each defense card and returns at once, so callers that
	/// need the fade finished must wait themselves.
	/// </summary>
	public void releasePlayerDefenseCard(float releaseTime)
	{
		int priority = -1;
		if (isDefenseCard(_turn_cards[(int)TurnCard.PLAYER_RIGHT])) {
			priority = _turn_cards[(int)TurnCard.PLAYER_RIGHT].priority - 1;
			if (_player_weapon_datas.ContainsKey(priority)) {
				StartCoroutine(invisibleLightCard(priority, releaseTime));
			}
		}
		if (isDefenseCard(_turn_cards[(int)TurnCard.PLAYER_LEFT])) {
			priority = _turn_cards[(int)TurnCard.PLAYER_LEFT].priority - 1;
			if (_player_weapon_datas.ContainsKey(priority)) {
				StartCoroutine(invisibleLightCard(priority, releaseTime));
			}
		}
	}
	
	/// <summary>
	/// Fades out both sprites of each attack card. It waits releaseTime only when at least one fade
	/// was started.
	/// </summary>
	public IEnumerator releasePlayerAttackCard(float releaseTime)
	{
		int priority = -1;
		bool flg = false;
		if (isAttackCard(_turn_cards[(int)TurnCard.PLAYER_RIGHT])) {
			priority = _turn_cards[(int)TurnCard.PLAYER_RIGHT].priority - 1;
			if (_player_weapon_datas.ContainsKey(priority)) {
				StartCoroutine(invisibleNormalCard(priority, releaseTime));
				StartCoroutine(invisibleLightCard(priority, releaseTime));
				flg = true;
			}
		}
		
		if (isAttackCard(_turn_cards[(int)TurnCard.PLAYER_LEFT])) {
			priority = _turn_cards[(int)TurnCard.PLAYER_LEFT].priority - 1;
			if (_player_weapon_datas.ContainsKey(priority)) {
				StartCoroutine(invisibleNormalCard(priority, releaseTime));
				StartCoroutine(invisibleLightCard(priority, releaseTime));
				flg = true;
			}
		}
		if (flg) {
			yield return new WaitForSeconds(releaseTime);
		}
	}
	
	public void playerDefenseAnim()
	{
		player_shield_anim.Play("BattlePlayerShieldAnim");
	}
	
	/// <summary>
	/// Unlike the player side, enemy slots are not checked against the weapon dictionary; the
	/// priority indexes enemy_cards directly.
	/// </summary>
	public void enemyDefenseReady()
	{
		int priority = -1;
		if (isDefenseCard(_turn_cards[(int)TurnCard.ENEMY_RIGHT])) {
			priority = _turn_cards[(int)TurnCard.ENEMY_RIGHT].priority - 1;
			enemy_cards[priority].anim_data.Play(_raid_defense_anim_name(0));
		}
		
		if (isDefenseCard(_turn_cards[(int)TurnCard.ENEMY_LEFT])) {
			priority = _turn_cards[(int)TurnCard.ENEMY_LEFT].priority - 1;
			enemy_cards[priority].anim_data.Play(_raid_defense_anim_name(1));
		}
	}

	/// <summary>
	/// Hides the light sprite of each enemy attack card whose priority is in the weapon dictionary,
	/// waiting only if one started.
	/// </summary>
	public IEnumerator releaseEnemyAttackCard(float releaseTime)
	{
		int priority = -1;
		bool flg = false;
		if (isAttackCard(_turn_cards[(int)TurnCard.ENEMY_RIGHT])) {
			priority = _turn_cards[(int)TurnCard.ENEMY_RIGHT].priority - 1;
			if (_enemy_weapon_datas.ContainsKey(priority)) {
				StartCoroutine(invisibleEnemyLightCard(priority, releaseTime));
				flg = true;
			}
		}
		
		if (isAttackCard(_turn_cards[(int)TurnCard.ENEMY_LEFT])) {
			priority = _turn_cards[(int)TurnCard.ENEMY_LEFT].priority - 1;
			if (_enemy_weapon_datas.ContainsKey(priority)) {
				StartCoroutine(invisibleEnemyLightCard(priority, releaseTime));
				flg = true;
			}
		}
		if (flg) {
			yield return new WaitForSeconds(releaseTime);
		}
	}

	public void enemyDefenseAnim()
	{
		enemy_shield_anim.Play("BattleEnemyShieldAnim");
	}
	
	public void releaseEnemyDefenseCard(float releaseTime)
	{
		int priority = -1;
		if (isDefenseCard(_turn_cards[(int)TurnCard.ENEMY_RIGHT])) {
			priority = _turn_cards[(int)TurnCard.ENEMY_RIGHT].priority - 1;
			StartCoroutine(invisibleEnemyLightCard(priority, releaseTime));
		}
		if (isDefenseCard(_turn_cards[(int)TurnCard.ENEMY_LEFT])) {
			priority = _turn_cards[(int)TurnCard.ENEMY_LEFT].priority - 1;
			StartCoroutine(invisibleEnemyLightCard(priority, releaseTime));
		}
	}

	/// <summary>
	/// Plays attack clip 1 on the right card and clip 2 on the left card, then waits on the last
	/// one started.
	/// </summary>
	public IEnumerator enemyAttack()
	{
		int priority = -1;
		if (isAttackCard(_turn_cards[(int)TurnCard.ENEMY_RIGHT])) {
			priority = _turn_cards[(int)TurnCard.ENEMY_RIGHT].priority - 1;
			enemy_cards[priority].anim_data.Play(_raid_attack_anim_name(0));
		}
		
		if (isAttackCard(_turn_cards[(int)TurnCard.ENEMY_LEFT])) {
			priority = _turn_cards[(int)TurnCard.ENEMY_LEFT].priority - 1;
			enemy_cards[priority].anim_data.Play(_raid_attack_anim_name(1));
		}

		if (priority >= 0) {
			while (enemy_cards[priority].anim_data.isPlaying) {
				yield return 0;
			}
		}
	}

	/// <summary>
	/// Enemy rotation uses a six-card window, i = 2t..2t+5. For t = 1, cards 2 to 5 play
	/// "RaidCardMove_3-1" through "_6-4", and cards 6 and 7 light up and play "RaidCardSlide_5" and
	/// "_6". Destroyed slots are skipped.
	/// </summary>
	public IEnumerator enemyRotation(float spaceTime)
	{
		if (_cur_enemy_turn == _max_enemy_turn) {
			yield return StartCoroutine(_enemyCardBindAnimation(spaceTime));
			yield break;
		}

		int index = -1;
		for (int i = 0; i < enemy_card_num; i++) {
			if (i < _cur_enemy_turn * 2 || _cur_enemy_turn * 2 + 5 < i) {
				continue;
			}

			if (enemy_cards[i].card_object == null) {
				continue;
			}

			if (i <= _cur_enemy_turn * 2 + 3) {
				enemy_cards[i].anim_data.Play(_raid_move_anim_name(i - _cur_enemy_turn * 2));
				enemy_cards[i].light_anim.Play();
			}
			else {
				visibleEnemyLightCard(i);
				enemy_cards[i].anim_data.Play(_raid_slide_anim_name(i - _cur_enemy_turn * 2));
				enemy_cards[i].light_anim.Play();
			}
			index = i;
		}
		
		if (index >= 0) {
			while (enemy_cards[index].anim_data.isPlaying) {
				yield return 0;
			}
		}
	}

	/// <summary>
	/// Reactivates a slot hidden by the bind animation and shows it straight in its light state.
	/// </summary>
	private void _appearCard(int index)
	{
		player_cards[index].card_object.SetActive(true);
		visibleNormalCard(index);
	}

	/// <summary>
	/// The acting card is derived from the current turn: the first card is slot (t - 1) * 2 and the
	/// second is the next slot, so turn 3 gives slot 4 or 5. The particle is parented in front of
	/// the card at z -5 and awaited until it stops playing.
	/// </summary>
	public IEnumerator setBufEffect(RaidBtlBadStatusManager.BuffData buffData, bool isPlayer, bool isFirst)
	{
		GameObject obj = null;
		if (isPlayer) {
			int index = isFirst ? (_cur_user_turn - 1) * 2 : (_cur_user_turn - 1) * 2 + 1;
			obj = player_cards[index].card_object;
		}
		else {
			int index = isFirst ? (_cur_enemy_turn - 1) * 2 : (_cur_enemy_turn - 1) * 2 + 1;
			obj = enemy_cards[index].card_object;
		}

		SoundManager.instance.playSe(buffData.seType, false);
		ParticleSystem particle = Instantiate(buffData.enchantCardAnim) as ParticleSystem;
		particle.transform.parent = obj.transform;
		particle.transform.localPosition = new Vector3(0, 0, -5);
		particle.Play();
		while (particle.isPlaying) {
			yield return 0;
		} 
	}

	/// <summary>
	/// Does nothing if the card already shows its light sprite. The light fade-in runs alongside
	/// the normal sprite's colour change, and only the colour change is awaited before the normal
	/// sprite is hidden and the flag is set.
	/// </summary>
	public IEnumerator changeLightCard(int index, float time = 0)
	{
		if (_player_card_num <= index) {
			yield break;
		}
		if (player_cards[index].is_light_card) {
			yield break;
		}

		player_cards[index].light_card.renderer.enabled = true;
		player_cards[index].emitter.emit = true;
		StartCoroutine(_anim.FadeIn(player_cards[index].light_card, time, default(Color), false));
		yield return StartCoroutine(_anim.ChangeColor(player_cards[index].normal_card, time, Color.white * 0.5f, new Color(1f, 1f, 1f, 0.5f), true));
		player_cards[index].normal_card.renderer.enabled = false;
		player_cards[index].is_light_card = true;
	}

	/// <summary>
	/// Reverse of changeLightCard and a no-op when the normal sprite is already showing. The light
	/// sprite is disabled only after the colour change ends.
	/// </summary>
	public IEnumerator changeNormalCard(int index, float time = 0)
	{
		if (_player_card_num <= index) {
			yield break;
		}
		if (!player_cards[index].is_light_card) {
			yield break;
		}

		player_cards[index].normal_card.renderer.enabled = true;
		player_cards[index].emitter.emit = false;
		StartCoroutine(_anim.FadeOut(player_cards[index].light_card, time, default(Color), false));
		yield return StartCoroutine(_anim.ChangeColor(player_cards[index].normal_card, time, new Color(1f, 1f, 1f, 0.5f), Color.white * 0.5f, true));
		player_cards[index].light_card.renderer.enabled = false;
		player_cards[index].is_light_card = false;
	}

	/// <summary>
	/// Shows the light sprite instantly at full white with the emitter on, with no fade, and marks
	/// the card as light.
	/// </summary>
	private void visibleNormalCard(int index)
	{
		if (_player_card_num <= index) {
			return;
		}
		player_cards[index].emitter.emit = true;
		player_cards[index].normal_card.renderer.enabled = false;
		player_cards[index].light_card.renderer.enabled = true;
		player_cards[index].light_card.SetMulColor(Color.white, true);
		player_cards[index].is_light_card = true;
	}

	/// <summary>
	/// Acts only while the normal sprite is showing. It fades that sprite to clear with the emitter
	/// running and then sets is_light_card to true, so a later changeLightCard on this slot returns
	/// at once.
	/// </summary>
	public IEnumerator invisibleNormalCard(int index, float time = 0)
	{
		if (_player_card_num <= index) {
			yield break;
		}
		if (player_cards[index].is_light_card) {
			yield break;
		}

		player_cards[index].emitter.emit = true;
		yield return StartCoroutine(_anim.ChangeColor(player_cards[index].normal_card, time, Color.white * 0.5f, Color.clear, true));
		player_cards[index].emitter.emit = false;
		player_cards[index].normal_card.renderer.enabled = false;
		player_cards[index].is_light_card = true;
	}

	/// <summary>
	/// Fades the light sprite regardless of the flag, then clears is_light_card so that
	/// changeLightCard can light the card again.
	/// </summary>
	public IEnumerator invisibleLightCard(int index, float time = 0)
	{
		if (_player_card_num <= index) {
			yield break;
		}

		player_cards[index].emitter.emit = true;
		yield return StartCoroutine(_anim.FadeOut(player_cards[index].light_card, time, default(Color), false));
		player_cards[index].emitter.emit = false;
		player_cards[index].light_card.renderer.enabled = false;
		player_cards[index].is_light_card = false;
	}

	/// <summary>
	/// Enemy version of invisibleLightCard. It is bounded by the slot array length, and no flag is
	/// tracked for enemy cards.
	/// </summary>
	public IEnumerator invisibleEnemyLightCard(int index, float time = 0)
	{
		if (enemy_card_num <= index) {
			yield break;
		}
		
		enemy_cards[index].emitter.emit = true;
		yield return StartCoroutine(_anim.FadeOut(enemy_cards[index].light_card, time, default(Color), false));
		enemy_cards[index].emitter.emit = false;
		enemy_cards[index].light_card.renderer.enabled = false;
	}

	/// <summary>
	/// Destroyed slots are skipped. The multiply colour is reset to white first, so a card faded
	/// out earlier becomes visible again.
	/// </summary>
	public void visibleEnemyLightCard(int index)
	{
		if (enemy_cards[index].card_object == null) {
			return;
		}
		enemy_cards[index].light_card.SetMulColor(Color.white, true);
		enemy_cards[index].emitter.emit = true;
		enemy_cards[index].light_card.renderer.enabled = true;
	}

	/// <summary>
	/// Stops the emitters and starts fading every remaining enemy card without waiting; the card
	/// objects are not destroyed.
	/// </summary>
	public void deleteRaidCards(float fadeTime)
	{
		for (int i = 0; i < enemy_card_num; i++) {
			if (enemy_cards[i].card_object == null) {
				continue;
			}
			enemy_cards[i].emitter.emit = false;
			StartCoroutine(_anim.FadeOut(enemy_cards[i].light_card, fadeTime, default(Color), false));
		}
	}
}
