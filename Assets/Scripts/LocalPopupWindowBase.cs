/*
 * Base for local popups. inAnim optionally puts the footer in back mode, creates a popup camera if
 * none exists, moves the window to the LocalPopUp layer and plays the opening animation. closeAnim
 * scales the window to zero, then endCloseAnim sends the stored callback message, restores the
 * footer and destroys the window, whose OnDestroy removes any camera it created.
 */
using UnityEngine;

public class LocalPopupWindowBase : MonoBehaviour
{
	bool _is_start = false;
	
	GameObject _cb_obj;
	string _cb_method;
	
	public GameObject touch_blockaer;
	
	public GameObject local_camera;
	GameObject _camera_instance;
	
	public Animation window;
	
	private readonly float OUT_ANIM_TIME = 0.1f;
	
	bool _hide_footer = false;
	
	void Start()
	{
		if( ! _is_start )
		{
			_is_start = true;
			
			_hide_footer = false;
		}
	}
	
	void createCamera()
	{
		// A camera is created only when no LocalPopupCamera exists; otherwise _camera_instance
		// stays null so this window never destroys another window's camera.
		if( FindObjectOfType( typeof( LocalPopupCamera ) ) == null )
		{
			_camera_instance = Instantiate( local_camera, new Vector3(160.0f, -240.0f, -200.0f), Quaternion.identity ) as GameObject;
			UIManager.instance.AddCamera( _camera_instance.camera, 1 << _camera_instance.gameObject.layer, _camera_instance.camera.farClipPlane, 1 );
		}
		else _camera_instance = null;
	}
	
	public void inAnim( bool hideFooter = true )
	{
		// Runs Start here when Unity has not yet called it, as for a popup opened in the frame it
		// was instantiated.
		if( !_is_start )
		{
			Start();
		}
		
		_hide_footer = hideFooter;
		if( _hide_footer )
		{
			FooterManager.instance.setBackMode();
		}
		createCamera();
		GlobalHelper.SetLayerRecursively( gameObject, "LocalPopUp" );
		window.Play( "OpenWindow" );
	}
	
	protected void endInAnim()
	{
	}
	
	public void closeAnim()
	{
		iTween.ScaleTo( gameObject, iTween.Hash( "time", OUT_ANIM_TIME, "scale", new Vector3( 0, 0, 0 ), "oncompletetarget", gameObject, "oncomplete", "endCloseAnim" ) );
	}
	
	public void endCloseAnim()
	{
		if( _cb_obj != null )
		{
			// The callback is a SendMessage by method name, so that name must exist on a component
			// of the stored object.
			_cb_obj.SendMessage( _cb_method );
		}
		if( _hide_footer )
		{
			FooterManager.instance.setFrontMode();
		}
		Destroy( gameObject );
	}
	
	public void setEndCallBack( GameObject cbObj, string cbMethod )
	{
		_cb_obj = cbObj;
		_cb_method = cbMethod;
	}
	
	void OnDestroy()
	{
		if( _camera_instance != null )
		{
			Destroy( _camera_instance );
		}
	}
}
