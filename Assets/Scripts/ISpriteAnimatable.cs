/// <summary>
/// StepAnim takes a time value and returns a bool; prev and next link one instance to another.
/// </summary>
public interface ISpriteAnimatable
{
	bool StepAnim(float time);
	ISpriteAnimatable prev { get; set; }
	ISpriteAnimatable next { get; set; }
}
