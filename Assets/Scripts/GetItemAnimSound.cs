/*
 * Exposes parameterless methods that play the result drop and result open sound effects and the
 * get-item jingle through SoundManager.
 */
using UnityEngine;

public class GetItemAnimSound : MonoBehaviour {
	public void playSeResultDrop(){
		SoundManager.instance.playSe (SoundManager.SeType.ResultDrop);
	}
	public void playSeResultOpen(){
		SoundManager.instance.playSe (SoundManager.SeType.ResultOpen);
	}
	public void playJingleGetItem(){
		SoundManager.instance.playJingle (SoundManager.SeType.JINGLE_GETITEM);
	}
}
