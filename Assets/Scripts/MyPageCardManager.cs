/*
 * Spins weapon cards around an ellipse. Each card has a fixed angle offset, and Update changes the
 * shared _cur_angle in one of three ways: by flick momentum, by recording drag samples while
 * touched, or by a slow idle spin in the last flick direction. It then rewrites every card's
 * position, rotation and face visibility. Touch starts a drag only inside touch_rect, drag turns
 * and tilts the ring, and release turns recent samples into a flick speed. Nothing runs until
 * setCards has built the cards.
 */
using UnityEngine;
using System.Collections;

public class MyPageCardManager : MonoBehaviour {

	public TouchManager touch_manager;
	public float drag_distance_rate = 0.5f;

	public float radius_x;
	public float radius_z;
	public float slant_min_x;
	public float slant_max_x;
	public float slant_z;

	public float regist_angle;
	public float flick_effect_time = 0.1f;
	public int max_rotate_per_seconds;

	public Rect touch_rect;

	public MyPageCard base_card;

	private Vector3 _cur_slant = Vector3.zero;
	private MyPageCard[] _cards;
	private bool _is_touch = false;
	private ArrayList _move_tracks = new ArrayList();

	private bool _is_flick = false;
	private int _flick_track_num = 3;
	private int _card_num;
	private float _flick_angle;
	private float _cur_angle;

	private float _slant_prog;
	private bool _is_left_turn;

	private float _delta_pi;
	private float _flick_time_prog = 0;

	public void Update(){

		// Idle until setCards builds the cards; removeCards sets them back to null.
		if(_cards == null){	return;	}

		if(_is_flick){
			_flickAction();
		}
		else if(_is_touch){
			_saveTrack();
		}
		else{
			// Idle spin of 50 degrees per second in the last flick's direction, further scaled by
			// drag_distance_rate inside _rotateCards.
			float angle = (_is_left_turn)? Time.deltaTime*50f : -Time.deltaTime * 50f;
			_rotateCards( angle );
		}
		_updateSlant();
		_setCards();

	}

	public void setCards(NwDataWeaponData[] weapons){
		// Degrees-to-radians factor used by every Sin call.
		_delta_pi = 1f * Mathf.PI / 180f;

		if(weapons == null){
			AssertManager.instance.setAssertType( AssertManager.AssertType.SPECIAL_DATA );
			return;
		}

		_card_num = weapons.Length;
		// Offsets are spread evenly: with 4 weapons they are 0, 90, 180 and 270.
		float local_angle = 360f / _card_num;

		_cards = new MyPageCard[_card_num];

		for(int i=0; i<_card_num; ++i){
			_cards[i] = Instantiate(base_card) as MyPageCard;
			_cards[i].transform.parent = transform;
			_cards[i].setCard( weapons[i], local_angle * i);


		}

		// The tilt starts halfway between slant_min_x and slant_max_x.
		_cur_slant.x = slant_min_x + ( slant_max_x- slant_min_x)*0.5f;
		_setSlantCards();
	}
	
	public void removeCards(){

		foreach( MyPageCard card in _cards){
			Destroy( card.gameObject );
		}

		_cards = null;
	}

	private void _reset(){
		_is_flick = false;
		_flick_angle = 0f;
		_move_tracks.Clear();
	}

	private void _rotateCards(float diffAngle){
		// Every turn, whether from drag, flick or idle spin, is scaled here: at 0.5 a 20-unit drag
		// turns the ring 10 degrees.
		_cur_angle += diffAngle * drag_distance_rate;
	}

	private void _updateSlant(){
		// The z tilt sways as a sine whose phase advances 30 degrees per second, so one full sway
		// takes 12 seconds.
		_cur_slant.z = slant_z * Mathf.Sin( _delta_pi * _slant_prog);
		_slant_prog += Time.deltaTime * 30f;
		_setSlantCards();
	}

	private void _slantCards(float diffSlant){
		_cur_slant.x += diffSlant;
		if(_cur_slant.x < slant_min_x){	_cur_slant.x = slant_min_x;}
		if(slant_max_x < _cur_slant.x){ _cur_slant.x = slant_max_x;}
	}

