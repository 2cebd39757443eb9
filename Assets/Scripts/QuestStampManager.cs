/*
 * Shows the row of stamp materials. setData hides every slot, resets its material, then lays out
 * one slot per entry centred on x 0. A stamp that is not owned, with no completions, shows the
 * base material. A stamp that is not owned but has completions shows its image greyed, and an
 * owned stamp shows its image. getStampMaterial plays an absorb particle on one slot, shows that
 * slot's image in full colour, plays the landing animation and then calls the given callback.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// クエスト戦: 吸収したスタンプマテリアル表示.
/// </summary>
public class QuestStampManager : MonoBehaviour {
	// Public.
	public GameObject[] stamp_objects;
	public LHSimpleSprite[] sprites;
	public float stamp_space;
	public Color gray_color;
	public Material base_material;

	public ParticleSystem get_material_particle;
	public Vector3 get_material_pos;
	
	// Private.
	private DefaultCallback _delegate;

	
	// データセット.
	public void setData(NwSDataStampMaterial[] stampDatas, int stampCompletedCount) {
		init();

		int num = stampDatas.Length;
		for (int i = 0; i < num; i++) {
			// Example: three stamps with stamp_space 80 sit at -80, 0 and 80.
			stamp_objects[i].transform.localPosition = new Vector3(stamp_space * (i - (num - 1) * 0.5f), 0f, -1f);
			stamp_objects[i].SetActive(true);
			if (stampCompletedCount <= 0 && stampDatas[i].own_count <= 0) {
				sprites[i].SetMaterial(base_material);
			} else {
				_setTexture(stampDatas[i], sprites[i]);
				if (stampDatas[i].own_count <= 0) {
					sprites[i].SetMulColor(gray_color, true);
				}
			}
		}
	}
	
	// スタンプ画像セット.
	private void _setTexture(NwSDataStampMaterial stampData, LHSimpleSprite sprite) {
		AssetBundleManager.instance.loadTexture(AssetType.STAMP, stampData.id, stampData.image_version, gameObject,
			(Texture2D tex) => {
				sprite.SetTexture(tex, sprite.width, sprite.height);
			}
		);
	}
	
	// スタンプマテリアル吸収.
	public void getStampMaterial(int index, NwSDataStampMaterial[] stampDatas, DefaultCallback del) {
		// Only the latest callback is kept, and each running absorb calls whatever is stored when
		// it ends.
		_delegate = del;
		StartCoroutine(_playParticle(index, stampDatas));
	}
	
	// 吸い込みエフェクト再生.
	private IEnumerator _playParticle(int index, NwSDataStampMaterial[] stampDatas) {
		ParticleSystem particle = Instantiate(get_material_particle) as ParticleSystem;
		// Parented to the slot's sprite, so get_material_pos is relative to that sprite.
		particle.transform.parent = sprites[index].transform;
		particle.transform.localPosition = get_material_pos;
		particle.Play();
		SoundManager.instance.playSe(SoundManager.SeType.STAMP_ABSORB);
		while (particle.isPlaying) yield return 0;

		Destroy(particle.gameObject);

		// スタンプ画像セット.
		AssetBundleManager.instance.loadTexture(AssetType.STAMP, stampDatas[index].id, stampDatas[index].image_version, gameObject,
			(Texture2D tex) => {
				sprites[index].SetTexture(tex, sprites[index].width, sprites[index].height);
			}
		);
		// Clears any grey tint applied in setData.
		sprites[index].SetMulColor(Color.white, true);
		
		// 着地アニメ開始.
		Animation stampAnim = stamp_objects[index].GetComponent<Animation>();
		stampAnim.Play("QuestStampGet");

		while (stampAnim.isPlaying) yield return 0;

		// 終了.
		if (_delegate != null) _delegate();
	}
	
	public void init() {
		foreach (GameObject obj in stamp_objects) {
			obj.SetActive(false);
		}
		
		foreach (LHSimpleSprite sprite in sprites) {
			sprite.SetMaterial(base_material);
		}
	}
}
