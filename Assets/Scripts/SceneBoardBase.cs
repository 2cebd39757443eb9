/*
 * Base for screen boards that slide horizontally. Each in and out animation moves the object by
 * 320 or -320 on x over 0.2 seconds with iTween and locks input until it finishes. On completion
 * iTween calls delegateEndAnim, which unlocks input and, if a callback object was given, sends it
 * the stored method name with SendMessage.
 */
using UnityEngine;

public class SceneBoardBase : MonoBehaviour
{
    private static readonly float IN_ANIM_TIME = 0.2f;

    /// <summary>
    /// These are kept in fields because the completion arrives later through iTween; starting a new
    /// animation before the last one ends overwrites them.
    /// </summary>
    protected GameObject _cb_obj;
    protected string _cb_method;

    private void startAnim(float x, GameObject cbObj, string cbMethod)
    {
        _cb_obj = cbObj;
        _cb_method = cbMethod;

        // Each LockInput here is paired with the UnlockInput in delegateEndAnim, so input stays
        // locked if that completion never arrives.
        UIManager.instance.LockInput();

        iTween.MoveAdd(gameObject, iTween.Hash(
            "x", x,
            "time", IN_ANIM_TIME,
            "easetype", iTween.EaseType.easeOutExpo,
            "oncompletetarget", gameObject,
            "oncomplete", "delegateEndAnim"
        ));
    }

    public void delegateEndAnim()
    {
        UIManager.instance.UnlockInput();
        if (_cb_obj != null)
        {
            _cb_obj.SendMessage(_cb_method);
        }
    }

    public void inAnimTest()
    {
        inAnim();
    }

    //インアニメーションを再生する
    public virtual void inAnim(GameObject cbObj = null, string cbMethod = "")
    {
        //上から降ってくる
        this.startAnim(-320.0f, cbObj, cbMethod);
    }

    //遷移先での背景タッチで戻る際のインアニメーション
    public virtual void inBackAnim(GameObject cbObj = null, string cbMethod = "")
    {
        //下から浮かび上がる
        this.startAnim(320.0f, cbObj, cbMethod);
    }

    //アウトアニメーション
    public virtual void outAnim(GameObject cbObj = null, string cbMethod = "")
    {
        //落ちていく
        this.startAnim(-320.0f, cbObj, cbMethod);
    }

    //前の画面に戻る際のアウトアニメーション
    public virtual void outBackAnim(GameObject cbObj = null, string cbMethod = "")
    {
        //浮かび上がる
        this.startAnim(320.0f, cbObj, cbMethod);
    }
}
