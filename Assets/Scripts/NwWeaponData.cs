/*
 * Requests one owned weapon by id, placed in the URL pattern, and parses the reply's "entry"
 * object into a NwDataWeaponData. Until the tutorial has ended, the request is queued with
 * execTutorial instead of exec.
 */
using UnityEngine;
using System.Collections;

// --------------------------------------
// 所持武器 1 つの詳細取得(進化先を含む)
// --------------------------------------
public class NwWeaponData : NwCmdBase
{
	private NwDataWeaponData _data;
	
	public NwWeaponData () : base()
	{
	}
	
	public void execCmd (long userWeaponId)
	{
		init();

		// 武器のID
		setUrlParam(userWeaponId.ToString());
		
		// Cleared before queuing, so getData gives null until a successful reply arrives.
		_data = null;

		if (TutorialManager.isEnd ()) {
			exec();
		} else {
			execTutorial();
		}
	}
	
	protected override void makeData()
	{
		_data = new NwDataWeaponData(_result["entry"] as Hashtable);
	}
	
	// 取得データを返します
	public NwDataWeaponData getData ()
	{
		return _data;
	}
}
