/*
 * Rebuilds an AnimSceneLogic's animation list for a composition or evolution sequence. setData
 * scans anim_logic.anim_data and clones the first entries whose objects are named like left_data
 * and right_data as templates. It keeps every other entry, then adds one instantiated copy of
 * left_data or right_data per material, with delays spread between the two template delays. Each
 * copy's image is loaded from its matching hashtable, the last hashtable goes to result_object,
 * and the new array is written back. Start clears both templates once GameController.is_ready is
 * set, so setData must run after that point.
 */
using UnityEngine;
using System.Collections;
/**
 * 合成・進化アニメマネージャー
 */
public class CompositionAnim : MonoBehaviour 
{
	public AnimSceneLogic anim_logic;
	public GameObject left_data;//ベース側個体
	public GameObject right_data;//素材・結果側個体
	public GameObject result_object;//ラスト武器個体

	private AnimData _left_anim_data;		//プレハブクローン用
	private AnimData _right_anim_data;		//プレハブクローン用
	/// <summary>
	/// Set by setData to the number of material entries, which is every hashtable except the last.
	/// </summary>
	private int _material_num = 1;
	
	//画像を張り替えるオブジェクト
	public CompositionChangeItem[] change_items;

	/// <summary>
	/// Pairs a sprite with an inspector-assigned texture; setTexture re-skins it at the sprite's
	/// default size and does nothing when either side is missing.
	/// </summary>
	[System.Serializable]
	public class CompositionChangeItem{
		public LHSimpleSprite sprite;
		public Texture2D tex;

		public void setTexture(){
			if(sprite != null && tex != null){
				Vector2 size = sprite.sprite_default_size;
				sprite.SetTexture(tex, size.x, size.y);
			}
		}
	}
	
	private IEnumerator Start()
	{
		while(!GameController.is_ready){
			yield return 0;
		}
		_left_anim_data = null;
		_right_anim_data = null;
	}
	
	/// <summary>
	/// itemDatas lists the materials in order and ends with the result item; for example, three
	/// hashtables give two materials, and itemDatas[2] goes to result_object.
	/// </summary>
	public void setData(System.Collections.Hashtable[] itemDatas)
	{
		int anim_data_length = anim_logic.anim_data.Length;
		
		// 1つ目と2つ目は合成キットを除いて最初と最後のオブジェクトのcloneのため
		// リストにいれるのを行わない
		ArrayList aryData = new ArrayList();
		_material_num = itemDatas.Length - 1;
		
		AnimData data;
		bool isSet;
		for(int i = 0; i < anim_data_length; i++) 
		{
			data = anim_logic.anim_data[i];
			isSet = true;
			// An entry matching either name is left out of the rebuilt list. Later entries with
			// the same name are kept, because the template is already set by then.
			if(_left_anim_data == null && data.obj.name.CompareTo(left_data.name) == 0){
				_left_anim_data = AnimData.Clone(data);
				isSet = false;
			}
			if(_right_anim_data == null && data.obj.name.CompareTo(right_data.name) == 0){
				_right_anim_data = AnimData.Clone(data);
				isSet = false;
			}
			if(isSet){
				aryData.Add(data);
			}
		}
		//合成素材アニメの長さ調整最初左右ベース個体と素材個体を遅延の関係で計算しておく
		//そして、素材の長さを整えて遅延の関係を調整するという感じ
		if(_material_num > 0)
		{
			// Worked example: left delay 2.0, right delay 0.5 and three materials give a room of
			// 1.5/3 = 0.5, so the delays are 0.5, 1.0 and 1.5. A single material gets the right
			// delay.
			float anim_room = _left_anim_data.delay - _right_anim_data.delay;
			if(_material_num >= 2){
				anim_room /= _material_num;
			}
			float cur_anim_delay = _right_anim_data.delay;
			for(int i = 0; i < _material_num; i++)
			{
				AnimData mat_anim_data = null;
				// Even indices copy the right-side template and odd ones copy the left, so i = 0,
				// 1, 2 gives right, left, right.
				if(i % 2 != 0) {
					mat_anim_data = AnimData.Clone(_left_anim_data);
					mat_anim_data.obj = Instantiate(left_data) as GameObject;
				} else {
					mat_anim_data = AnimData.Clone(_right_anim_data);
					mat_anim_data.obj = Instantiate(right_data) as GameObject;
				}
				Hashtable idata = itemDatas[i];
				mat_anim_data.obj.GetComponent<CompositionAnimItem>().setData(idata);
				mat_anim_data.obj.transform.parent = transform;
				mat_anim_data.delay = cur_anim_delay;
				aryData.Add(mat_anim_data);
				cur_anim_delay += anim_room;
			}
		}

		//結果個体については、現在表示されているものの画像が、キットなのでセットしておく
		Hashtable idata2 = itemDatas[_material_num];
		result_object.GetComponent<CompositionAnimItem>().setData(idata2);
		
		// The new array keeps the untouched entries first and appends the material copies after
		// them.
		anim_logic.anim_data = (AnimData[])aryData.ToArray(typeof(AnimData));
		if(change_items != null){
			foreach(CompositionChangeItem cci in change_items){
				cci.setTexture();
			}
		}
	}
}
