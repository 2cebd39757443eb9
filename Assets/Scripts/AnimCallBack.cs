// アニメーション終了時のコールバック
public delegate void AnimCallBack();
