/*
 * Keeps two ordered lists of active status kinds, one for bad states and one for defence states,
 * and shows each list on its own row of BadStatus slots, so a kind's list position is its slot
 * index. init must run first, because it hides every slot and creates the lists. Adding a kind
 * that is already present is ignored. Removing a kind re-fills the slots from the front, so no
 * gaps are left.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 状態異常一覧.
/// </summary>
public class BadStatusInfo : MonoBehaviour {
	// Public.
	public BadStatus[] bad_status_obj;
	public BadStatus[] def_status_obj;

	// Private.
	private ArrayList _bad_status;
	private ArrayList _def_status;

	// 全ての状態異常を削除する.
	public void init() {
		int num = bad_status_obj.Length;
		for (int i=0; i<num; i++) {
			bad_status_obj[i].removeData();
		}

		num = def_status_obj.Length;
		for (int i=0; i<num; i++) {
			def_status_obj[i].removeData();
		}

		_bad_status = new ArrayList();
		_def_status = new ArrayList();
	}

	// 異常状態を追加する.
	public void addBadStatus(NwSkillConfig.BufStatusKind status) {
		if(_bad_status.Contains(status)) return;

		_bad_status.Add(status);
		// Add appends, so this is always the last position, Count - 1, and the kind goes into the
		// next free slot.
		int index = _bad_status.IndexOf(status);
		bad_status_obj[index].setData(status);
	}
	
	// 異常状態を解除する.
	public void delBadStatus(NwSkillConfig.BufStatusKind status) {
		if(!_bad_status.Contains(status)) return;

		// リストから消す.
		int index = _bad_status.IndexOf(status);
		bad_status_obj[index].removeData();
		_bad_status.Remove(status);
		
		// 後ろに詰める.
		for(int i=0; i<bad_status_obj.Length; i++) {
			if(_bad_status.Count > i) {
				bad_status_obj[i].setData((NwSkillConfig.BufStatusKind)_bad_status[i]);
			} else {
				bad_status_obj[i].removeData();
			}
		}
	}

	// 防御状態を追加する.
	public void addDefStatus(NwSkillConfig.BufStatusKind status) {
		if(_def_status.Contains(status)) return;
		
		_def_status.Add(status);
		int index = _def_status.IndexOf(status);
		def_status_obj[index].setData(status);
	}
	
	// 防御状態を解除する.
	public void delDefStatus(NwSkillConfig.BufStatusKind status) {
		if(!_def_status.Contains(status)) return;
		
		// リストから消す.
		int index = _def_status.IndexOf(status);
		def_status_obj[index].removeData();
		_def_status.Remove(status);
		
		// 後ろに詰める.
		for(int i=0; i<def_status_obj.Length; i++) {
			if(_def_status.Count > i) {
				def_status_obj[i].setData((NwSkillConfig.BufStatusKind)_def_status[i]);
			} else {
				def_status_obj[i].removeData();
			}
		}
	}
}