	private void _setSlantCards(){
		transform.localRotation = Quaternion.Euler( _cur_slant );
	}


	//--- Pr Set Cartd ---
	private void _setCards(){
		float angle;
		for( int i=0; i<_card_num; ++i){
			// % keeps the sign, so angle lies between -360 and 360, and the visibility ranges
			// below cover both signs.
			angle = (_cur_angle + _cards[i].local_angle ) % 360;
			float x = Mathf.Sin( _delta_pi * angle) * radius_x;
			// Sin(angle+90) equals cos(angle): angle 0 puts a card at (0, 0, radius_z), and angle
			// 90 puts it at (radius_x, 0, 0).
			float z = Mathf.Sin( _delta_pi * (90 + angle)) * radius_z;
			_cards[i].transform.localPosition = new Vector3(x, 0, z);
			_cards[i].transform.localRotation = Quaternion.Euler( new Vector3(0, 180 + angle, 0) );

            // when display on the screen
			if((-240 < angle && angle < -120) || (120 < angle && angle < 240)){
				_cards[i].back_card.renderer.enabled = false;
			}
			else{
				_cards[i].back_card.renderer.enabled = true;
			}

            // when display on the screen
            if (angle < -290 || (-70 < angle && angle < 70) || 290 < angle)
            {
                _cards[i].front_card.renderer.enabled = false;
            }
            else
            {
                _cards[i].front_card.renderer.enabled = true;
            }
		}
	}


	private void _flickAction(){
		// The flick speed decays per frame, not per second: at regist_angle 0.1, 90% is kept each
		// frame, and below 50 degrees per second the flick ends and the state resets.
		_flick_angle *= (1f-regist_angle);

		if( Mathf.Abs( _flick_angle) < 50f){

			_reset();
		}
		else{
			_rotateCards( _flick_angle * Time.deltaTime );
		}
	}

	private void _saveTrack(){
		_flick_time_prog += Time.deltaTime;

		// Samples the angle every flick_effect_time/_flick_track_num seconds (0.1/3 is about 0.033
		// s) and carries the surplus time over.
		if(_flick_time_prog < flick_effect_time/_flick_track_num){ return	;	}
		_flick_time_prog -= flick_effect_time/_flick_track_num;

		// The oldest sample is dropped once more than _flick_track_num are held, so at most four
		// samples remain after the add.
		if(_move_tracks.Count > _flick_track_num){
			_move_tracks.RemoveAt(0);
		}
		_move_tracks.Add(_cur_angle);
	}
	
	private bool _calcFlick(){
		if(_move_tracks.Count <= 0){ return false; }

		// The speed is the change since the oldest sample divided by flick_effect_time: 12 degrees
		// over 0.1 s gives 120, clamped to max_rotate_per_seconds full turns.
		float dist = _cur_angle - (float)_move_tracks[0];
		if(dist == 0.0f){	return false; }

		_flick_angle = dist / flick_effect_time;

		float max_angle = 360f * max_rotate_per_seconds;
		if(_flick_angle > max_angle){ _flick_angle = max_angle;	}
		if(_flick_angle < -max_angle){ _flick_angle = -max_angle;}

		// The direction is kept for the idle spin that follows the flick.
		_is_left_turn = (_flick_angle >0);

		return true;
	}

///////////////
	protected void touch(Vector2 pos){
		// Any touch stops a running flick, even outside touch_rect.
		_reset();
		if( GlobalHelper.CheckJudgePos(pos, touch_rect) ){
			_is_touch = true;
		}
	}
	
	protected void drag(Vector2 dist){
		if(! _is_touch){	return;	}

		// Horizontal drag turns the ring against dist.x; vertical drag tilts it at a quarter rate.
		_rotateCards( -dist.x );
		_slantCards( dist.y * 0.25f );
	}

	protected void release(){
		if(_is_touch){
			if(_calcFlick()){
				_is_flick = true;
			}
			else{
				// A release with no movement only clears the samples.
				_reset();
			}
		}
		_is_touch = false;
	}

}
