// トゥイーンする値の種類
public enum TweenType
{
	/// <summary>
	/// Each value needs a curve set in the TweenData constructor.
	/// </summary>
	ANGLE,		// 角度
}
