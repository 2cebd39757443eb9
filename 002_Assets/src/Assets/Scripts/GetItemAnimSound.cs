using UnityEngine;

public class GetItemAnimSound : MonoBehaviour {
	public void playSeResultDrop(){
		SoundManager.instance.playSe (SoundManager.SeType.RESULT_DROP);
	}
	public void playSeResultOpen(){
		SoundManager.instance.playSe (SoundManager.SeType.RESULT_OPEN);
	}
	public void playJingleGetItem(){
		SoundManager.instance.playJingle (SoundManager.SeType.JINGLE_GETITEM);
	}
}
