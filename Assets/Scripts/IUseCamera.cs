/// <summary>
/// Sets a camera, either implicitly or from a given Camera, and has a read-write RenderCamera
/// property.
/// </summary>
public interface IUseCamera
{
	void SetCamera();
	void SetCamera(UnityEngine.Camera c);
	UnityEngine.Camera RenderCamera{get;set;}
}
