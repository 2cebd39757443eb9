/*
 * Holds one character slot in a story message. It slides a card texture in along x, swaps
 * characters by sliding the old one out and the new one back in, and tints and layers the active
 * versus inactive speaker. An id of -1 means an empty slot: no texture is loaded and no slide-in
 * happens. startMove reports completion through its delegate, and for -1 it reports immediately.
 */
using UnityEngine;

/// <summary>
/// ストーリーメッセージのキャラクター枠部分.
/// </summary>
public class StoryMsgChara : MonoBehaviour
{
    /// <summary>
    /// キャラの登場移動が完了した時点に呼び出すデリゲート.
    /// </summary>
    public delegate void StartMoveEnd();

	/// <summary>
	/// 下記Startアニメが終了したら呼び出すデリゲート.
	/// </summary>
	private StartMoveEnd _startMoveEnd;
	/// <summary>
	/// 反応あるキャラ（true）か否か（false）.
	/// </summary>
	public bool is_left;
	public LHSimpleSprite sprite;
	public Color disable_color;
	public float move_time;
	public int[] move_pos;
	/// <summary>
	/// キャラID.
	/// </summary>
	private int _charaId;

	/// <summary>
    /// 行動中のキャラがセットされている時、スタートのキャラ出場させる.
	/// </summary>
	/// <param name="id">キャラID</param>
	/// <param name="del">キャラ移動が完了した時点に呼び出すデリゲート.</param>
	public void startMove (int id, StartMoveEnd del = null)
	{
		_charaId = id;
		_startMoveEnd = del;
		_setChara();
		// With id -1 the delegate runs at once, so the caller's start sequence still proceeds
		// without a move.
		if (_charaId != -1)
		{
			// move_pos[0] is the x used for moving in and move_pos[1] the x used by changeChara
			// for moving out, so both entries must exist.
			iTween.MoveTo(sprite.gameObject,
				iTween.Hash("x", move_pos[0], "time", 0.5f, "oncompletetarget", this.gameObject, "oncomplete", "startMoveEnd"));
		}
		else
		{
			startMoveEnd();
		}
	}
	
	/// <summary>
	/// startMoveのコールバック.
	/// </summary>
	void startMoveEnd ()
	{
		if (_startMoveEnd != null)
		{
			_startMoveEnd();
		}
	}
	
	/// <summary>
	/// キャラをセットする.
	/// </summary>
	/// <param name="id">キャラID</param>
	public void setChara (int id)
	{
		if (_charaId == id) { return; }
		
		_charaId = id;
		_setChara();
	}
	
	/// <summary>
	/// キャラをセットする.
	/// </summary>
	void _setChara ()
	{
		if(_charaId == -1) {return;}
		
		Texture2D tex = LoadTextureManager.getTexture(TextureType.CARD,_charaId);
		// The card is shown at half its pixel size; for example, 256x512 is drawn as 128x256.
		sprite.SetTexture (tex,tex.width*.5f,tex.height*.5f);
	}

    /// <summary>
    /// 表示色を変更.
    /// </summary>
    /// <param name="isLeft">行動中のキャラか.</param>
    public void switchActCol(bool isLeft)
    {
        // The active character uses Color.gray and z 0; the other uses disable_color and z 1.
        sprite.SetColor(isLeft ? Color.gray : disable_color);

        Vector3 pos = sprite.transform.localPosition;
        pos.z = isLeft ? 0 : 1;
        sprite.transform.localPosition = pos;
    }

	/// <summary>
	/// キャラを変更する.
	/// </summary>
	/// <param name="id">キャラID.</param>
	public void changeChara (int id)
	{
        if (_charaId == id) { return; }

        // The exit slide happens only if a character was showing; otherwise the new one is set up
        // directly.
        bool exitFlag = _charaId != -1;

		_charaId = id;

        //退場するキャラがいなければ直に表示に
        if (exitFlag)
        {
            // After the old character reaches move_pos[1], charaMoveOut loads the new texture and
            // slides it back to move_pos[0].
            iTween.MoveTo(sprite.gameObject, iTween.Hash("x", move_pos[1], "time", move_time, "oncompletetarget", this.gameObject, "oncomplete", "charaMoveOut"));
        }
        else
        {
            charaMoveOut();
        }
	}

    /// <summary>
    /// キャラ退場.
    /// </summary>
    void charaMoveOut()
    {
        // A new id of -1 leaves the slot at the exit position with its old texture.
        if (_charaId == -1) { return; }

        _setChara();

        iTween.MoveTo(sprite.gameObject, iTween.Hash("x", move_pos[0], "time", move_time, "oncompletetarget", this.gameObject, "oncomplete", "endMove"));
    }
	
	/// <summary>
	/// Named as the tween's oncomplete message; nothing further happens after moving in.
	/// </summary>
	void endMove ()
	{
	}
}
