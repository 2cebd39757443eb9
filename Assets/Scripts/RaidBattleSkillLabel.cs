/*
 * Shows one skill effect label: it puts the texture loaded for the pattern id on its sprite, plays
 * the named animation, and destroys its own object once that animation stops.
 */
using UnityEngine;
using System.Collections;

public class RaidBattleSkillLabel : MonoBehaviour {

	public Animation label_anim;
	public LHSimpleSprite label_sprite;
	
	public void setData( int patternId, string animName ){
		Texture2D label_tex = LoadTextureManager.getTexture(TextureType.EFFECT_STRING, patternId);
		label_sprite.SetTexture(label_tex, 0f,0f);
		label_anim.Play(animName);
		StartCoroutine(_release());
	}

	private IEnumerator _release(){
		while(label_anim.isPlaying){
			yield return 0;
		}
		Destroy(gameObject);
	}
}
