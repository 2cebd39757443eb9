/*
 * Static cache of textures loaded from Resources, grouped by type name and then numeric id;
 * entries last across scenes until init or releaseTexture removes them.
 */
using UnityEngine;
using System.Collections.Generic;

// アプリ内（Resources）のテクスチャの読み込み管理
public class LoadTextureManager {

	// エリアの画像
	public enum TextureType {
		AREA_TITLE_IMG,
	}

	private const string PATH_FORMAT = "_Texture/{0}/{1}";

	// 読み込み済みのテクスチャ（種類ごと、番号ごと）
	private static Dictionary<string, Dictionary<long, Texture2D>> _textures = new Dictionary<string, Dictionary<long, Texture2D>>();

	// 初期化
	public static void init() {
		_textures.Clear();
	}

	public static Texture2D getTexture(global::TextureType type, long id) {
		return _getTexture(type.ToString(), id);
	}

	public static Texture2D getTexture(TextureType type, long id) {
		return _getTexture(type.ToString(), id);
	}

	// 読み込み済みのテクスチャを破棄（id < 0 ならその種類全て）
	public static void releaseTexture(global::TextureType type, long id = -1) {
		string key = type.ToString();
		if (!_textures.ContainsKey(key)) {
			return;
		}
		// A negative id drops the whole type; an id not in the cache is a no-op.
		if (id < 0) {
			_textures.Remove(key);
		} else {
			_textures[key].Remove(id);
		}
	}

	private static Texture2D _getTexture(string type, long id) {
		if (!_textures.ContainsKey(type)) {
			_textures.Add(type, new Dictionary<long, Texture2D>());
		}

		Texture2D tex;
		if (!_textures[type].TryGetValue(id, out tex)) {
			// e.g. AREA_TITLE_IMG with id 3 loads "_Texture/AREA_TITLE_IMG/3".
			tex = Resources.Load(string.Format(PATH_FORMAT, type, id), typeof(Texture2D)) as Texture2D;
			// A missing resource is cached as null, so it is not looked up again until released.
			_textures[type][id] = tex;
		}
		return tex;
	}
}
