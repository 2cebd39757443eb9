/*
 * Header for the Status scene, which switches between the status view and the greeting list.
 * nextPhase enters GREET: it animates the status screen out and the list in, builds the list, and
 * changes the title. backPhase in GREET plays the reverse animations and returns to STATUS; in
 * STATUS it loads the previous scene. setTitleText picks the title key from the current phase.
 */
using UnityEngine;

public class StatusHeader : MonoBehaviour
{
	public enum StatusPhase
	{
		STATUS,
		GREET
	}

	public 	StatusMain					main_scr	= null;
	public	GreetList					greet_scr	= null;

	public 	TitleHeaderManager			header		= null;

	private	StatusPhase					_cur_phase	= StatusPhase.STATUS;

	public void backPhase()
	{
		switch( _cur_phase )
		{
			case StatusPhase.STATUS:
				SceneManager.instance.loadPrevSceneAsync();
				break;
			case StatusPhase.GREET:
				main_scr.inBackAnim();
				greet_scr.outBackAnim();
				_cur_phase = StatusPhase.STATUS;
				setTitleText();
				break;
		}
	}

	public void nextPhase( bool isMine )
	{
		_cur_phase = StatusPhase.GREET;
		main_scr.outAnim();
		greet_scr.inAnim();
		greet_scr.createList( isMine );
		setTitleText();
	}

	public void setInfo( int compositionRank, int gold )
	{
		// Only gold is written, as the header's money text.
		header.Money = gold.ToString();
	}

	private void setTitleText()
	{
		string key = "status_title_" + ( _cur_phase == StatusPhase.GREET ? "greet" : "info" );
		header.Title = TextManager.getText( key );
	}

	public void initTitleHeader()
	{
		header.setHeader( TextManager.getText("status_title_info"), backPhase, true );
	}
}
