/*
 * Stores two parameterless callbacks and invokes one from pushUse and the other from pushNoUse.
 * setCallback must run before either of them is called.
 */
using UnityEngine;

public class LastAttackManager : MonoBehaviour {
	public delegate void LastAttackDel();
	
	private LastAttackDel _use_del;
	private LastAttackDel _no_use_del;
	
	public void setCallback(LastAttackDel useDel, LastAttackDel noUseDel) {
		_use_del = useDel;
		_no_use_del = noUseDel;
	}
	
	private void pushUse() {
		_use_del();
	}
	
	private void pushNoUse() {
		_no_use_del();
	}
}
