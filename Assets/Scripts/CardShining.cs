/*
 * Plays a shine animation on the LHSpriteManager attached to the same object and, after each run,
 * waits a random time between the min and max settings before playing it again. Start wires the
 * completion callback and applies sprite_size. Setting sprite_size later resizes the sprite at
 * once only if Start has already found it.
 */
using UnityEngine;
using System.Collections;

public class CardShining : MonoBehaviour
{

	//表示領域
	private Vector2 _sprite_size;

	//スプライト
	private LHSpriteManager _sprite;

	//アニメーションの間隔
	public float shining_space_min_time = 1.0f;
	public float shining_space_max_time = 3.0f;

	public Vector2 sprite_size
	{
		get
		{
			return _sprite_size;
		}
		set
		{
			_sprite_size = value;

			if (_sprite != null) {
				_sprite.SetSize (_sprite_size.x, _sprite_size.y);
			}
		}
	}

	// Use this for initialization
	public void Start ()
	{
		_sprite = gameObject.GetComponent<LHSpriteManager>();

		if (_sprite == null)
		{
			// Without an LHSpriteManager nothing is wired up and the shine never plays.
			return;
		}

		//アニメーション終了のコールバック
		_sprite.SetAnimCompleteDelegate(_finishAnim);

		//スプライトのサイズ設定
		_sprite.SetSize(_sprite_size.x, _sprite_size.y);

		//スキルカードの輝きはスキルカードのアニメとは別のタイミングに動作
		shiningAnimation ();
	}

	//輝きアニメーション
	public void shiningAnimation()
	{
		//最初から再生（二度目以降はループ）
		_sprite.PlayAnim(0);
	}
	

	//アニメーション終了
	private void _finishAnim(SpriteBase sprite)
	{
		//アニメーションを終了
		_sprite.StopAnim();

		//次のアニメーションまでの間隔
		StartCoroutine (_waitForAnim ());
	}

	//アニメーションまでの間隔
	private IEnumerator _waitForAnim()
	{

		// The wait is uniform between min and max; with the defaults 1 and 3 and Random.value
		// 0.25, it is 1 + 0.25 * 2 = 1.5 seconds.
		float shining_space_time = shining_space_min_time + Random.value * (shining_space_max_time - shining_space_min_time);

		yield return new WaitForSeconds(shining_space_time);

		//LHSpriteManagerが残っていたら、アニメーションプレイ
		if (null != _sprite) { 
			shiningAnimation();
		}
	}

}
