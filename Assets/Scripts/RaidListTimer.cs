/*
 * Displays one raid countdown as mm:ss and swaps it for a usable plate when time runs out; mode
 * picks the sprite row of both frames and the title text key.
 */
using UnityEngine;

public class RaidListTimer : MonoBehaviour {
	public enum TimerMode
	{
		ASSULT,
		RELIEVE,
	}

	public SpriteText timer_text;
	public SpriteText title_text;
	public GameObject can_use_plate;
	public GameObject title_frame;
	public TimerMode mode;

	private bool _can_use_flg;

	public void setData( int time ) {
		setTimeText( time );
		setTitleFrame();
		setCanUsePlate();
		// For example, mode ASSULT gives the key raid_list_timer_title_assult.
		string keyTitle = "raid_list_timer_title_" + mode.ToString().ToLower();
		this.title_text.Text = TextManager.getText( keyTitle );
		canUseActive( time );
	}

	private void setTitleFrame() {
		LHSpriteManager titleFrameSpriteManager = this.title_frame.GetComponent<LHSpriteManager>();
		titleFrameSpriteManager.setAnim( 0 , (int)this.mode );
	}

	private void setCanUsePlate() {
		this.can_use_plate.GetComponent<LHSpriteManager>().setAnim( 0 , (int)this.mode );
	}

	private void canUseActive( int time ) {
		bool flg = time <= 0;
		this.timer_text.gameObject.SetActive( !flg );
		this.title_frame.SetActive( !flg );
		this.can_use_plate.SetActive( flg );
	}

	/// <summary>
	/// Only a negative time switches to the usable plate, and the value comes back clamped to 0 for
	/// the caller to store; 0 itself still shows 00:00.
	/// </summary>
	public int setTimeText( int time ) {
		if ( time < 0 ) {
			time = 0;

			this._can_use_flg = true;
		} else {
			TimeManager.TimeData timeData = TimeManager.getTimeData( time );
			this.timer_text.Text = string.Format( "{0:00}:{1:00}" , timeData.minutes , timeData.seconds );

			_can_use_flg = false;
		}

		if ( _can_use_flg ) {
			canUseActive( time );
		}

		return time;
	}
}
